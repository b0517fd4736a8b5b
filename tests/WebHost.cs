using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;

namespace Common.Tests
{
    /// <summary>
    /// ASP.NET 宿主：在 ApplicationHost 建的应用域里处理页面请求，返回状态、响应头、空行和正文
    /// </summary>
    public class WebHost : MarshalByRefObject
    {
        private static WebHost host;

        public static string Get(Type page, string query, string body, string ip)
        {
            if (host == null)
            {
                string bin = AppDomain.CurrentDomain.BaseDirectory, dir = Path.Combine(bin, "site");
                Db.Query("SELECT 1"); // 先让 Db 删掉上次的库，应用域随后打开同一个文件
                Directory.CreateDirectory(Path.Combine(dir, "bin"));
                foreach (string dll in Directory.GetFiles(bin, "*.dll"))
                {
                    File.Copy(dll, Path.Combine(dir, "bin", Path.GetFileName(dll)), true);
                }
                StringBuilder config = new StringBuilder("<configuration><appSettings>");
                foreach (string key in ConfigurationManager.AppSettings)
                {
                    string value = ConfigurationManager.AppSettings[key];
                    value = key == "ConnectionString" ? "Data Source=" + Path.Combine(bin, "tests.db")
                        : key == "StandInSchema" ? Path.Combine(bin, value) : value;
                    config.Append("<add key='" + key + "' value='" + value + "'/>");
                }
                File.WriteAllText(Path.Combine(dir, "Web.config"), config + "</appSettings></configuration>");
                host = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", dir);
            }
            return host.Run(page.AssemblyQualifiedName, query, body, ip);
        }

        /// <summary>
        /// 在应用域内：先设 HttpContext.Current（页面构造时要用），再构造并执行页面
        /// </summary>
        public string Run(string page, string query, string body, string ip)
        {
            StringWriter output = new StringWriter();
            Worker worker = new Worker(query, body, ip, output);
            HttpContext.Current = new HttpContext(worker);
            try
            {
                ((IHttpHandler)Activator.CreateInstance(Type.GetType(page))).ProcessRequest(HttpContext.Current);
                HttpContext.Current.Response.Flush();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString()); // HttpUnhandledException 不能跨应用域
            }
            return worker.Head + "\n" + output;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        private class Worker : SimpleWorkerRequest
        {
            private readonly byte[] body;
            private readonly string ip;
            public readonly StringBuilder Head = new StringBuilder();

            public Worker(string query, string body, string ip, TextWriter output)
                : base("Main.aspx", query, output)
            {
                this.body = body == null ? null : Encoding.UTF8.GetBytes(body);
                this.ip = ip;
            }

            public override string GetHttpVerbName()
            {
                return body == null ? "GET" : "POST";
            }

            public override string GetKnownRequestHeader(int index)
            {
                return index == HeaderContentLength && body != null ? body.Length.ToString() : base.GetKnownRequestHeader(index);
            }

            public override byte[] GetPreloadedEntityBody()
            {
                return body;
            }

            public override bool IsEntireEntityBodyIsPreloaded()
            {
                return true;
            }

            public override string GetRemoteAddress()
            {
                return ip;
            }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                Head.Append(statusCode).Append('\n');
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
            }

            public override void SendUnknownResponseHeader(string name, string value)
            {
                Head.Append(name).Append(": ").Append(value).Append('\n');
            }
        }
    }
}
