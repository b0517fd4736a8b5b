/*
 * Reads ARS settings, the database clock and black-list rows through the base class's Query, which
 * handles logging, marking the transaction failed and closing the connection. Each setting is
 * stored as one XML document per CONFIG_NAME and is read one node at a time.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using ZYUtilTools;

namespace ZYARSDAL.ARS_CONFIG
{
    /// <summary>
    /// 预约系统配置数据访问类
    /// </summary>
    public class ArsConfigDALMSSQL : AbstractDALMSSQL
    {
        public ArsConfigDALMSSQL() { }

        /// <summary>
        /// Binds this instance to a transfer so that its queries run on that transfer's open
        /// transaction, if there is one.
        /// </summary>
        public ArsConfigDALMSSQL(ITransfer transfer) : base(transfer) { }

        public override IDAL Clone(ITransfer transfer)
        {
            return new ArsConfigDALMSSQL(transfer);
        }

        public override object Clone()
        {
            return new ArsConfigDALMSSQL();
        }

        /// <summary>
        /// 配置项中节点的值，没有时返回""
        /// </summary>
        /// <param name="configName">配置项名</param>
        /// <param name="nodeName">配置节点名</param>
        /// <returns></returns>
        public string GetConfigValueForValue(string configName, string nodeName)
        {
            // Only the first matching row is read.
            DataTable table = Query("GetConfigValueForValue", "SELECT CONFIG_VALUE FROM [ARS].[dbo].[ARS_CONFIG] WITH(NOLOCK) WHERE CONFIG_NAME=@CONFIG_NAME",
                new SqlParameter("@CONFIG_NAME", configName)).Tables[0];
            if (table.Rows.Count == 0)
            {
                return "";
            }
            XmlDocument doc = new XmlDocument();
            // CONFIG_VALUE must hold XML whose root element is named root; malformed text makes
            // LoadXml throw.
            doc.LoadXml(table.Rows[0][0].ToString());
            // Example: the value "<root><Port>80</Port></root>" with nodeName "Port" returns "80";
            // a missing node returns "".
            XmlNode node = doc.SelectSingleNode("/root/" + nodeName);
            return node == null ? "" : node.InnerText;
        }

        /// <summary>
        /// 数据库服务器的当前时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetDateTimeNow()
        {
            // The time comes from the database server, not the web server, so every caller shares
            // one clock.
            return Convert.ToDateTime(Query("GetDateTimeNow", "SELECT GETDATE()").Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// 所有黑名单限制（LIMIT_TYPE 1 为IP）
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllBlackListLimit()
        {
            // Returns every row; no filtering by type is done here.
            return Query("GetAllBlackListLimit", "SELECT LIMIT_TYPE, LIMIT_ITEM FROM [ARS].[dbo].[BLACK_LIST_LIMIT] WITH(NOLOCK)");
        }
    }
}
