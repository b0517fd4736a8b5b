// 替身（stand-in）：代替外部工具库 ZYUtilTools，只含本项目调用的成员。
using System;
using System.IO;

namespace ZYUtilTools
{
    /// <summary>
    /// 错误日志：写入应用目录下的 ErrorLog.log。
    /// </summary>
    public static class ErrorLog
    {
        private static readonly object LogLock = new object();

        /// <summary>
        /// 追加一行（时间、代码、来源、异常信息）；自身从不抛出异常。
        /// </summary>
        public static void AddErrorLog(string code, Exception ex, string source)
        {
            try
            {
                string line = string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}{4}",
                    DateTime.Now, code, source, ex == null ? "" : ex.Message, Environment.NewLine);
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.log");
                lock (LogLock)
                {
                    File.AppendAllText(path, line);
                }
            }
            catch
            {
                // 写日志失败时不影响调用方。
            }
        }
    }
}
