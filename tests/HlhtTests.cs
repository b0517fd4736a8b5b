/*
 * For each test instance, starts a local HTTP listener on a free loopback port and points the
 * ARSHuLianHuTongServersConfig entry at it. The tests call WebServiceForHLHT's synchronous and
 * async queries, then poll HLHT_SERVICE_LOG_ARS until each call's log row appears. xUnit builds a
 * new instance per test and calls Dispose afterwards, so every test has its own server. Polling is
 * needed because the async calls log later.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common.WebServiceCall;
using Xunit;
using ZYARSDAL;
using ZYUtilTools;

namespace Common.Tests
{
    public class HlhtTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the port is already chosen when
        /// Start uses url.
        /// </summary>
        private readonly string url = "http://127.0.0.1:" + FreePort() + "/hip/";
        private readonly HttpListener server;

        public HlhtTests()
        {
            server = HipMessageServer.Program.Start(url);
        }

        public void Dispose()
        {
            server.Close();
        }

        [Fact]
        public void PatientQueriesAreLogged()
        {
            Client(url).PatientRegistryFindCandidatesQuery("1", "P61", "R", "S");
            Client(url).PatientRegistryFindCandidatesQueryAsync("1", "P62", "R", "S");
            foreach (string id in new[] { "P61", "P62" })
            {
                Success("PatientRegistryFindCandidatesQuery", "<TypeValue>1</TypeValue><outPatId>" + id + "</outPatId>", id);
            }
        }

        [Fact]
        public void ProviderQueriesAreLogged()
        {
            Client(url).ProviderDetailsQuery("1", "1980-01-02", "D61", "N", "R", "S");
            Client(url).ProviderDetailsQueryAsync("1", "1980-01-02", "D62", "N", "R", "S");
            foreach (string id in new[] { "D61", "D62" })
            {
                Success("ProviderDetailsQuery", "<Sex>1</Sex><birthDate>1980-01-02</birthDate><UserId>" + id + "</UserId><UserName>N</UserName>", id);
            }
        }

        [Fact]
        public void OrganizationQueriesAreLogged()
        {
            Client(url).OrganizationDetailQuery("O61", "N", "R", "S");
            Client(url).OrganizationDetailQueryAsync("O62", "N", "R", "S");
            foreach (string id in new[] { "O61", "O62" })
            {
                Success("OrganizationDetailQuery", "<queryDeptId>" + id + "</queryDeptId><queryDeptName>N</queryDeptName>", id);
            }
            // The ampersand must reach the log XML-escaped as "&amp;".
            Client(url).OrganizationDetailQuery("O63", "A&B", "R", "S");
            Success("OrganizationDetailQuery", "<queryDeptId>O63</queryDeptId><queryDeptName>A&amp;B</queryDeptName>", "O63");
        }

        [Fact]
        public void RefusedAndUnreachableCallsAreLoggedAsFailures()
        {
            // U+0001 is not allowed in XML 1.0 text. The second client targets a fresh free port
            // where nothing listens.
            Client(url).OrganizationDetailQuery("E61\u0001", "N", "R", "S");
            Client("http://127.0.0.1:" + FreePort() + "/hip/").OrganizationDetailQuery("E62", "N", "R", "S");
            foreach (string id in new[] { "E61\u0001", "E62" })
            {
                DataRow row = Log(id);
                // IS_SUCCESS comes back as a 64-bit integer, so it is compared with 0L.
                Assert.Equal(0L, row["IS_SUCCESS"]);
                Assert.Equal("", row["SEND_PARAM"]);
                Assert.NotEqual("", row["MEMO"]);
            }
        }

        [Fact]
        public void NationalStandardDataSkipsInvalidRows()
        {
            Db.Insert("[COMM].[COMM].[CONVERT_HLHT_DICT]", "DICT_TYPE", "T6", "STANDARD_ID", "V", "FLAG_INVALID", 0);
            Db.Insert("[COMM].[COMM].[CONVERT_HLHT_DICT]", "DICT_TYPE", "T6", "STANDARD_ID", "X", "FLAG_INVALID", 1);
            DataTable table = ClassBuilder.GetInstance().GetClass<INationalStandardForHLHtDAL>().GetNationalStandardData().Tables[0];
            // The query is narrowed to T6, and only the valid row V may remain.
            Assert.Equal("V", Assert.Single(table.Select("DICT_TYPE='T6'"))["STANDARD_ID"]);
        }

        private static int FreePort()
        {
            // Binding port 0 lets the OS choose an unused port, which is read and then released.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static WebServiceForHLHT Client(string address)
        {
            // Delete-then-insert leaves exactly one config row with this name, pointing at the
            // given address.
            Db.Exec("DELETE FROM [ARS].[dbo].[ARS_CONFIG] WHERE CONFIG_NAME='ARSHuLianHuTongServersConfig'");
            Db.Insert("[ARS].[dbo].[ARS_CONFIG]", "CONFIG_NAME", "ARSHuLianHuTongServersConfig", "CONFIG_VALUE", "<root><ARSWcfUrl>" + address + "</ARSWcfUrl></root>");
            return new WebServiceForHLHT(new HISDataObj(DateTime.Now) { UserSysId = "U6" });
        }

        private static void Success(string method, string fields, string id)
        {
            DataRow row = Log(id);
            Assert.Equal(1L, row["IS_SUCCESS"]);
            // REQUEST_PARAM is "method," followed by a data element: an empty uId, userSysId U6,
            // the call's fields, then ReceiverId and SenderId.
            Assert.Equal(method + ",<data><uId></uId><userSysId>U6</userSysId>" + fields + "<ReceiverId>R</ReceiverId><SenderId>S</SenderId></data>", row["REQUEST_PARAM"]);
            Assert.Contains("<messageName>" + method + "</messageName>", (string)row["SEND_PARAM"]);
            Assert.Contains(">" + id + "</", (string)row["SEND_PARAM"]);
            Assert.Equal("", row["MEMO"]);
        }

        private static DataRow Log(string id)
        {
            // Polls up to 100 times at 100 ms, about 10 seconds. The pattern %>id</% needs the id
            // to be the whole text of an element. Assert.Single fails if the id was logged twice.
            for (int i = 0; i < 100; i++)
            {
                DataTable table = Db.Query("SELECT * FROM [ARS].[dbo].[HLHT_SERVICE_LOG_ARS] WHERE REQUEST_PARAM LIKE @id", new SqlParameter("@id", "%>" + id + "</%"));
                if (table.Rows.Count > 0)
                {
                    return Assert.Single(table.Select());
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException(id);
        }
    }
}
