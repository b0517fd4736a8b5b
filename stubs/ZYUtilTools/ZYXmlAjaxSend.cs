// 替身（stand-in）：代替外部工具库 ZYUtilTools，只含本项目调用的成员。
using System.Collections.Generic;
using System.Web;
using System.Xml;

namespace ZYUtilTools
{
    /// <summary>
    /// 向页面 ajax 回送 XML（root 下每个参数一个子元素）。
    /// </summary>
    public class ZYXmlAjaxSend
    {
        private readonly List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// 加一个文本参数。
        /// </summary>
        public void AddTextParam(string name, string value)
        {
            parameters.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>
        /// 清空响应后以 text/xml 写出全部参数。
        /// </summary>
        public void Send(HttpResponse response)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("root");
            doc.AppendChild(root);
            foreach (KeyValuePair<string, string> p in parameters)
            {
                root.AppendChild(doc.CreateElement(p.Key)).InnerText = p.Value ?? "";
            }
            response.Clear();
            response.ContentType = "text/xml";
            response.Write(doc.OuterXml);
        }
    }
}
