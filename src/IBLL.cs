using ZYUtilTools;
using ZYARSDAL.DICT;
using ZYARSDAL;

namespace Common
{
    /// <summary>
    /// 公共业务接口
    /// </summary>
    public interface IBLL
    {
        /// <summary>
        /// Supplies the connection and transaction context that DAL instances are bound to.
        /// </summary>
        ITransfer Transfer { get; set; }

        HISDataObj HisDataObj { get; set; }

        /// <summary>
        /// 获取数据层实例化对象（持久层实例）
        /// </summary>
        /// <returns></returns>
        T GetDALInstance<T>();

        /// <summary>
        /// 获取数据层实例化对象（持久层实例）
        /// </summary>
        /// <param name="transer"></param>
        /// <returns></returns>
        T GetDALInstance<T>(ITransfer transer);

        /// <summary>
        /// Returns the dictionary access object for the given dictionary type.
        /// </summary>
        IDictDAL GetDict(HisDictType dictType);

        IDictDAL GetDict(HisDictType dictType, ITransfer transfer);

    }
}
