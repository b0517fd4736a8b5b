// 替身（stand-in）：代替外部工具库 ZYUtilTools，只含本项目调用的成员。
using System.Security.Cryptography;
using System.Text;

namespace ZYUtilTools
{
    /// <summary>
    /// 字符串扩展方法。
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// 取 UTF-8 字节的 MD5，返回小写十六进制串。
        /// </summary>
        public static string GetMD5String(this string s)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(s));
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
