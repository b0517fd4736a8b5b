namespace Model.DICT
{
    /// <summary>
    /// 省份字典实体
    /// </summary>
    public class Provinces
    {
        /// <summary>
        /// 省份ID
        /// </summary>
        public string ProvinceId { get; set; }

        /// <summary>
        /// 省份名称
        /// </summary>
        public string ProvinceName { get; set; }
    }
}
