using Model;

namespace ZYARSDAL.COMM
{
    /// <summary>
    /// 角色数据访问接口
    /// </summary>
    public interface IRoleDAL : IDAL
    {
        /// <summary>
        /// 根据角色ID获取角色
        /// </summary>
        Role SelectRoleById(int roleId);
    }
}
