/*
 * Reads and updates rows of the USERS table. The lookup by system-user ID is delegated to
 * SystemUserDALMSSQL, and its SystemUser result is returned as the User. SelectCodeName searches
 * by input-code prefix or name substring. UpdateUser overwrites the code, name and password of one
 * USER_ID.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Model;
using ZYUtilTools;

namespace ZYARSDAL.COMM
{
    /// <summary>
    /// 用户数据访问类
    /// </summary>
    public class UserDALMSSQL : AbstractDALMSSQL, IUserDAL
    {
        public UserDALMSSQL() { }

        public UserDALMSSQL(ITransfer transfer) : base(transfer) { }

        public override IDAL Clone(ITransfer transfer)
        {
            return new UserDALMSSQL(transfer);
        }

        public override object Clone()
        {
            return new UserDALMSSQL();
        }

        /// <summary>
        /// 系统用户所属的用户，没有时返回null
        /// </summary>
        /// <param name="userSysId">系统用户ID</param>
        /// <returns></returns>
        public User SelectUserByUserSysId(string userSysId)
        {
            // A new SystemUserDALMSSQL is built with this object's transfer, so the lookup goes
            // through the same transfer. The SystemUser it returns, or null, is handed back as a
            // User.
            return new SystemUserDALMSSQL(transfer).SelectSystemUserById(userSysId);
        }

        /// <summary>
        /// 拼音码以name开头或姓名含有name的用户
        /// </summary>
        /// <param name="name">拼音码或姓名</param>
        /// <returns></returns>
        public DataSet SelectCodeName(string name)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT USER_ID, USER_CODE, USER_NAME, INPUT_CODE FROM [COMM].[COMM].[USERS] WITH(NOLOCK) ");
            strSql.Append("WHERE INPUT_CODE LIKE @INPUT_CODE OR USER_NAME LIKE @USER_NAME ORDER BY USER_CODE");
            // For example, name "li" is bound as "li%" for INPUT_CODE and "%li%" for USER_NAME. An
            // empty name becomes "%", which matches every row whose code or name is not NULL.
            return Query("SelectCodeName", strSql.ToString(),
                new SqlParameter("@INPUT_CODE", name + "%"), new SqlParameter("@USER_NAME", "%" + name + "%"));
        }

        /// <summary>
        /// 按用户ID修改编号、姓名与密码，有行被修改时返回true
        /// </summary>
        /// <param name="user">用户</param>
        /// <returns></returns>
        public bool UpdateUser(User user)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("UPDATE [COMM].[COMM].[USERS] SET USER_CODE=@USER_CODE, USER_NAME=@USER_NAME, PASSWORD=@PASSWORD WHERE USER_ID=@USER_ID");
            // The count returned by Execute is compared with zero, so an unknown USER_ID gives
            // false.
            return Execute("UpdateUser", strSql.ToString(), new SqlParameter("@USER_CODE", user.UserCode),
                new SqlParameter("@USER_NAME", user.UserName), new SqlParameter("@PASSWORD", user.Password),
                new SqlParameter("@USER_ID", user.UserId)) > 0;
        }
    }
}
