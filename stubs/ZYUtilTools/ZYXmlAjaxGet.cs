// 替身（stand-in）：代替外部工具库 ZYUtilTools，只含本项目调用的成员。
using System.IO;
using System.Web;
using System.Xml;

namespace ZYUtilTools
{
    /// <summary>
    /// 读取页面 ajax 在请求体中提交的 XML（root 下每个子元素一个值）。
    /// </summary>
    public class ZYXmlAjaxGet
    {
        private readonly XmlElement root;

        /// <summary>
        /// 从请求体读取 XML；请求体为空或不是 XML 时不报错。
        /// </summary>
        public ZYXmlAjaxGet(HttpRequest request)
        {
            try
            {
                Stream input = request.InputStream;
                input.Position = 0;
                XmlDocument doc = new XmlDocument();
                doc.Load(input);
                root = doc.DocumentElement;
            }
            catch (XmlException)
            {
                root = null;
            }
        }

        /// <summary>
        /// 取 root 下该名称子元素的文本；没有时返回空串。
        /// </summary>
        public string GetTextValue(string name)
        {
            XmlElement node = root == null ? null : root[name];
            return node == null ? "" : node.InnerText;
        }
    }
}
