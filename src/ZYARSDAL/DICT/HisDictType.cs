namespace ZYARSDAL.DICT
{
    /// <summary>
    /// 字典类型
    /// </summary>
    public enum HisDictType
    {
        /// <summary>
        /// 省份
        /// </summary>
        Province,
        /// <summary>
        /// 区县
        /// </summary>
        City,
        /// <summary>
        /// 乡镇
        /// </summary>
        Town
    }
}
