// 替身（stand-in）：代替互操作平台的 Web 服务（SOAP 方法 HIPMessageServer），只含本项目调用的部分。
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace HipMessageServer
{
    /// <summary>
    /// 只在 127.0.0.1 上监听的 SOAP 1.1 服务：把收到的消息名与各字段写进回复。
    /// </summary>
    public static class Program
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// 以第一个参数为前缀启动服务，然后一直等待（由调用方结束进程）。
        /// </summary>
        public static void Main(string[] args)
        {
            Start(args[0]);
            Console.WriteLine("listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 在前缀上启动监听并在后台线程处理请求；主机不是 127.0.0.1 时抛出 ArgumentException。
        /// </summary>
        public static HttpListener Start(string prefix)
        {
            if (!Uri.TryCreate(prefix, UriKind.Absolute, out Uri uri) || uri.Host != "127.0.0.1")
            {
                throw new ArgumentException("只允许监听 127.0.0.1：" + prefix, "prefix");
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        ThreadPool.QueueUserWorkItem(state => Handle(context));
                    }
                }
                catch (Exception)
                {
                    // 监听已停止。
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Handle(HttpListenerContext context)
        {
            string reply;
            try
            {
                reply = Envelope("HIPMessageServerResponse", null, "return", Answer(context.Request));
            }
            catch (Exception ex)
            {
                context.Response.StatusCode = 500;
                reply = Envelope("Fault", SoapNs, "faultcode", "soap:Client", "faultstring", ex.Message);
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // 客户端已断开。
            }
        }

        private static string Answer(HttpListenerRequest request)
        {
            XmlDocument envelope = new XmlDocument();
            envelope.Load(request.InputStream);
            XmlElement body = envelope.DocumentElement["Body", SoapNs];
            XmlNode call = body == null ? null : body.SelectSingleNode("*[local-name()='HIPMessageServer']");
            XmlNode name = call == null ? null : call.SelectSingleNode("*[local-name()='arg0']");
            XmlNode message = call == null ? null : call.SelectSingleNode("*[local-name()='arg1']");
            if (name == null || message == null)
            {
                throw new Exception("不是带 arg0、arg1 的 SOAP 1.1 HIPMessageServer 调用");
            }
            XmlDocument received = new XmlDocument();
            received.LoadXml(message.InnerText);

            XmlDocument doc = new XmlDocument();
            XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("response"));
            root.AppendChild(doc.CreateElement("messageName")).InnerText = name.InnerText;
            root.AppendChild(doc.CreateElement("resultCode")).InnerText = "AA";
            XmlNode fields = root.AppendChild(doc.CreateElement("received"));
            foreach (XmlNode child in received.DocumentElement.SelectNodes("*"))
            {
                fields.AppendChild(doc.CreateElement(child.LocalName)).InnerText = child.InnerText;
            }
            return doc.OuterXml;
        }

        private static string Envelope(string element, string ns, params string[] children)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("soap", "Envelope", SoapNs);
                w.WriteStartElement("soap", "Body", SoapNs);
                w.WriteStartElement(ns == null ? null : "soap", element, ns);
                for (int i = 0; i < children.Length; i += 2)
                {
                    w.WriteElementString(children[i], children[i + 1]);
                }
                w.WriteEndDocument();
            }
            return sb.ToString();
        }
    }
}
