// 替身（stand-in）：代替外部工具库 ZYUtilTools，只含本项目调用的成员。以 SQLite 代替 SQL Server。
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace ZYUtilTools
{
    /// <summary>
    /// 数据库帮助类：把收到的 T-SQL 改写成 SQLite 方言后在 SQLite 文件上执行。
    /// </summary>
    public class MSSQLHelper
    {
        private static readonly object CreateLock = new object();

        private readonly SqliteConnection connection;

        /// <summary>
        /// 按 appSettings "ConnectionString" 打开 SQLite 文件；文件不存在时先按 "StandInSchema" 所列 SQL 文件建库。
        /// </summary>
        public MSSQLHelper()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder(ConfigurationManager.AppSettings["ConnectionString"]);
            string path = Path.GetFullPath(Path.Combine(baseDir, builder.DataSource));
            builder.DataSource = path;
            lock (CreateLock)
            {
                if (!File.Exists(path))
                {
                    CreateDatabase(path, baseDir);
                }
            }
            connection = Open(builder.ConnectionString);
        }

        /// <summary>
        /// 执行查询，返回结果集。
        /// </summary>
        public DataSet ExecSqlReDs(string sql, params SqlParameter[] parameters)
        {
            DataSet ds = new DataSet();
            using (SqliteCommand cmd = CreateCommand(sql, parameters))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(cmd))
            {
                adapter.Fill(ds);
            }
            return ds;
        }

        /// <summary>
        /// 执行语句，返回受影响的行数。
        /// </summary>
        public int ExecSqlReInt(string sql, params SqlParameter[] parameters)
        {
            using (SqliteCommand cmd = CreateCommand(sql, parameters))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 关闭并释放连接。
        /// </summary>
        public void Close()
        {
            connection.Dispose();
        }

        private static string Rewrite(string sql)
        {
            sql = Regex.Replace(sql, @"\[[^\]]+\]\s*\.\s*\[[^\]]+\]\s*\.\s*(\[[^\]]+\])", "$1");
            sql = Regex.Replace(sql, @"WITH\s*\(\s*NOLOCK\s*\)", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bGETDATE\s*\(\s*\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
        }

        private static SqliteConnection Open(string connectionString)
        {
            SqliteConnection conn = new SqliteConnection(connectionString);
            conn.Open();
            using (SqliteCommand cmd = new SqliteCommand("PRAGMA busy_timeout=5000", conn))
            {
                cmd.ExecuteNonQuery();
            }
            return conn;
        }

        private static void CreateDatabase(string path, string baseDir)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            try
            {
                using (SqliteConnection conn = Open("Data Source=" + path))
                {
                    string files = ConfigurationManager.AppSettings["StandInSchema"] ?? "";
                    foreach (string file in files.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string sql = File.ReadAllText(Path.Combine(baseDir, file.Trim()));
                        using (SqliteCommand cmd = new SqliteCommand(Rewrite(sql), conn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch
            {
                // 建库失败时不留下半成品。
                File.Delete(path);
                throw;
            }
        }

        private SqliteCommand CreateCommand(string sql, SqlParameter[] parameters)
        {
            SqliteCommand cmd = new SqliteCommand(Rewrite(sql), connection);
            foreach (SqlParameter p in parameters ?? new SqlParameter[0])
            {
                cmd.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
            }
            return cmd;
        }
    }
}
