/*
 * Keeps one process-wide DALFactory behind a singleton and forwards GetClass calls to it, with or
 * without a transfer. The factory is created when the static instance is built, so its assembly
 * scan runs once.
 */
using ZYUtilTools;

namespace ZYARSDAL
{
    /// <summary>
    /// 数据访问类的创建入口（单例）
    /// </summary>
    public class ClassBuilder
    {
        private static readonly ClassBuilder instance = new ClassBuilder();

        private ClassBuilder()
        {
        }

        /// <summary>
        /// 取得唯一实例
        /// </summary>
        /// <returns></returns>
        public static ClassBuilder GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// 数据访问类工厂
        /// </summary>
        public DALFactory Factory { get; } = new DALFactory();

        /// <summary>
        /// 取得不在事务中的数据访问类
        /// </summary>
        public T GetClass<T>()
        {
            return Factory.GetDALInstance<T>();
        }

        /// <summary>
        /// 取得绑定到事务传递对象的数据访问类
        /// </summary>
        public T GetClass<T>(ITransfer transfer)
        {
            return Factory.GetDALInstance<T>(transfer);
        }
    }
}
