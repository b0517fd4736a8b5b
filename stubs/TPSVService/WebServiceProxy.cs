// 替身（stand-in）：代替外部 Web 服务客户端 TPSVService，只含本项目调用的成员。
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace TPSVService
{
    /// <summary>
    /// 以 SOAP 1.1 异步调用 Web 服务的代理。
    /// </summary>
    public class WebServiceProxy
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly string url;
        private readonly string serviceName;

        /// <summary>
        /// 以服务地址与服务名构造代理。
        /// </summary>
        public WebServiceProxy(string url, string serviceName)
        {
            this.url = url;
            this.serviceName = serviceName;
        }

        /// <summary>
        /// 在线程池上调用 method（参数依次为 arg0..argN）；结果文本交给 onSuccess，任何失败交给 onError，两者都收到 args。
        /// </summary>
        public void ExecuteQueryAsync(string method, object[] args, Action<object, object[]> onSuccess, Action<Exception, object[]> onError)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                string result;
                try
                {
                    result = Call(method, args);
                }
                catch (Exception ex)
                {
                    onError?.Invoke(ex, args);
                    return;
                }
                onSuccess?.Invoke(result, args);
            });
        }

        private string Call(string method, object[] args)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers["SOAPAction"] = "\"" + method + "\"";
            byte[] body = Encoding.UTF8.GetBytes(BuildEnvelope(method, args));
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            try
            {
                using (WebResponse response = request.GetResponse())
                {
                    XmlNode result = GetBody(response).SelectSingleNode("*[1]/*[1]");
                    return result == null ? "" : result.InnerText;
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                XmlNode fault = null;
                try
                {
                    fault = GetBody(ex.Response).SelectSingleNode("*[local-name()='Fault']/faultstring");
                }
                catch (XmlException)
                {
                    // 响应体不是 SOAP 时保留原来的 HTTP 错误。
                }
                if (fault == null)
                {
                    throw;
                }
                throw new Exception(fault.InnerText);
            }
        }

        private string BuildEnvelope(string method, object[] args)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("soap", "Envelope", SoapNs);
                w.WriteStartElement("soap", "Body", SoapNs);
                w.WriteStartElement(method);
                for (int i = 0; args != null && i < args.Length; i++)
                {
                    w.WriteElementString("arg" + i, args[i] == null ? "" : args[i].ToString());
                }
                w.WriteEndDocument();
            }
            return sb.ToString();
        }

        private XmlElement GetBody(WebResponse response)
        {
            XmlDocument doc = new XmlDocument();
            using (Stream stream = response.GetResponseStream())
            {
                doc.Load(stream);
            }
            XmlElement body = doc.DocumentElement["Body", SoapNs];
            if (body == null)
            {
                throw new XmlException("服务 " + serviceName + " 的响应中没有 soap:Body");
            }
            return body;
        }
    }
}
