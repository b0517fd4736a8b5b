namespace Common
{
    public interface IRoleBL : IBLL
    {
        /// <summary>
        /// 根据角色ID获取角色实体
        /// </summary>
        /// <param name="roleId"></param>
        /// <returns></returns>
        Model.Role GetRoleById(int roleId);
    }
}
