/*
 * Converts a '$'-separated list of name|value pairs into query-string text.
 */
using System;
using Model;
using Common;
using System.Linq;
using System.Text;

namespace Common
{
    public static class DefaultPageUtil
    {
        public static string getParamString(string paramstr)
        {
            if (string.IsNullOrEmpty(paramstr))
            {
                return "";
            }
            // Example: "a|1$b|2" gives "&a=1&b=2". Empty segments are skipped, but a pair without
            // '|' throws IndexOutOfRangeException.
            string[] param = paramstr.Split(new char[] { '$' }, StringSplitOptions.RemoveEmptyEntries);

            StringBuilder sb = new StringBuilder();

            foreach (string pair in param)
            {
                string[] nameValue = pair.Split('|');
                sb.Append("&");
                sb.Append(nameValue[0]);
                sb.Append("=");
                sb.Append(nameValue[1]);
            }
            return sb.ToString();
        }
    }
}
