/*
 * Loads one role, with its ID and name, from the ROLE table by role ID, and returns null when no
 * row matches. The two constructors and the Clone overloads let the factory create unbound or
 * transfer-bound instances.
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
    /// 角色数据访问类
    /// </summary>
    public class RoleDALMSSQL : AbstractDALMSSQL, IRoleDAL
    {
        public RoleDALMSSQL() { }

        public RoleDALMSSQL(ITransfer transfer) : base(transfer) { }

        public override IDAL Clone(ITransfer transfer)
        {
            return new RoleDALMSSQL(transfer);
        }

        public override object Clone()
        {
            return new RoleDALMSSQL();
        }

        /// <summary>
        /// 根据角色ID获取角色，没有时返回null
        /// </summary>
        /// <param name="roleId">角色ID</param>
        /// <returns></returns>
        public Role SelectRoleById(int roleId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ROLE_ID, ROLE_NAME FROM [COMM].[COMM].[ROLE] WITH(NOLOCK) WHERE ROLE_ID=@ROLE_ID");
            DataTable table = Query("SelectRoleById", strSql.ToString(), new SqlParameter("@ROLE_ID", roleId)).Tables[0];
            if (table.Rows.Count == 0)
            {
                return null;
            }
            Role role = new Role();
            // Only the first row is read. ROLE_ID is converted to int to match the int key that
            // was searched.
            role.RoleId = Convert.ToInt32(table.Rows[0]["ROLE_ID"]);
            role.RoleName = table.Rows[0]["ROLE_NAME"].ToString();
            return role;
        }
    }
}
