/*
 * Reads a role's permission items for one system and returns them in tree order: each item is
 * followed by its sub-items, and siblings are ordered by sort number. SelectPopedom,
 * SelectFastPopedom and SelectPopedomDS all go through SelectTree, which runs one query and then
 * rebuilds the row order in memory with the recursive AddWithChildren. ToList maps the ordered
 * rows to Popedom objects. SelectAuthorityByIds works on its own: it filters the caller's
 * permission IDs down to those the user's role holds, keeping the caller's order. The Clone
 * overloads return new instances, one of them bound to a given transfer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Model;
using ZYUtilTools;

namespace ZYARSDAL.COMM
{
    /// <summary>
    /// 功能权限数据访问类
    /// </summary>
    public class PopedomDALMSSQL : AbstractDALMSSQL, IPopedomDAL
    {
        public PopedomDALMSSQL() { }

        public PopedomDALMSSQL(ITransfer transfer) : base(transfer) { }

        /// <summary>
        /// The factory hands out instances through this overload, so every caller gets a new object
        /// bound to its own transfer.
        /// </summary>
        public override IDAL Clone(ITransfer transfer)
        {
            return new PopedomDALMSSQL(transfer);
        }

        public override object Clone()
        {
            return new PopedomDALMSSQL();
        }

        /// <summary>
        /// 角色在系统中的权限（上级在下级之前，同级按排序号）
        /// </summary>
        /// <param name="roleId">角色ID</param>
        /// <param name="systemId">系统ID</param>
        /// <returns></returns>
        public IList<Popedom> SelectPopedom(int roleId, string systemId)
        {
            return ToList(SelectTree(roleId, systemId, false));
        }

        /// <summary>
        /// 角色在系统中的快捷权限（IS_FAST=1，上级在下级之前，同级按排序号）
        /// </summary>
        /// <param name="roleId">角色ID</param>
        /// <param name="systemId">系统ID</param>
        /// <returns></returns>
        public IList<Popedom> SelectFastPopedom(int roleId, string systemId)
        {
            return ToList(SelectTree(roleId, systemId, true));
        }

        /// <summary>
        /// 角色在系统中的权限（POPEDOM_ITEM_ID、PARENT_ID、POPEDOM_NAME、POPEDOM_URL）
        /// </summary>
        /// <param name="roleId">角色ID</param>
        /// <param name="systemId">系统ID</param>
        /// <returns></returns>
        public DataSet SelectPopedomDS(int roleId, string systemId)
        {
            DataSet ds = new DataSet();
            // The table returned by SelectTree comes from DataTable.Clone and belongs to no
            // DataSet, so it can be added to a new one here.
            ds.Tables.Add(SelectTree(roleId, systemId, false));
            return ds;
        }

        /// <summary>
        /// 给定的权限中用户角色拥有的那些（保持给定的顺序）
        /// </summary>
        /// <param name="userSysId">系统用户ID</param>
        /// <param name="popedomIds">权限ID</param>
        /// <returns></returns>
        public decimal[] SelectAuthorityByIds(string userSysId, decimal[] popedomIds)
        {
            // An empty array is returned as it is, because the loop below would otherwise build
            // "IN ()", which is not valid SQL.
            if (popedomIds.Length == 0)
            {
                return popedomIds;
            }
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(new SqlParameter("@SYSTEM_USER_ID", userSysId));
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT R.POPEDOM_ITEM_ID FROM [COMM].[COMM].[ROLE_POPEDOM] R WITH(NOLOCK) ");
            strSql.Append("INNER JOIN [COMM].[COMM].[SYSTEM_USER] S WITH(NOLOCK) ON S.ROLE_ID=R.ROLE_ID ");
            strSql.Append("WHERE S.SYSTEM_USER_ID=@SYSTEM_USER_ID AND R.POPEDOM_ITEM_ID IN (");
            // Each ID gets its own parameter. For example, three IDs build "IN (@ID0,@ID1,@ID2)",
            // so no value is written into the SQL text.
            for (int i = 0; i < popedomIds.Length; i++)
            {
                strSql.Append(i == 0 ? "@ID" : ",@ID").Append(i);
                param.Add(new SqlParameter("@ID" + i, popedomIds[i]));
            }
            strSql.Append(")");
            // The held IDs go into a set so the final filter does one lookup per input item. An ID
            // given twice in popedomIds is returned twice if it is held.
            HashSet<decimal> held = new HashSet<decimal>();
            foreach (DataRow row in Query("SelectAuthorityByIds", strSql.ToString(), param.ToArray()).Tables[0].Rows)
            {
                held.Add(Convert.ToDecimal(row[0]));
            }
            // Filtering the input array keeps the caller's order, not the database row order. For
            // example, the input {5,2,9} with the role holding 9 and 5 returns {5,9}.
            return popedomIds.Where(held.Contains).ToArray();
        }

        /// <summary>
        /// 角色在系统中的权限行，按树排列：同级按排序号，每项后紧跟其下级。根为顶级项（PARENT_ID=0），
        /// 上级不在角色中的项无处挂靠而不取；快捷权限是平铺的链接，上级不是快捷项的也作为根
        /// </summary>
        private DataTable SelectTree(int roleId, string systemId, bool fastOnly)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT P.POPEDOM_ITEM_ID, P.PARENT_ID, P.POPEDOM_NAME, P.POPEDOM_URL FROM [COMM].[COMM].[POPEDOM_ITEM] P WITH(NOLOCK) ");
            strSql.Append("INNER JOIN [COMM].[COMM].[ROLE_POPEDOM] R WITH(NOLOCK) ON R.POPEDOM_ITEM_ID=P.POPEDOM_ITEM_ID ");
            strSql.Append("WHERE R.ROLE_ID=@ROLE_ID AND P.SYSTEM_ID=@SYSTEM_ID ");
            if (fastOnly)
            {
                strSql.Append("AND P.IS_FAST=1 ");
            }
            strSql.Append("ORDER BY P.SORT_NO, P.POPEDOM_ITEM_ID");
            // Rows come back sorted by SORT_NO, then POPEDOM_ITEM_ID. Both the root scan below and
            // AddWithChildren walk the table in this order, so siblings keep it.
            DataTable table = Query("SelectTree", strSql.ToString(), new SqlParameter("@ROLE_ID", roleId), new SqlParameter("@SYSTEM_ID", systemId)).Tables[0];
            // Clone copies only the columns. Rows are then imported in tree order rather than
            // query order.
            DataTable tree = table.Clone();
            // IDs are compared as strings, so PARENT_ID and POPEDOM_ITEM_ID match whatever their
            // column types are.
            HashSet<string> ids = new HashSet<string>(table.Rows.Cast<DataRow>().Select(r => r["POPEDOM_ITEM_ID"].ToString()));
            foreach (DataRow row in table.Rows)
            {
                // For the full list, only rows with PARENT_ID "0" are roots; an item whose parent
                // is missing from the result is never reached. For fast items, any row whose
                // parent is not among the fast rows becomes a root. For example, fast item 10 with
                // non-fast parent 3 is a root, and fast item 11 with parent 10 follows it.
                if (fastOnly ? !ids.Contains(row["PARENT_ID"].ToString()) : row["PARENT_ID"].ToString() == "0")
                {
                    AddWithChildren(table, tree, row);
                }
            }
            return tree;
        }

        /// <summary>
        /// Imports the row, then recurses into every row whose PARENT_ID equals this row's ID. The
        /// whole table is scanned at each level.
        /// </summary>
        private static void AddWithChildren(DataTable table, DataTable tree, DataRow row)
        {
            tree.ImportRow(row);
            foreach (DataRow child in table.Rows)
            {
                if (child["PARENT_ID"].ToString() == row["POPEDOM_ITEM_ID"].ToString())
                {
                    AddWithChildren(table, tree, child);
                }
            }
        }

        /// <summary>
        /// Rows are converted in table order, so the tree order built by SelectTree survives in the
        /// list. The two ID columns go through Convert.ToDecimal, and the text columns go through
        /// ToString.
        /// </summary>
        private static IList<Popedom> ToList(DataTable table)
        {
            IList<Popedom> popedoms = new List<Popedom>();
            foreach (DataRow row in table.Rows)
            {
                Popedom popedom = new Popedom();
                popedom.PopedomId = Convert.ToDecimal(row["POPEDOM_ITEM_ID"]);
                popedom.ParentId = Convert.ToDecimal(row["PARENT_ID"]);
                popedom.PopedomName = row["POPEDOM_NAME"].ToString();
                popedom.PopedomUrl = row["POPEDOM_URL"].ToString();
                popedoms.Add(popedom);
            }
            return popedoms;
        }
    }
}
