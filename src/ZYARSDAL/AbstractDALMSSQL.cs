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
            get { return transfer != null && transfer.TranHelper != null; }
        }

        /// <summary>
        /// 事务中返回事务的连接，否则新建一个连接
        /// </summary>
        /// <returns></returns>
        protected MSSQLHelper getHelper()
        {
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

        public abstract IDAL Clone(ITransfer transfer);

        public abstract object Clone();
    }
}
