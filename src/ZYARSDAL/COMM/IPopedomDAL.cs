using System.Collections.Generic;
using System.Data;
using Model;

namespace ZYARSDAL.COMM
{
    /// <summary>
    /// 功能权限数据访问接口
    /// </summary>
    public interface IPopedomDAL : IDAL
    {
        /// <summary>
        /// 角色在系统中的权限（上级在下级之前，按排序号）
        /// </summary>
        IList<Popedom> SelectPopedom(int roleId, string systemId);

        /// <summary>
        /// 角色在系统中的快捷权限
        /// </summary>
        IList<Popedom> SelectFastPopedom(int roleId, string systemId);

        /// <summary>
        /// 角色在系统中的权限（DataSet）
        /// </summary>
        DataSet SelectPopedomDS(int roleId, string systemId);

        /// <summary>
        /// 给定的权限中用户角色拥有的那些
        /// </summary>
        decimal[] SelectAuthorityByIds(string userSysId, decimal[] popedomIds);
    }
}
