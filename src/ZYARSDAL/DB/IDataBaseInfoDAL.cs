using System;

namespace ZYARSDAL.DB
{
    /// <summary>
    /// 数据库信息数据访问接口
    /// </summary>
    public interface IDataBaseInfoDAL : IDAL
    {
        /// <summary>
        /// 数据库服务器的当前时间
        /// </summary>
        DateTime SelectDataBaseNow();
    }
}
