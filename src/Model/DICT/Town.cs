namespace Model.DICT
{
    /// <summary>
    /// 乡镇字典实体
    /// </summary>
    public class Town
    {
        /// <summary>
        /// 乡镇ID
        /// </summary>
        public string TownId { get; set; }

        /// <summary>
        /// 乡镇名称
        /// </summary>
        public string TownName { get; set; }
    }
}
