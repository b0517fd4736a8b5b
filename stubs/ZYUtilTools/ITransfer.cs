// 替身（stand-in）：代替外部工具库 ZYUtilTools，只含本项目调用的成员。
namespace ZYUtilTools
{
    /// <summary>
    /// 业务层传给数据层的传递对象。
    /// </summary>
    public interface ITransfer
    {
        /// <summary>序号容器。</summary>
        GetSerials GetSerials { get; set; }

        /// <summary>已开启事务的数据库帮助类；没有事务时为 null。</summary>
        MSSQLHelper TranHelper { get; }

        /// <summary>是否已失败。</summary>
        bool IsFailed { get; set; }
    }
}
