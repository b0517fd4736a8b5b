/*
 * Reads the current time from the database server through a DAL resolved by ClassBuilder, instead
 * of from the local clock.
 */
using System;
using ZYARSDAL.DB;
using ZYARSDAL;
using ZYUtilTools;

namespace Common.DataBase
{
    public class DataBaseInfo
    {
        /// <summary>
        /// 获得数据库当前时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetDataBaseNow()
        {
            IDataBaseInfoDAL dal = ClassBuilder.GetInstance().GetClass<IDataBaseInfoDAL>();
            return dal.SelectDataBaseNow();
        }
    }
}
