using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;
using ZYUtilTools;

namespace ZYARSDAL
{
    /// <summary>
    /// 配置数据访问类
    /// </summary>
    public class ConfigDALMSSQL : AbstractDALMSSQL, IConfigDAL
    {
        public ConfigDALMSSQL() { }

        public ConfigDALMSSQL(ITransfer transfer) : base(transfer) { }

        public override IDAL Clone(ITransfer transfer)
        {
            return new ConfigDALMSSQL(transfer);
        }

        public override object Clone()
        {
            return new ConfigDALMSSQL();
        }

        /// <summary>
        /// 读取的配置表
        /// </summary>
        public ConfigTableName TableName { get; set; }

        /// <summary>
        /// 配置名 -> 配置值
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, string> GetConfigContent()
        {
            StringBuilder strSql = new StringBuilder();
            // A table name cannot be passed as a parameter, so it is built from the enum member's
            // name. For example, MZSK reads [COMM].[COMM].[CONFIG_MZSK]. If TableName is never
            // set, it keeps its default, DRUG.
            strSql.Append("SELECT CONFIG_NAME, CONFIG_VALUE FROM [COMM].[COMM].[CONFIG_").Append(TableName).Append("] WITH(NOLOCK)");
            IDictionary<string, string> result = new Dictionary<string, string>();
            foreach (DataRow row in Query("GetConfigContent", strSql.ToString()).Tables[0].Rows)
            {
                // Assigning through the indexer means a repeated CONFIG_NAME keeps the last row's
                // value instead of throwing.
                result[row["CONFIG_NAME"].ToString()] = row["CONFIG_VALUE"].ToString();
            }
            return result;
        }

        /// <summary>
        /// 配置名 -> 配置值的XML文档（&lt;root&gt;&lt;节点&gt;值&lt;/节点&gt;&lt;/root&gt;）
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, XmlDocument> SelectAllConfigs()
        {
            IDictionary<string, XmlDocument> result = new Dictionary<string, XmlDocument>();
            foreach (KeyValuePair<string, string> config in GetConfigContent())
            {
                XmlDocument doc = new XmlDocument();
                // LoadXml throws on any value that is not well-formed XML, which ends the whole
                // call without a partial result.
                doc.LoadXml(config.Value);
                result[config.Key] = doc;
            }
            return result;
        }
    }
}
