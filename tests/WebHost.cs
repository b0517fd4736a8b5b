/*
 * Runs an ASP.NET handler type inside a separate ASP.NET application domain and returns its output
 * as text. The text holds the status code line, one "Name: value" line per header, an empty line,
 * then the body. Get builds the hosted site and domain on its first call and reuses the
 * cross-domain proxy after that. Run executes in that domain with a Worker that feeds in the
 * query, the optional POST body and the client address, and collects the response.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;

namespace Common.Tests
{
    /// <summary>
    /// ApplicationHost 应用域里执行页面，返回状态、响应头、空行、正文
    /// </summary>
    public class WebHost : MarshalByRefObject
    {
        static WebHost host;

        public static string Get(Type page, string query, string body, string ip)
        {
            if (host == null)
            {
                // ApplicationHost loads assemblies from the site's bin folder, so every test dll
                // is copied there. The copied config gets absolute paths for tests.db and
                // schema.sql, so the hosted domain uses the same files as the tests.
                string bin = AppDomain.CurrentDomain.BaseDirectory, dir = Path.Combine(bin, "site");
                Db.Query("SELECT 1"); // 先让 Db 删旧库
                Directory.CreateDirectory(Path.Combine(dir, "bin"));
                foreach (string dll in Directory.GetFiles(bin, "*.dll"))
                {
                    File.Copy(dll, Path.Combine(dir, "bin", Path.GetFileName(dll)), true);
                }
                string config = File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                File.WriteAllText(Path.Combine(dir, "Web.config"), config.Replace("=tests.db", "=" + Path.Combine(bin, "tests.db"))
                    .Replace("\"schema.sql", "\"" + Path.Combine(bin, "schema.sql")));
                // Created only once; later calls go straight to Run through this proxy.
                host = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", dir);
            }
            // Only the type name crosses the domain boundary, and Run resolves it on the other
            // side.
            return host.Run(page.AssemblyQualifiedName, query, body, ip);
        }

        /// <summary>
        /// 先设 HttpContext.Current（页面构造时要用）
        /// </summary>
        public string Run(string page, string query, string body, string ip)
        {
            // The worker writes the response body into this writer.
            StringWriter output = new StringWriter();
            Worker worker = new Worker(query, body, ip, output);
            HttpContext.Current = new HttpContext(worker);
            try
            {
                ((IHttpHandler)Activator.CreateInstance(Type.GetType(page))).ProcessRequest(HttpContext.Current);
                // Flushing sends the status, the headers and the buffered body to the worker
                // before the text is read.
                HttpContext.Current.Response.Flush();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString()); // HttpUnhandledException 不能跨应用域
            }
            // Each header line already ends in a newline, so the extra one leaves an empty line
            // before the body.
            return worker.Head + "\n" + output;
        }

        /// <summary>
        /// A null lease keeps the proxy alive for as long as the domain lives, so the cached host
        /// does not expire between tests.
        /// </summary>
        public override object InitializeLifetimeService() => null;

        private class Worker : SimpleWorkerRequest
        {
            readonly byte[] body;
            readonly string ip;
            public readonly StringBuilder Head = new StringBuilder();

            /// <summary>
            /// Every request uses the virtual path Main.aspx, whichever handler runs.
            /// </summary>
            public Worker(string query, string body, string ip, TextWriter output)
                : base("Main.aspx", query, output)
            {
                // A null body means GET. Any other string, even an empty one, makes a POST
                // carrying its UTF-8 bytes.
                this.body = body == null ? null : Encoding.UTF8.GetBytes(body);
                this.ip = ip;
            }

            public override string GetHttpVerbName() => body == null ? "GET" : "POST";

            /// <summary>
            /// Content-Length is reported in bytes, not characters; for example, "é" counts as 2.
            /// </summary>
            public override string GetKnownRequestHeader(int index) =>
                index == HeaderContentLength && body != null ? body.Length.ToString() : base.GetKnownRequestHeader(index);

            public override byte[] GetPreloadedEntityBody() => body;

            public override string GetRemoteAddress() => ip;

            /// <summary>
            /// Only the status code is recorded; the description is dropped.
            /// </summary>
            public override void SendStatus(int statusCode, string statusDescription) => Head.Append(statusCode).Append('\n');

            /// <summary>
            /// Known headers take the same path, so every header ends up in the "Name: value"
            /// format.
            /// </summary>
            public override void SendKnownResponseHeader(int index, string value) =>
                SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);

            public override void SendUnknownResponseHeader(string name, string value) =>
                Head.Append(name).Append(": ").Append(value).Append('\n');
        }
    }
}
