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
            string[] param = paramstr.Split(new char[] { '$' }, StringSplitOptions.RemoveEmptyEntries);

            StringBuilder sb = new StringBuilder();

            foreach (string param1 in param)
            {
                string[] param2 = param1.Split('|');
                sb.Append("&");
                sb.Append(param2[0]);
                sb.Append("=");
                sb.Append(param2[1]);
            }
            return sb.ToString();
        }
    }
}
