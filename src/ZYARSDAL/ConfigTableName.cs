namespace ZYARSDAL
{
    /// <summary>
    /// 配置表名（表 [COMM].[COMM].[CONFIG_名称]）
    /// </summary>
    public enum ConfigTableName
    {
        /// <summary>
        /// 药品（通用）配置
        /// </summary>
        DRUG,
        /// <summary>
        /// 门诊收款配置
        /// </summary>
        MZSK,
        /// <summary>
        /// 门诊医生站配置
        /// </summary>
        MZYSZ
    }
}
