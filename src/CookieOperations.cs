/*
 * Writes the login cookie: LoginIn encodes the login name with DoEncryption.EnCode and stores it
 * under the key userid, inside a cookie that is also named userid.
 */
using System.Web;
using System.Security.Cryptography;
using System.Web.Security;

namespace Common
{
    public class CookieOperations
    {
        private const string LoginCk = "userid";
        private const string EmrCzyCk = "czy";
        private const string oldEmrQuality = "czybh";

        public CookieOperations()
        {
        }

        /// <summary>
        /// 设置Cookie
        /// </summary>
        /// <param name="loginname"></param>
        public static void LoginIn(string loginname)
        {
            string usercode = DoEncryption.EnCode(loginname);

            //保存操作员
            HttpCookie cookie = new HttpCookie(LoginCk);
            // HttpOnly is off, so client script can read the cookie; with no expiry set, it lasts
            // for the browser session.
            cookie.HttpOnly = false;
            cookie[LoginCk] = usercode;
            HttpContext.Current.Response.AppendCookie(cookie);
        }
    }
}
