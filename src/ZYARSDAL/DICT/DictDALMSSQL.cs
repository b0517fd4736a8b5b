/*
 * Builds the lookup query shared by the dictionary classes. A subclass passes a table name, such
 * as PROVINCE or TOWN, and gets back that table's ID and name columns in ID order, optionally
 * narrowed by a prefix match on INPUT_CODE.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using ZYUtilTools;

namespace ZYARSDAL.DICT
{
    /// <summary>
    /// 省份、区县、乡镇字典数据访问类的基类
    /// </summary>
    public abstract class DictDALMSSQL : AbstractDALMSSQL
    {
        protected DictDALMSSQL() { }

        protected DictDALMSSQL(ITransfer transfer) : base(transfer) { }

        /// <summary>
        /// 按拼音码前缀查询字典表（第0列编号，第1列名称，按编号排序），拼音码为空时查询全部
        /// </summary>
        /// <param name="table">字典表名（PROVINCE、CITY、TOWN）</param>
        /// <param name="inputCode">拼音码</param>
        /// <returns></returns>
        protected DataTable SelectListByPY(string table, string inputCode)
        {
            StringBuilder strSql = new StringBuilder();
            // The column names come from the table name, so "TOWN" selects TOWN_ID and TOWN_NAME
            // from [COMM].[COMM].[TOWN]; a table used here must follow that naming.
            strSql.Append("SELECT ").Append(table).Append("_ID, ").Append(table).Append("_NAME");
            strSql.Append(" FROM [COMM].[COMM].[").Append(table).Append("] WITH(NOLOCK)");
            if (!string.IsNullOrEmpty(inputCode))
            {
                strSql.Append(" WHERE INPUT_CODE LIKE @INPUT_CODE");
            }
            strSql.Append(" ORDER BY ").Append(table).Append("_ID");
            // The parameter is always bound, even when there is no WHERE clause. The appended %
            // turns LIKE into a prefix match, so "BJ" becomes "BJ%". Only the first result table
            // is returned.
            return Query("SelectListByPY", strSql.ToString(), new SqlParameter("@INPUT_CODE", inputCode + "%")).Tables[0];
        }
    }
}
