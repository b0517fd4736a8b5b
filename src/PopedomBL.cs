/*
 * Business object for permission data by role and system id. Most methods pass straight to the
 * permission data-access class. GetdhtmlxXML nests permission items into a toolbar XML document,
 * and GetHMTLForFastMenu joins the HTML of each fast-menu item.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Xml;
using System.Text;

using Model;

using ZYARSDAL;
using ZYARSDAL.COMM;
using ZYUtilTools;
using System.Collections.Generic;
using System.Data;


namespace Common
{
    public class PopedomBL : AbstractBLL
    {
        public PopedomBL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
        }

        public PopedomBL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        {
        }

        /// <summary>
        /// 获得权限列表
        /// </summary>
        /// <param name="roleid">角色id</param>
        /// <param name="systemid">系统id</param>
        /// <returns></returns>
        public IList<Popedom> GetPopedomBySystemUserIdSystemId(int roleid, String systemid)
        {
            // Resolves the data-access class with the transfer held by AbstractBLL. Every query
            // method here follows the same pattern.
            IPopedomDAL popedomDAL = GetDALInstance<IPopedomDAL>(transfer);
            return popedomDAL.SelectPopedom(roleid, systemid);
        }

        /// <summary>
        /// 获得权限列表
        /// </summary>
        /// <param name="roleid">角色id</param>
        /// <param name="systemid">系统id</param>
        /// <returns></returns>
        public IList<Popedom> GetFastPopedomBySystemUserIdSystemId(int roleid, String systemid)
        {
            IPopedomDAL popedomDAL = GetDALInstance<IPopedomDAL>(transfer);
            return popedomDAL.SelectFastPopedom(roleid, systemid);
        }

        /// <summary>
        /// 获得权限菜单
        /// </summary>
        /// <param name="roleid">角色id</param>
        /// <param name="systemid">系统id</param>
        /// <returns></returns>
        public XmlDocument GetdhtmlxXML(int roleid, String systemid)
        {
            IList<Popedom> popedoms = GetPopedomBySystemUserIdSystemId(roleid, systemid);

            XmlDocument doc = XMLHelper.GetXMLObject();

            XmlElement toolbar = doc.CreateElement("toolbar");
            // A null list still yields a document with an empty toolbar element.
            if (popedoms != null)
            {             
                foreach (Popedom popedom in popedoms)
                {
                    // ParentId 0 marks a top-level item, which goes directly under toolbar.
                    if (popedom.ParentId == 0)
                    {
                        toolbar.AppendChild(popedom.ToXMLNode(doc));
                    }
                    else
                    {
                        // The parent is searched only among items already appended, so a child can
                        // attach only if its parent came earlier in the list from the data layer.
                        XmlElement parentItem = XMLHelper.GetElementByAttribute(toolbar, "item", "popedomid", popedom.ParentId.ToString(), false);
                        parentItem.AppendChild(popedom.ToXMLNode(doc));
                    }
                }
            }
            // The toolbar becomes the document's root only after all items have been nested into
            // it.
            doc.AppendChild(toolbar);

            return doc;
        }

        /// <summary>
        /// 获得html快捷菜单代码
        /// </summary>
        /// <param name="roleid">角色id</param>
        /// <param name="systemid">系统id</param>
        /// <returns></returns>
        public string GetHMTLForFastMenu(int roleid, String systemid)
        {
            IList<Popedom> popedoms = GetFastPopedomBySystemUserIdSystemId(roleid, systemid);
            StringBuilder sb = new StringBuilder();
            // Items are joined in list order with no separator.
            foreach (Popedom popedom in popedoms)
            {
                sb.Append(popedom.ToToolBarHTML());
            }
            return sb.ToString();
        }

        /// <summary>
        /// 获得权限列表
        /// </summary>
        /// <param name="roleid">角色id</param>
        /// <param name="systemid">系统id</param>
        /// <returns></returns>
        public DataSet SelectPopedomDS(int roleid, String systemid)
        {
            IPopedomDAL popedomDAL = GetDALInstance<IPopedomDAL>(transfer);
            return popedomDAL.SelectPopedomDS(roleid, systemid);
        }

        /// <summary>
        /// 给定功能权限数组，返回用户拥有的功能权限交集数组
        /// </summary>
        /// <param name="userSysId"></param>
        /// <param name="popedomIdArray"></param>
        /// <returns></returns>
        public decimal[] GettAuthorityByIds(String userSysId, decimal[] popedomIdArray)
        {
            // The intersection is worked out in the data layer; this method passes both inputs
            // through unchanged.
            IPopedomDAL popedomDAL = GetDALInstance<IPopedomDAL>(transfer);
            return popedomDAL.SelectAuthorityByIds(userSysId, popedomIdArray);
        }
    }
}
