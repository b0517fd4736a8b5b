using System.Data;
using Model;

namespace ZYARSDAL.COMM
{
    /// <summary>
    /// 用户数据访问接口
    /// </summary>
    public interface IUserDAL : IDAL
    {
        /// <summary>
        /// 根据系统用户ID获取用户
        /// </summary>
        User SelectUserByUserSysId(string userSysId);

        /// <summary>
        /// 拼音码或姓名匹配的用户
        /// </summary>
        DataSet SelectCodeName(string name);

        /// <summary>
        /// 修改用户，有行被修改时返回true
        /// </summary>
        bool UpdateUser(User user);
    }
}
