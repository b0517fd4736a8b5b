using System.Data;

namespace Common
{
    public interface IUserBL : IBLL
    {
        /// <summary>
        /// 根据系统用户ID获取用户实体
        /// </summary>
        /// <param name="userSysId"></param>
        /// <returns></returns>
        Model.User GetUserFromUserSysId(string userSysId);

        /// <summary>
        /// 按拼音码或姓名查询用户
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        DataSet GetPYCodeName(string name);

        /// <summary>
        /// 修改用户
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        bool ModiUser(Model.User user);
    }
}
