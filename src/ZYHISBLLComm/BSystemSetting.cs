/*
 * Builds permission-driven UI for the signed-in system user. Each query resolves the user's role
 * from their system user id and asks PopedomBL for markup covering that role and the SystemID app
 * setting. QueryToolBarXML reads the id from an AJAX request and sends XML back.
 * QueryHTMLForFastMenu takes the id directly and returns HTML to its caller.
 */
using System.Web;
using ZYUtilTools;
using System.Configuration;
using Model;
using System.Xml;
using Common;

namespace ZYHISBLLComm
{
    public class BSystemSetting : Common.AbstractBound
    {
        public BSystemSetting(Common.AbstractSubPage page)
            : base(page)
        {
        }

        public void QueryToolBarXML(HttpRequest request, HttpResponse response)
        {
            string systemuserid = "";
            string systemid = ConfigurationManager.AppSettings["SystemID"];

            ZYXmlAjaxGet zyac = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();

            // If GetSystemUserById returns null, reading RoleId throws, and nothing in this method
            // catches the exception.
            systemuserid = zyac.GetTextValue("systemuserid");
            Common.SystemUserBL bSystemUser = new Common.SystemUserBL(hisDataObj);
            Model.SystemUser systemUser = bSystemUser.GetSystemUserById(systemuserid);

            Common.PopedomBL popedomBL = new Common.PopedomBL(hisDataObj);
            XmlDocument dhtmlxXML = popedomBL.GetdhtmlxXML(systemUser.RoleId, systemid);

            // The whole document is sent as text in the xml parameter.
            ajaxSend.AddTextParam("xml", dhtmlxXML.OuterXml);
            ajaxSend.Send(response);
        }

        public void QueryMenuBarXML(HttpRequest request, HttpResponse response)
        {
        }

        /// <summary>
        /// 返回链接快捷菜单html
        /// </summary>
        /// <param name="userSysId"></param>
        public string QueryHTMLForFastMenu(string userSysId)
        {
            string systemid = ConfigurationManager.AppSettings["SystemID"];

            SystemUserBL bSystemUser = new SystemUserBL(hisDataObj);
            SystemUser systemUser = bSystemUser.GetSystemUserById(userSysId);

            PopedomBL popedomBL = new PopedomBL(hisDataObj);
            // The HTML is returned rather than written to a response, so the caller decides where
            // it goes.
            string fastMenuHTML = popedomBL.GetHMTLForFastMenu(systemUser.RoleId, systemid);

            return fastMenuHTML;
        }

        /// <summary>
        /// 右键相关菜单
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        public void QueryRightMenuBarXML(HttpRequest request, HttpResponse response)
        {

        }
    }
}
