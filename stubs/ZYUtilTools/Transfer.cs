// 替身（stand-in）：代替外部工具库 ZYUtilTools，只含本项目调用的成员。
namespace ZYUtilTools
{
    /// <summary>
    /// 传递对象的默认实现。
    /// </summary>
    public class Transfer : ITransfer
    {
        /// <summary>序号容器。</summary>
        public GetSerials GetSerials { get; set; }

        /// <summary>已开启事务的数据库帮助类；没有事务时为 null。</summary>
        public MSSQLHelper TranHelper { get; set; }

        /// <summary>是否已失败。</summary>
        public bool IsFailed { get; set; }
    }
}
