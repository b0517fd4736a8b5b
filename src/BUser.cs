/*
 * Handles user-account requests from a page: changing a password over AJAX, and looking up a
 * system user's name or code. The password change answers with a result parameter: "1" means
 * saved, "0" means the save failed or an error occurred, and "2" means the old password was wrong.
 * The lookups return strings, or null on any failure.
 */
using System;

using System.Web;
using ZYUtilTools;
using ZYARSDAL;

namespace Common
{
    public class BUser : AbstractBound
    {
        public BUser(AbstractSubPage page)
            : base(page)
        {

        }

        public void ExecChangePassword(HttpRequest request, HttpResponse response)
        {
            string id = "";
            string passWordNew = "";

            try
            {
                ZYXmlAjaxGet zyac = new ZYXmlAjaxGet(request);
                ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();

                id = zyac.GetTextValue("userCode");
                passWordNew = zyac.GetTextValue("password");
                string passWordOld = zyac.GetTextValue("passwordOld");

                // The userCode value is used as a user system id for the lookup.
                Model.User user = new UserBL(hisDataObj).GetUserFromUserSysId(id);

                Model.User newUser = new Model.User();
                //验证旧密码
                newUser.Password = passWordOld.GetMD5String();
                // The old password is compared as a GetMD5String hash against the stored password,
                // so stored passwords are expected in that form; a mismatch answers "2" without
                // saving.
                if (newUser.Password != user.Password)
                {
                    ajaxSend.AddTextParam("result", "2");
                    ajaxSend.Send(response);
                    return;
                }

                // The new password is stored hashed the same way.
                user.Password = passWordNew.GetMD5String();

                if (new UserBL(hisDataObj).ModiUser(user))
                    ajaxSend.AddTextParam("result", "1");
                else
                    ajaxSend.AddTextParam("result", "0");
                ajaxSend.Send(response);
            }
            catch (Exception ex)
            {
                // Any exception, including a user that cannot be loaded, is logged and answered
                // with "0".
                ErrorLog.AddErrorLog("", ex, this.GetType().FullName);
                ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
                ajaxSend.AddTextParam("result", "0");
                ajaxSend.Send(response);
            }
        }

        /// <summary>
        /// 根据systemUserId获取用户名
        /// </summary>
        /// <param name="systemUserId"></param>
        /// <returns></returns>
        public string ExecGetUserNameBysystemUserId(string systemUserId)
        {
            try
            {
                Model.User user = new SystemUserBL(hisDataObj).GetSystemUserById(systemUserId);
                return user.UserName;
            }
            catch
            {
                // Any exception, such as one from a null user, yields null instead of propagating.
                return null;
            }
        }

        /// <summary>
        /// 根据systemUserId获取用户ID
        /// </summary>
        /// <param name="systemUserId"></param>
        /// <returns></returns>
        public string ExecGetUserCodeBysystemUserId(string systemUserId)
        {
            try
            {
                Model.User user = new SystemUserBL(hisDataObj).GetSystemUserById(systemUserId);
                return user.UserCode;
            }
            catch
            {
                return null;
            }
        }
    }
}
