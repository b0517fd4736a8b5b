/*
 * SQL Server data access for the HLHT dictionary-mapping table and the HLHT service log.
 * GetNationalStandardData reads the mapping rows that are not invalidated. InsertHlHtLog writes
 * one log row stamped with the server time. On an error, both methods mark the transaction failed
 * and write to ErrorLog. Both close the helper's connection only when they are not inside a
 * transaction.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using ZYARSDAL;
using ZYUtilTools;

namespace Common.WebServiceCall
{
    public class NationalStandardForHLHtDALMSSQL : ZYARSDAL.AbstractDALMSSQL, INationalStandardForHLHtDAL
	{
        public NationalStandardForHLHtDALMSSQL() { }

        public NationalStandardForHLHtDALMSSQL(ZYUtilTools.ITransfer transfer) : base(transfer) { }

        /// <summary>
        /// Builds a new instance bound to the given transfer, so it joins that transfer's
        /// connection and transaction.
        /// </summary>
        public override IDAL Clone(ZYUtilTools.ITransfer transfer)
        {
            return new NationalStandardForHLHtDALMSSQL(transfer);
        }

        /// <summary>
        /// The parameterless clone has no transfer.
        /// </summary>
        public override object Clone()
        {
            return new NationalStandardForHLHtDALMSSQL();
        }
                
        /// <summary>
        /// 获得国际标准对照数据
        /// </summary>
        /// <returns></returns>
        public DataSet GetNationalStandardData()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT [CONVERT_ID],[DICT_TYPE],[STANDARD_ID],[STANDARD_NAME],[STANDARD_CODE],[PARAMETER1],[PARAMETER2],[STANDARD_CODE_ID] ");
            // NOLOCK reads without waiting on locks and may return uncommitted rows;
            // FLAG_INVALID=0 leaves out invalidated mappings.
            strSql.Append(" FROM [COMM].[COMM].[CONVERT_HLHT_DICT] WITH(NOLOCK) WHERE FLAG_INVALID=0 ");
            MSSQLHelper helper = getHelper();
            DataSet ds = new DataSet();
            try
            {
                ds = helper.ExecSqlReDs(strSql.ToString());
            }
            catch (Exception ex)
            {
                this.FailTran();
                ErrorLog.AddErrorLog("GetNationalStandardData", ex, "NationalStandardForHLHtDALMSSQL");
                // Callers get null on failure, which differs from an empty DataSet when the table
                // simply has no rows.
                return null;
            }
            finally
            {
                // Inside a transaction the connection stays open for whoever owns the transaction.
                if (!isOnTran)
                {
                    helper.Close();
                }
            }
            return ds;
        }

        /// <summary>
        /// HLHT动态库调用成功的时候，添加调用日志
        /// </summary>
        /// <param name="inparam">传入的参数</param>
        /// <param name="outinparam">传出的参数</param>
        /// <param name="issuccess">动态库是否调用成功</param>
        /// <param name="memo">出错信息</param>
        /// <returns></returns>
        public bool InsertHlHtLog(string inparam, string outinparam, int issuccess, string memo)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO [ARS].[dbo].[HLHT_SERVICE_LOG_ARS] (");
            strSql.Append("REQUEST_PARAM, SEND_PARAM, IS_SUCCESS,CREATE_TIME,MEMO");
            strSql.Append(") VALUES (");
            // CREATE_TIME comes from GETDATE on the database server, not from the caller's clock.
            strSql.Append("@REQUEST_PARAM,@SEND_PARAM,@IS_SUCCESS,GETDATE(),@MEMO)");
            // The four values go in as typed parameters and are not spliced into the SQL text.
            SqlParameter[] param = new SqlParameter[] {
                new SqlParameter("@REQUEST_PARAM", SqlDbType.VarChar),
                new SqlParameter("@SEND_PARAM", SqlDbType.VarChar),
                new SqlParameter("@IS_SUCCESS", SqlDbType.Int),
                new SqlParameter("@MEMO", SqlDbType.VarChar)
            };
            param[0].Value = inparam;
            param[1].Value = outinparam;
            param[2].Value = issuccess;
            param[3].Value = memo;
            
            MSSQLHelper helper = getHelper();
            bool isSucc = true;
            try
            {
                // The affected-row count is ignored; success here means only that no exception was
                // thrown.
                helper.ExecSqlReInt(strSql.ToString(), param);
            }
            catch (Exception ex)
            {
                ErrorLog.AddErrorLog("1", ex, "InsertHlHtLog");
                this.FailTran();
                // Failures are reported through the false return value and are not thrown.
                isSucc = false;
            }
            finally
            {
                if (!isOnTran)
                {
                    helper.Close();
                }
            }
            return isSucc;
        }
    }
}
