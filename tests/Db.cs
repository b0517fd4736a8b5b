/*
 * Gives the tests plain insert, execute and query calls on the test database. Each call creates
 * its own MSSQLHelper and closes it in a finally block, even when the statement throws. The
 * assembly attribute turns off parallel test runs, because every test class shares this one
 * database and its counters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Xunit;
using ZYUtilTools;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Common.Tests
{
    /// <summary>
    /// 测试数据库：首次使用时删除旧文件，替身按 db/schema.sql 重建
    /// </summary>
    internal static class Db
    {
        static Db()
        {
            // This runs once, the first time Db is used. File.Delete does not throw when the file
            // is absent.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tests.db"));
        }

        /// <summary>
        /// 插入一行，列名与值成对给出
        /// </summary>
        public static void Insert(string table, params object[] pairs)
        {
            List<string> names = new List<string>();
            List<SqlParameter> param = new List<SqlParameter>();
            // Pairs alternate column name and value. An odd count throws at pairs[i + 1], and a
            // non-string name throws on the cast.
            for (int i = 0; i < pairs.Length; i += 2)
            {
                names.Add((string)pairs[i]);
                param.Add(new SqlParameter("@" + pairs[i], pairs[i + 1]));
            }
            // Names are joined into the SQL text, while values travel as "@name" parameters.
            // Example: Insert("t", "A", 1, "B", "x") runs "INSERT INTO t (A,B) VALUES (@A,@B)".
            Exec("INSERT INTO " + table + " (" + string.Join(",", names) + ") VALUES (@" + string.Join(",@", names) + ")", param.ToArray());
        }

        public static int Exec(string sql, params SqlParameter[] param)
        {
            MSSQLHelper helper = new MSSQLHelper();
            try
            {
                return helper.ExecSqlReInt(sql, param);
            }
            finally
            {
                helper.Close();
            }
        }

        public static DataTable Query(string sql, params SqlParameter[] param)
        {
            MSSQLHelper helper = new MSSQLHelper();
            try
            {
                // Only the first result table is returned.
                return helper.ExecSqlReDs(sql, param).Tables[0];
            }
            finally
            {
                helper.Close();
            }
        }
    }
}
