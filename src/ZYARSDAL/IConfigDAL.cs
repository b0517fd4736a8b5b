using System.Collections.Generic;
using System.Xml;

namespace ZYARSDAL
{
    /// <summary>
    /// 配置数据访问接口
    /// </summary>
    public interface IConfigDAL : IDAL
    {
        /// <summary>
        /// 读取的配置表
        /// </summary>
        ConfigTableName TableName { get; set; }

        /// <summary>
        /// 配置名 -> 配置值
        /// </summary>
        IDictionary<string, string> GetConfigContent();

        /// <summary>
        /// 配置名 -> 配置值的XML文档
        /// </summary>
        IDictionary<string, XmlDocument> SelectAllConfigs();
    }
}
