using ZYUtilTools;

namespace ZYARSDAL
{
    /// <summary>
    /// 数据访问层接口，所有数据访问类都实现它
    /// </summary>
    public interface IDAL
    {
        /// <summary>
        /// 当前请求的上下文
        /// </summary>
        HISDataObj HisDataObj { get; set; }

        /// <summary>
        /// 以原型复制出一个绑定到指定事务传递对象的实例
        /// </summary>
        /// <param name="transfer"></param>
        /// <returns></returns>
        IDAL Clone(ITransfer transfer);
    }
}
