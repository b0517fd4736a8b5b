/*
 * Returns the database server's current time through SELECT GETDATE(), rather than the local
 * machine's clock. The constructors and Clone overloads follow the same pattern as the other data
 * access classes.
 */
using System;
using ZYUtilTools;

namespace ZYARSDAL.DB
{
    /// <summary>
    /// 数据库信息数据访问类
    /// </summary>
    public class DataBaseInfoDALMSSQL : AbstractDALMSSQL, IDataBaseInfoDAL
    {
        public DataBaseInfoDALMSSQL() { }

        public DataBaseInfoDALMSSQL(ITransfer transfer) : base(transfer) { }

        public override IDAL Clone(ITransfer transfer)
        {
            return new DataBaseInfoDALMSSQL(transfer);
        }

        public override object Clone()
        {
            return new DataBaseInfoDALMSSQL();
        }

        /// <summary>
        /// 数据库服务器的当前时间
        /// </summary>
        /// <returns></returns>
        public DateTime SelectDataBaseNow()
        {
            // The first cell of the first row is converted to DateTime.
            return Convert.ToDateTime(Query("SelectDataBaseNow", "SELECT GETDATE()").Tables[0].Rows[0][0]);
        }
    }
}
