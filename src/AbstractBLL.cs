/*
 * Base class for business-logic objects. It holds an ITransfer and a HISDataObj, set through the
 * constructors or the properties, and every DAL or dictionary object it obtains from ClassBuilder
 * is given that HISDataObj before being returned. It also manages serial-number pools for each
 * type, kept on the transfer's GetSerials object. CreateGetSerialsPool must run for a type before
 * GetSerialBySerialsPool can draw from it. Both methods lock on typeof(GetSerials), which is
 * shared by every instance in the process.
 */
using System;
using System.Collections.Generic;

using ZYUtilTools;
using ZYARSDAL;
using ZYARSDAL.DICT;

namespace Common
{
    /// <summary>
    /// 逻辑层抽象类，实现基本方法
    /// </summary>
    public abstract class AbstractBLL : IBLL     
    {

        /// <summary>
        /// 传递事物用对象
        /// </summary>
        protected ITransfer transfer = null;
        /// <summary>
        /// Copied onto each DAL and dictionary object this class hands out; it stays null unless a
        /// constructor or the HisDataObj property sets it.
        /// </summary>
        protected HISDataObj hisDataObj = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="hisDataObj"></param>
        public AbstractBLL(HISDataObj hisDataObj)
        {
            this.hisDataObj = hisDataObj;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public AbstractBLL()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="transfer"></param>
        /// <param name="hisDataObj"></param>
        public AbstractBLL(ITransfer transfer, HISDataObj hisDataObj)
        {
            this.transfer = transfer;
            this.hisDataObj = hisDataObj;
        }

        /// <summary>
        /// 序列池
        /// </summary>
        private GetSerials getSerials { get { return Transfer.GetSerials; } }

        /// <summary>
        /// 如果没有需要取号池的号类型则创建并将n个号既配到池中
        /// </summary>
        /// <param name="type">号类型</param>
        /// <param name="capacity">容量</param>
        /// <param name="withReplace">满后是否替换</param>
        public void CreateGetSerialsPool(string type, decimal capacity, bool withReplace)
        {
            // A transfer is required because the pool lives on transfer.GetSerials, which
            // getSerials reads through the Transfer property.
            if (transfer == null) throw new Exception("必须有事物传递对象");
            // The lock is on the GetSerials type, so pool creation and number draws are serialized
            // across all instances and all transfers.
            lock (typeof(GetSerials))
            {
                if (getSerials == null)
                {
                    // Created on the first pool request; later calls reuse this object.
                    transfer.GetSerials = new GetSerials();
                }
                if (getSerials.SerDic.ContainsKey(type))
                {
                    // Replacing refetches the numbers for the type but keeps the queue already
                    // stored in SerContainer.
                    if (withReplace)
                    {
                        ICreateSerial createDAL = new CreateSerialMSSQL();
                        getSerials.SerDic[type] = createDAL.GetNBewSerials(type, capacity);
                        getSerials.Add(type);
                    }
                    else
                    {
                        throw new Exception("已经存在名称为" + type + "的缓存池!");
                    }
                }
                else
                {
                    ICreateSerial createDAL = new CreateSerialMSSQL();
                    getSerials.SerDic.Add(type, createDAL.GetNBewSerials(type, capacity));
                    // The queue's initial capacity is capacity truncated to int, so 10.7 gives 10;
                    // a value outside the int range throws OverflowException.
                    getSerials.SerContainer.Add(type, new Queue<decimal>((int)capacity));
                    getSerials.Add(type);
                }
            }
        }
        /// <summary>
        /// 通过获取号池获取新号
        /// </summary>
        /// <param name="type">取号类型</param>
        /// <returns></returns>
        public decimal GetSerialBySerialsPool(string type)
        {
            decimal returnSerial = default(decimal);
            lock (typeof(GetSerials))
            {
                // Needs a transfer and a pool already created for type; an unknown type throws
                // KeyNotFoundException from SerContainer.
                Queue<decimal> queueSer = transfer.GetSerials.SerContainer[type];
                if (queueSer.Count <= 0)
                {
                    // When the queue is empty, the numbers are fetched again, with element 2 of
                    // the stored array reused as the count requested, and Add(type) is called
                    // before dequeuing.
                    decimal[] makeSer = getSerials.SerDic[type];
                    ICreateSerial createDAL = new CreateSerialMSSQL();
                    getSerials.SerDic[type] = createDAL.GetNBewSerials(type, makeSer[2]);
                    getSerials.Add(type);
                }
                // Dequeue throws InvalidOperationException if the queue is still empty at this
                // point.
                returnSerial = queueSer.Dequeue();
            }
            return returnSerial;
        }

        /// <summary>
        /// 传递事物用对象
        /// </summary>
        public ITransfer Transfer { get { return transfer; } set { transfer = value; } }
        public HISDataObj HisDataObj { get { return hisDataObj; } set { hisDataObj = value; } }

        /// <summary>
        /// 相当于 new DAL() ,但将返回的 对象类型 变成 T
        /// </summary>
        /// <typeparam name="T">数据访问层类的名类型可能是类名或接口名</typeparam>
        /// <returns>一个数据访问层实体类</returns>
        public T GetDALInstance<T>()
        {
            // The created object must implement IDAL so HisDataObj can be set, otherwise this cast
            // throws InvalidCastException; the transfer field is passed even when it is null.
            IDAL instance = (IDAL)ClassBuilder.GetInstance().GetClass<T>(transfer);
            instance.HisDataObj = hisDataObj;
            return (T)instance;
        }

        /// <summary>
        /// 相当于 new DAL() ,但将返回的 对象类型 变成 T 但附带可构造函数参数
        /// </summary>
        /// <typeparam name="T">数据访问层类的名类型可能是类名或接口名</typeparam>
        /// <param name="transer">创建DAL类时所用的构造函数用参数</param>
        /// <returns></returns>
        public T GetDALInstance<T>(ITransfer transer)
        {
            // Same as the parameterless overload, except that the given transfer is used instead
            // of the field.
            IDAL instance = (IDAL)ClassBuilder.GetInstance().GetClass<T>(transer);
            instance.HisDataObj = hisDataObj;
            return (T)instance;
        }

        /// <summary>
        /// 取得字典，可以用来进行操作。
        /// </summary>
        /// <param name="dictType"></param>
        /// <returns></returns>
        public IDictDAL GetDict(HisDictType dictType)
        {
            // The dictionary object from the factory receives this instance's HisDataObj before it
            // is returned.
            IDictDAL dict = ClassBuilder.GetInstance().Factory.GetDict(dictType);
            dict.HisDataObj = hisDataObj;
            return dict;
        }
        /// <summary>
        /// 取得字典，可以用来进行操作。
        /// </summary>
        /// <param name="dictType"></param>
        /// <returns></returns>
        public IDictDAL GetDict(HisDictType dictType, ITransfer transfer)
        {
            // The transfer parameter shadows the field of the same name, so the caller's transfer
            // is the one passed on.
            IDictDAL dict = ClassBuilder.GetInstance().Factory.GetDict(dictType, transfer);
            dict.HisDataObj = hisDataObj;
            return dict;
        }

        /// <summary>
        /// 用于返回的传递接口对象，如果该接口没被初始化则返回一个新的类。
        /// </summary>
        /// <returns></returns>
        public ITransfer GetTransfer()
        {
            // When the field is null, a new Transfer is returned but not stored, so each call
            // returns a different object until transfer is set.
            if (transfer == null)
            {
                return new Transfer();
            }
            return transfer;
        }
    }
}
