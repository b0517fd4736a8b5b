/*
 * Hands out sequence numbers from a counter table that has one row per serial type. Every public
 * method goes through Reserve, which creates the type's row at zero if it is missing, adds the
 * requested count and reads the new value back, all in one batch. GetNewSerialForAppoint uses a
 * separate counter table in the ARS database.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using ZYUtilTools;

namespace ZYARSDAL
{
    /// <summary>
    /// 取号（序列）数据访问类
    /// </summary>
    public class CreateSerialMSSQL : AbstractDALMSSQL, ICreateSerial
    {
        public CreateSerialMSSQL() { }

        public CreateSerialMSSQL(ITransfer transfer) : base(transfer) { }

        public override IDAL Clone(ITransfer transfer)
        {
            return new CreateSerialMSSQL(transfer);
        }

        public override object Clone()
        {
            return new CreateSerialMSSQL();
        }

        /// <summary>
        /// 取得类型的下一个号（新类型从1开始）
        /// </summary>
        public decimal GetNewSerial(string serialType)
        {
            return Reserve("[COMM].[COMM].[SERIAL]", serialType, 1);
        }

        /// <summary>
        /// 取得预约库中类型的下一个号
        /// </summary>
        public decimal GetNewSerialForAppoint(string serialType)
        {
            return Reserve("[ARS].[dbo].[SERIAL_ARS]", serialType, 1);
        }

        /// <summary>
        /// 预留capacity个号，返回{首号, 末号, 容量}
        /// </summary>
        public decimal[] GetNBewSerials(string serialType, decimal capacity)
        {
            decimal last = Reserve("[COMM].[COMM].[SERIAL]", serialType, capacity);
            // Reserve returns the last number of the block. For example, with a current value of
            // 100 and a capacity of 5, last is 105 and the result is {101, 105, 5}.
            return new decimal[] { last - capacity + 1, last, capacity };
        }

        /// <summary>
        /// 将类型的当前号加count，返回加后的号
        /// </summary>
        private decimal Reserve(string table, string serialType, decimal count)
        {
            StringBuilder strSql = new StringBuilder();
            // Inserting the row only when it is missing makes a new type start from 0, so the
            // first call returns count, for example 1 from GetNewSerial.
            strSql.Append("INSERT INTO ").Append(table).Append(" (SERIAL_TYPE, CURRENT_VALUE) SELECT @SERIAL_TYPE, 0 ");
            strSql.Append("WHERE NOT EXISTS (SELECT 1 FROM ").Append(table).Append(" WHERE SERIAL_TYPE=@SERIAL_TYPE);");
            strSql.Append("UPDATE ").Append(table).Append(" SET CURRENT_VALUE=CURRENT_VALUE+@COUNT WHERE SERIAL_TYPE=@SERIAL_TYPE;");
            strSql.Append("SELECT CURRENT_VALUE FROM ").Append(table).Append(" WHERE SERIAL_TYPE=@SERIAL_TYPE");
            // The table name is concatenated into the SQL from the constant strings passed by this
            // class's methods. The value read is the first cell of the result of the final SELECT.
            return Convert.ToDecimal(Query("Reserve", strSql.ToString(),
                new SqlParameter("@SERIAL_TYPE", serialType), new SqlParameter("@COUNT", count)).Tables[0].Rows[0][0]);
        }
    }
}
