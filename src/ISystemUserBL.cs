using Model;
using System.Data;

namespace Common
{
    public interface ISystemUserBL : IBLL
    {
        /// <summary>
        /// 根据ID获取SystemUser实体
        /// </summary>
        /// <param name="systemUserId"></param>
        /// <returns></returns>
        SystemUser GetSystemUserById(string systemUserId);

        /// <summary>
        /// 获取系统用户的DataSet
        /// </summary>
        /// <param name="inputStr"></param>
        /// <param name="deptId"></param>
        /// <param name="deptIds"></param>
        /// <param name="roleId"></param>
        /// <param name="postTitleId"></param>
        /// <param name="userClassId"></param>
        /// <param name="flagInvalid"></param>
        /// <param name="flagSysInvalid"></param>
        /// <returns></returns>
        DataSet GetSystemUserDsByCompare(string inputStr, string deptId, string deptIds, string roleId, int postTitleId, int userClassId, int flagInvalid, int flagSysInvalid);
    }

    /// <summary>
    /// Outcome of a login check; the numeric values start at 1, not 0.
    /// </summary>
    public enum LoginResult
    {
        /// <summary>
        /// 登录成功
        /// </summary>
        Success = 1,
        /// <summary>
        /// 用户不存在
        /// </summary>
        NoUser = 2,
        /// <summary>
        /// 密码错误
        /// </summary>
        PasswordWrong = 3,
        /// <summary>
        /// 用户编码已失效
        /// </summary>
        UserCodeValid = 4,

        /// <summary>
        /// Has no description; its meaning is set by the code that returns it.
        /// </summary>
        Warning =5
    }
}
