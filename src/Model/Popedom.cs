/*
 * Permission (menu item) entity that can render itself in two ways: as a dhtmlx toolbar button
 * element in a given XmlDocument, or as an HTML anchor for a quick menu. Both outputs carry
 * PopedomId in a popedomid attribute.
 */
using System.Net;
using System.Xml;

namespace Model
{
    /// <summary>
    /// 功能权限（菜单项）实体
    /// </summary>
    public class Popedom
    {
        /// <summary>
        /// 权限项ID
        /// </summary>
        public decimal PopedomId { get; set; }

        /// <summary>
        /// 上级权限项ID，0为顶级
        /// </summary>
        public decimal ParentId { get; set; }

        /// <summary>
        /// 权限名称
        /// </summary>
        public string PopedomName { get; set; }

        /// <summary>
        /// 权限链接
        /// </summary>
        public string PopedomUrl { get; set; }

        /// <summary>
        /// 生成dhtmlx工具栏的按钮节点
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public XmlElement ToXMLNode(XmlDocument doc)
        {
            // CreateElement only creates the node, so the caller must append the returned element
            // to the document tree.
            XmlElement item = doc.CreateElement("item");
            item.SetAttribute("id", PopedomId.ToString());
            item.SetAttribute("type", "button");
            item.SetAttribute("text", PopedomName);
            item.SetAttribute("popedomid", PopedomId.ToString());
            return item;
        }

        /// <summary>
        /// 生成快捷菜单的一个链接
        /// </summary>
        /// <returns></returns>
        public string ToToolBarHTML()
        {
            // HtmlEncode turns quotes and angle brackets into entities, so a value like a"b stays
            // inside the href attribute or the link text. PopedomId is numeric and is written as
            // is.
            return "<a href=\"" + WebUtility.HtmlEncode(PopedomUrl) + "\" popedomid=\"" + PopedomId + "\">"
                + WebUtility.HtmlEncode(PopedomName) + "</a>";
        }
    }
}
