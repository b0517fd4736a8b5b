/*
 * Builds one prototype of each concrete IDAL class in this assembly that has a public
 * parameterless constructor. Each prototype is registered under its class and under every
 * IDAL-derived interface it implements except IDAL and IDictDAL. GetDALInstance looks up the
 * requested type and returns prototype.Clone(transfer), so callers get a new object rather than
 * the prototype. GetDict maps a dictionary type to one of three dictionary interfaces.
 */
using System;
using System.Collections.Generic;
using ZYUtilTools;
using ZYARSDAL.DICT;

namespace ZYARSDAL
{
    /// <summary>
    /// 数据访问类工厂：按接口（或类）保存每个数据访问类的原型，以 Clone(transfer) 发放实例
    /// </summary>
    public class DALFactory
    {
        private readonly Dictionary<Type, IDAL> prototypes = new Dictionary<Type, IDAL>();

        public DALFactory()
        {
            foreach (Type type in typeof(DALFactory).Assembly.GetTypes())
            {
                // Skips abstract types, types not assignable to IDAL, and types without a public
                // parameterless constructor, since Activator.CreateInstance needs one.
                if (type.IsAbstract || !typeof(IDAL).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    continue;
                }
                IDAL prototype = (IDAL)Activator.CreateInstance(type);
                prototypes[type] = prototype;
                foreach (Type face in type.GetInterfaces())
                {
                    // IDAL and IDictDAL are left out as lookup keys. If two classes implement the
                    // same specific interface, whichever is registered last wins.
                    if (face != typeof(IDAL) && face != typeof(IDictDAL) && typeof(IDAL).IsAssignableFrom(face))
                    {
                        prototypes[face] = prototype;
                    }
                }
            }
        }

        /// <summary>
        /// 取得数据访问类实例
        /// </summary>
        /// <typeparam name="T">数据访问类的接口或类</typeparam>
        /// <param name="transfer">事务传递对象，可为空</param>
        /// <returns></returns>
        public T GetDALInstance<T>(ITransfer transfer = null)
        {
            IDAL prototype;
            // Only types registered in the constructor can be requested; any other T raises
            // NotSupportedException.
            if (!prototypes.TryGetValue(typeof(T), out prototype))
            {
                throw new NotSupportedException("没有数据访问类：" + typeof(T).FullName);
            }
            // A null transfer is passed on unchanged to the class's Clone overload.
            return (T)prototype.Clone(transfer);
        }

        /// <summary>
        /// 取得字典数据访问类
        /// </summary>
        /// <param name="dictType">字典类型</param>
        /// <param name="transfer">事务传递对象，可为空</param>
        /// <returns></returns>
        public IDictDAL GetDict(HisDictType dictType, ITransfer transfer = null)
        {
            switch (dictType)
            {
                case HisDictType.Province: return GetDALInstance<IProvinceDAL>(transfer);
                case HisDictType.City: return GetDALInstance<ICityDAL>(transfer);
                // Any value other than Province or City, including a value outside the enum, gets
                // the town data access class.
                default: return GetDALInstance<ITownDAL>(transfer);
            }
        }
    }
}
