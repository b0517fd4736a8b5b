/*
 * Queries system-user accounts, each of which joins a SYSTEM_USER row to its USERS row, and keeps
 * each account's login token in the TSS column. SelectSystemUserById loads one account together
 * with the user's code, name and password. SelectSystemUserDsByCompare adds a WHERE condition for
 * each filter that is supplied. SelectDocInfosInSameDeptByDeptId reads doctors from the schedule
 * table. CreateTSS writes a new Guid token, and GetCurrentTss reads back whatever is stored there,
 * turning an empty value into null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Model;
using ZYUtilTools;

namespace ZYARSDAL.COMM
{
    /// <summary>
    /// 系统用户数据访问类
    /// </summary>
    public class SystemUserDALMSSQL : AbstractDALMSSQL, ISystemUserDAL
    {
        public SystemUserDALMSSQL() { }

        public SystemUserDALMSSQL(ITransfer transfer) : base(transfer) { }

        public override IDAL Clone(ITransfer transfer)
        {
            return new SystemUserDALMSSQL(transfer);
        }

        public override object Clone()
        {
            return new SystemUserDALMSSQL();
        }

        /// <summary>
        /// 根据ID获取系统用户（含用户的编号、姓名、密码），没有时返回null
        /// </summary>
        /// <param name="systemUserId">系统用户ID</param>
        /// <returns></returns>
        public SystemUser SelectSystemUserById(string systemUserId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT S.SYSTEM_USER_ID, S.HOSPITAL_ID, S.DEPT_ID, S.ROLE_ID, U.USER_ID, U.USER_CODE, U.USER_NAME, U.PASSWORD ");
            strSql.Append("FROM [COMM].[COMM].[SYSTEM_USER] S WITH(NOLOCK) INNER JOIN [COMM].[COMM].[USERS] U WITH(NOLOCK) ON U.USER_ID=S.USER_ID ");
            strSql.Append("WHERE S.SYSTEM_USER_ID=@SYSTEM_USER_ID");
            DataTable table = Query("SelectSystemUserById", strSql.ToString(), new SqlParameter("@SYSTEM_USER_ID", systemUserId)).Tables[0];
            // No match returns null, and otherwise the first row is used. Because of the INNER
            // JOIN, an account whose USER_ID has no USERS row is also reported as not found.
            if (table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = table.Rows[0];
            SystemUser systemUser = new SystemUser();
            systemUser.SystemUserId = row["SYSTEM_USER_ID"].ToString();
            systemUser.HospitalId = row["HOSPITAL_ID"].ToString();
            systemUser.DeptId = row["DEPT_ID"].ToString();
            systemUser.RoleId = Convert.ToInt32(row["ROLE_ID"]);
            systemUser.UserId = row["USER_ID"].ToString();
            systemUser.UserCode = row["USER_CODE"].ToString();
            systemUser.UserName = row["USER_NAME"].ToString();
            systemUser.Password = row["PASSWORD"].ToString();
            return systemUser;
        }

        /// <summary>
        /// 按条件查询系统用户；空串、"-1"、"0"及不大于0的数字表示不按该项过滤
        /// </summary>
        /// <param name="inputStr">拼音码前缀或姓名的一部分</param>
        /// <param name="deptId">科室ID</param>
        /// <param name="deptIds">科室ID列表（逗号分隔）</param>
        /// <param name="roleId">角色ID</param>
        /// <param name="postTitleId">职位ID</param>
        /// <param name="userClassId">用户分类ID</param>
        /// <param name="flagInvalid">用户属性（0有效/1失效/2所有）</param>
        /// <param name="flagSysInvalid">系统账号属性（0有效/1失效/2所有）</param>
        /// <returns></returns>
        public DataSet SelectSystemUserDsByCompare(string inputStr, string deptId, string deptIds, string roleId, int postTitleId, int userClassId, int flagInvalid, int flagSysInvalid)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT S.SYSTEM_USER_ID, U.USER_ID, U.USER_CODE, U.USER_NAME, U.INPUT_CODE, U.SEX, U.POST_TITLE_ID, U.USER_CLASS_ID, ");
            strSql.Append("S.HOSPITAL_ID, S.DEPT_ID, S.ROLE_ID, U.FLAG_INVALID, S.FLAG_INVALID AS SYS_FLAG_INVALID ");
            // "WHERE 1=1" lets every optional condition below start with "AND ", whichever of them
            // are present.
            strSql.Append("FROM [COMM].[COMM].[SYSTEM_USER] S WITH(NOLOCK) INNER JOIN [COMM].[COMM].[USERS] U WITH(NOLOCK) ON U.USER_ID=S.USER_ID WHERE 1=1 ");
            if (Given(inputStr))
            {
                // The input code is matched by prefix and the name by substring. For example, "zh"
                // is bound as "zh%" and "%zh%".
                strSql.Append("AND (U.INPUT_CODE LIKE @INPUT_CODE OR U.USER_NAME LIKE @USER_NAME) ");
                param.Add(new SqlParameter("@INPUT_CODE", inputStr + "%"));
                param.Add(new SqlParameter("@USER_NAME", "%" + inputStr + "%"));
            }
            if (Given(deptId))
            {
                strSql.Append("AND S.DEPT_ID=@DEPT_ID ");
                param.Add(new SqlParameter("@DEPT_ID", deptId));
            }
            if (Given(deptIds))
            {
                List<string> names = new List<string>();
                // Each comma-separated ID gets its own parameter, with empty entries dropped and
                // spaces trimmed. For example, "3, 5,,7" yields IN (@DEPT_ID0,@DEPT_ID1,@DEPT_ID2)
                // bound to "3", "5" and "7". This condition is ANDed with deptId when both are
                // given.
                foreach (string id in deptIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    names.Add("@DEPT_ID" + names.Count);
                    param.Add(new SqlParameter(names[names.Count - 1], id.Trim()));
                }
                strSql.Append("AND S.DEPT_ID IN (").Append(string.Join(",", names)).Append(") ");
            }
            if (Given(roleId))
            {
                strSql.Append("AND S.ROLE_ID=@ROLE_ID ");
                param.Add(new SqlParameter("@ROLE_ID", roleId));
            }
            // The numeric filters apply only when they are positive, so 0 or a negative value
            // means no filter.
            if (postTitleId > 0)
            {
                strSql.Append("AND U.POST_TITLE_ID=@POST_TITLE_ID ");
                param.Add(new SqlParameter("@POST_TITLE_ID", postTitleId));
            }
            if (userClassId > 0)
            {
                strSql.Append("AND U.USER_CLASS_ID=@USER_CLASS_ID ");
                param.Add(new SqlParameter("@USER_CLASS_ID", userClassId));
            }
            // Only the value 2 turns the flag filter off. Any other value is matched literally
            // against FLAG_INVALID.
            if (flagInvalid != 2)
            {
                strSql.Append("AND U.FLAG_INVALID=@FLAG_INVALID ");
                param.Add(new SqlParameter("@FLAG_INVALID", flagInvalid));
            }
            if (flagSysInvalid != 2)
            {
                strSql.Append("AND S.FLAG_INVALID=@SYS_FLAG_INVALID ");
                param.Add(new SqlParameter("@SYS_FLAG_INVALID", flagSysInvalid));
            }
            // Rows are sorted by user code, then account ID, so a user with several accounts lists
            // in a fixed order.
            strSql.Append("ORDER BY U.USER_CODE, S.SYSTEM_USER_ID");
            return Query("SelectSystemUserDsByCompare", strSql.ToString(), param.ToArray());
        }

        /// <summary>
        /// 科室中自startDate起有排班的医生（不重复）
        /// </summary>
        /// <param name="deptId">科室ID</param>
        /// <param name="startDate">起始日期</param>
        /// <returns></returns>
        public DataSet SelectDocInfosInSameDeptByDeptId(string deptId, DateTime startDate)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT DISTINCT U.USER_ID, U.USER_CODE, U.USER_NAME, U.INPUT_CODE ");
            strSql.Append("FROM [ARS].[dbo].[SCHEDULE] S WITH(NOLOCK) INNER JOIN [COMM].[COMM].[USERS] U WITH(NOLOCK) ON U.USER_ID=S.DOC_ID ");
            // DISTINCT returns one row per doctor even when the doctor has many schedule entries.
            // Only schedule rows with FLAG_INVALID=0 count.
            strSql.Append("WHERE S.DEPT_ID=@DEPT_ID AND S.SERVICE_DATE>=@START_DATE AND S.FLAG_INVALID=0 ORDER BY U.USER_CODE");
            // Only the date part of startDate is sent, as a "yyyy-MM-dd" string, so its time of
            // day has no effect on the comparison.
            return Query("SelectDocInfosInSameDeptByDeptId", strSql.ToString(),
                new SqlParameter("@DEPT_ID", deptId), new SqlParameter("@START_DATE", startDate.ToString("yyyy-MM-dd")));
        }

        /// <summary>
        /// 取得系统用户当前的登录凭据，没有（或为空）时返回null
        /// </summary>
        /// <param name="userSysId">系统用户ID</param>
        /// <returns></returns>
        public string GetCurrentTss(string userSysId)
        {
            DataTable table = Query("GetCurrentTss", "SELECT TSS FROM [COMM].[COMM].[SYSTEM_USER] WITH(NOLOCK) WHERE SYSTEM_USER_ID=@SYSTEM_USER_ID",
                new SqlParameter("@SYSTEM_USER_ID", userSysId)).Tables[0];
            // A missing row, an empty value and a database NULL (DBNull.ToString gives "") all
            // become "", which is then returned as null.
            string tss = table.Rows.Count == 0 ? "" : table.Rows[0][0].ToString();
            return tss == "" ? null : tss;
        }

        /// <summary>
        /// 为系统用户生成（Guid）并保存新的登录凭据
        /// </summary>
        /// <param name="userSysId">系统用户ID</param>
        /// <returns></returns>
        public string CreateTSS(string userSysId)
        {
            // Each call writes a new Guid over the stored token. The token is returned even when
            // no row matches the UPDATE, because the result of Execute is not checked.
            string tss = Guid.NewGuid().ToString();
            Execute("CreateTSS", "UPDATE [COMM].[COMM].[SYSTEM_USER] SET TSS=@TSS WHERE SYSTEM_USER_ID=@SYSTEM_USER_ID",
                new SqlParameter("@TSS", tss), new SqlParameter("@SYSTEM_USER_ID", userSysId));
            return tss;
        }

    }
}
