/*
 * Serves the user's menu tree to AJAX requests. The constructor dispatches on the request's para
 * value. For SearchMenu, the user's role is looked up and its permission rows are fetched for the
 * configured SystemID. GetMenuTreeJson then turns those rows into a nested JavaScript array
 * literal, which is sent back as MenuTreeJson. GetMenuTreeJson writes the root items and
 * GetMenuTreeJson1 recurses depth-first through the children, both appending to one shared
 * StringBuilder.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.Web;
using ZYUtilTools;
using System.Configuration;
using System.Data;
using ZYARSDAL;

namespace Common
{
    public class BMain : AbstractBound
    {
        HttpRequest request;
        HttpResponse response;

        public BMain(AbstractSubPage page)
            : base(page)
        {
            request = page.Request;
            response = page.Response;
            try
            {
                string para = page.Request.Params["para"];
                string systemid = System.Configuration.ConfigurationManager.AppSettings["SystemID"];
                // Only "SearchMenu" is handled; any other or missing para does nothing beyond
                // storing the request and response.
                switch (para)
                {
                    case "SearchMenu": SearchMenu(systemid); break;
                }
            }
            catch (Exception e)
            {
                // The error is logged with the original exception, then replaced by a generic
                // exception that does not carry it as an inner exception.
                ErrorLog.AddErrorLog("1", e, this.GetType().Name);
                throw new Exception("出现错误");
            }
        }

        /// <summary>
        /// 用户功能菜单树
        /// </summary>
        /// <param name="systemId"></param>
        public void SearchMenu(string systemId)
        {
            ZYXmlAjaxGet zyac = new ZYXmlAjaxGet(request);
            ZYXmlAjaxSend ajaxSend = new ZYXmlAjaxSend();
            string sysUserId = zyac.GetTextValue("systemuserid");
            SystemUserBL systemUserBL = new SystemUserBL(hisDataObj);
            Model.SystemUser systemUser = systemUserBL.GetSystemUserById(sysUserId);
            PopedomBL popedomBL = new PopedomBL(hisDataObj);
            // If GetSystemUserById returns null, reading RoleId throws, and the constructor logs
            // that exception and rethrows a generic one.
            DataSet ds = popedomBL.SelectPopedomDS(systemUser.RoleId, systemId);
            string MenuTreeJson = GetMenuTreeJson(ds);

            ajaxSend.AddTextParam("MenuTreeJson", MenuTreeJson);
            ajaxSend.Send(response);
        }

            /// <summary>
            /// 获取菜单JSON
            /// </summary>
            /// <param name="ds"></param>
            /// <returns></returns>
        public string GetMenuTreeJson(DataSet ds)
        {
            StringBuilder OAMenuTree = new StringBuilder("[");
            try
            {
                // Root items are rows with PARENT_ID 0. Each becomes {text:'..',id:'..'}, with url
                // added only when it is non-empty, followed by its children and a trailing comma.
                // Keys are unquoted and values single-quoted, so the output is a JavaScript
                // literal rather than strict JSON.
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow[] drs = ds.Tables[0].Select("PARENT_ID = 0");
                    foreach (DataRow dr in drs)
                    {
                        OAMenuTree.Append("{text:'" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["POPEDOM_NAME"])));
                        OAMenuTree.Append("',id:'" + dr["POPEDOM_ITEM_ID"] + "'");
                        if (dr["POPEDOM_URL"].ToString() != "")
                            OAMenuTree.Append(",url:'" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["POPEDOM_URL"])) + "'");
                        DataRow[] childRows = ds.Tables[0].Select("PARENT_ID = " + dr["POPEDOM_ITEM_ID"]);
                        OAMenuTree = GetMenuTreeJson1(ds, childRows, OAMenuTree);
                        OAMenuTree.Append("},");
                    }
                }
            }
            catch (Exception exp)
            {
                // On any error the partial text is discarded, so the method returns an empty
                // string.
                OAMenuTree.Clear();
                ErrorLog.AddErrorLog("", exp, this.GetType().FullName);
            }
            // A length of 1 means only "[" was written, which happens when there are no rows; that
            // is cleared, so an empty menu returns "" rather than "[]". Otherwise the last comma
            // is dropped: two leaf roots A (id 1) and B (id 2) give
            // [{text:'A',id:'1'},{text:'B',id:'2'}].
            if (OAMenuTree.Length > 1)
            {
                OAMenuTree = OAMenuTree.Remove(OAMenuTree.Length - 1, 1);
                OAMenuTree.Append("]");
            }
            else
                OAMenuTree.Clear();
            return OAMenuTree.ToString();
        }

        /// <summary>
        /// 遍历子级
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="drs"></param>
        /// <param name="OAMenuTree"></param>
        /// <returns></returns>
        public StringBuilder GetMenuTreeJson1(DataSet ds, DataRow[] drs, StringBuilder OAMenuTree)
        {
            try
            {
                // An empty drs adds nothing, so leaf items get no children key.
                if (drs.Length != 0)
                {
                    OAMenuTree.Append(",children:[");
                    foreach (DataRow dr in drs)
                    {
                        OAMenuTree.Append("{text:'" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["POPEDOM_NAME"])));
                        OAMenuTree.Append("',id:'" + dr["POPEDOM_ITEM_ID"] + "'");
                        // Child URLs, unlike root URLs, get SysId=<SystemID>& appended after the
                        // encoded URL; 'a.aspx?' with SystemID 5 becomes 'a.aspx?SysId=5&'.
                        if (dr["POPEDOM_URL"].ToString() != "")
                            OAMenuTree.Append(",url:'" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["POPEDOM_URL"]))+ "SysId="+System.Configuration.ConfigurationManager.AppSettings["SystemID"]+"&'");
                        // Recursion goes depth-first into the same builder; this lookup quotes the
                        // id, while the root-level lookup does not.
                        DataRow[] childRows = ds.Tables[0].Select("PARENT_ID = '" + dr["POPEDOM_ITEM_ID"] + "'");
                        OAMenuTree = GetMenuTreeJson1(ds, childRows, OAMenuTree);
                        OAMenuTree.Append("},");
                    }
                    // Removes the trailing comma after the last child before the array is closed.
                    OAMenuTree.Length = OAMenuTree.Length - 1;
                    OAMenuTree.Append("]");
                }
            }
            catch (Exception exp)
            {
                // Errors are logged and the builder is returned as it stands, so the caller keeps
                // appending to text that may be partial.
                ErrorLog.AddErrorLog("", exp, this.GetType().FullName);
            }
            return OAMenuTree;
        }
    }
}
