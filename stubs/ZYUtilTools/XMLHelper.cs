// 替身（stand-in）：代替外部工具库 ZYUtilTools，只含本项目调用的成员。
using System.Xml;

namespace ZYUtilTools
{
    /// <summary>
    /// XML 辅助方法。
    /// </summary>
    public static class XMLHelper
    {
        /// <summary>
        /// 新建一个 XmlDocument。
        /// </summary>
        public static XmlDocument GetXMLObject()
        {
            return new XmlDocument();
        }

        /// <summary>
        /// 在 parent 下找第一个标签与属性值都相符的元素（onlyChildNodes 为真时只看直接子元素）；没有时返回 null。
        /// </summary>
        public static XmlElement GetElementByAttribute(XmlElement parent, string tagName, string attrName, string attrValue, bool onlyChildNodes)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                {
                    continue;
                }
                if (element.Name == tagName && element.HasAttribute(attrName) && element.GetAttribute(attrName) == attrValue)
                {
                    return element;
                }
                if (!onlyChildNodes)
                {
                    XmlElement found = GetElementByAttribute(element, tagName, attrName, attrValue, false);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }
}
