using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Common
{
    /// <summary>
    /// 拼接 JSON（及单引号的 JS 字符串）时的值转义
    /// </summary>
    internal static class JsonText
    {
        /// <summary>
        /// 转义引号内的值：反斜杠、双引号，单引号与控制字符写成 \uXXXX
        /// </summary>
        public static string Escape(object value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in Convert.ToString(value))
            {
                if (c == '\\' || c == '"')
                    sb.Append('\\').Append(c);
                else if (c < ' ' || c == '\'')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// id 的值：JSON 数字原样输出，其余加引号并转义
        /// </summary>
        public static string Id(object value)
        {
            string text = Convert.ToString(value);
            if (Regex.IsMatch(text, @"^-?(0|[1-9][0-9]*)(\.[0-9]+)?([eE][+-]?[0-9]+)?$"))
                return text;
            return "\"" + Escape(text) + "\"";
        }
    }
}
