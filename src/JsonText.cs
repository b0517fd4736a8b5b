using System;
using System.Text.RegularExpressions;
using System.Web;

namespace Common
{
    /// <summary>
    /// 拼接 JSON 时的 id 值
    /// </summary>
    internal static class JsonText
    {
        /// <summary>
        /// id 的值：JSON 数字原样输出，其余加引号并转义
        /// </summary>
        public static string Id(object value)
        {
            string text = Convert.ToString(value);
            if (Regex.IsMatch(text, @"^-?(0|[1-9][0-9]*)(\.[0-9]+)?([eE][+-]?[0-9]+)?$"))
                return text;
            return HttpUtility.JavaScriptStringEncode(text, true);
        }
    }
}
