/*
 * Base class for the SQL Server data access classes. Each statement gets a helper from getHelper:
 * the transfer's helper while a transaction is open, otherwise a fresh one that is closed after
 * the call. Run wraps every Query and Execute call. On an error it logs under the caller's method
 * name and marks the transfer failed, then rethrows. Subclasses supply both Clone overloads, one
 * of which binds the copy to a transfer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using ZYUtilTools;

namespace ZYARSDAL
{
    /// <summary>
    /// SQL Server 数据访问类的基类，管理连接与事务
    /// </summary>
    public abstract class AbstractDALMSSQL : IDAL
    {
        /// <summary>
        /// 传递事务用对象
        /// </summary>
        protected ITransfer transfer = null;

        public AbstractDALMSSQL()
        {
        }

        public AbstractDALMSSQL(ITransfer transfer)
        {
            this.transfer = transfer;
        }

        /// <summary>
        /// 当前请求的上下文
        /// </summary>
        public HISDataObj HisDataObj { get; set; }

        /// <summary>
        /// 是否处于已打开的事务中
        /// </summary>
        protected bool isOnTran
        {
            // Both the transfer and its TranHelper must exist; a transfer without a helper counts
            // as no transaction.
            get { return transfer != null && transfer.TranHelper != null; }
        }

        /// <summary>
        /// 事务中返回事务的连接，否则新建一个连接
        /// </summary>
        /// <returns></returns>
        protected MSSQLHelper getHelper()
        {
            // Inside a transaction every call reuses the same helper, so all statements share one
            // connection and one transaction.
            return isOnTran ? transfer.TranHelper : new MSSQLHelper();
        }

        /// <summary>
        /// 标记事务失败
        /// </summary>
        protected void FailTran()
        {
            if (transfer != null)
            {
                transfer.IsFailed = true;
            }
        }

        /// <summary>
        /// 执行查询；出错时记录日志、标记事务失败后抛出，不在事务中时关闭连接
        /// </summary>
        /// <param name="method">调用的方法名（记入日志）</param>
        /// <param name="strSql">T-SQL</param>
        /// <param name="param">参数</param>
        /// <returns></returns>
        protected DataSet Query(string method, string strSql, params SqlParameter[] param)
        {
            return Run(method, helper => helper.ExecSqlReDs(strSql, param));
        }

        /// <summary>
        /// 执行语句，返回受影响的行数；出错与连接的处理同 Query
        /// </summary>
        protected int Execute(string method, string strSql, params SqlParameter[] param)
        {
            return Run(method, helper => helper.ExecSqlReInt(strSql, param));
        }

        private T Run<T>(string method, Func<MSSQLHelper, T> work)
        {
            // The helper is taken before the try so that the finally block can close it.
            MSSQLHelper helper = getHelper();
            try
            {
                return work(helper);
            }
            catch (Exception ex)
            {
                // GetType records the concrete subclass name, not AbstractDALMSSQL.
                ErrorLog.AddErrorLog(method, ex, GetType().Name);
                this.FailTran();
                // A bare throw keeps the original stack trace.
                throw;
            }
            finally
            {
                // The transaction's helper is left open for later calls in the same transaction.
                if (!isOnTran)
                {
                    helper.Close();
                }
            }
        }

        /// <summary>
        /// 过滤值是否给出（空串、"-1"、"0"表示不过滤）
        /// </summary>
        protected static bool Given(string value)
        {
            // Example: null, "", "-1" and "0" give false; "5" and even " " give true.
            return !string.IsNullOrEmpty(value) && value != "-1" && value != "0";
        }

        public abstract IDAL Clone(ITransfer transfer);

        public abstract object Clone();
    }
}
