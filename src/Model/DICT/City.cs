namespace Model.DICT
{
    /// <summary>
    /// 区县字典实体
    /// </summary>
    public class City
    {
        /// <summary>
        /// 区县ID
        /// </summary>
        public string CityId { get; set; }

        /// <summary>
        /// 区县名称
        /// </summary>
        public string CityName { get; set; }
    }
}
