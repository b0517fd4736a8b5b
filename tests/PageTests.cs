using System;
using System.Collections;
using System.Data;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    /// 测试页：按 ?job= 调用基类的受保护成员与各 ajax 处理类
    /// </summary>
    public class Probe : AbstractOutScriptSubPage
    {
        protected override void OnInit(EventArgs e)
        {
            IsOutPutScript = Request.QueryString["script"] == "1";
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            switch (Request.QueryString["job"])
            {
                case "card":
                    Response.Write(new AbstractReadCardSpecialPage().GetReadCardConfig("Need"));
                    break;
                case "excel":
                    DataSet ds = new DataSet();
                    ds.Tables.Add().Columns.Add("a");
                    ds.Tables[0].Columns.Add("b");
                    ds.Tables[0].Rows.Add("x\r\ny", "1");
                    ds.Tables[0].Rows.Add("z", "2");
                    OutPutExcel.CreateExcel(ds, new ArrayList { "A=a", "B=b" });
                    break;
                case "login":
                    CookieOperations.LoginIn("zhang");
                    DataCache.SetCache("k7", "v7");
                    Response.Write(DataCache.GetCache("k7"));
                    break;
            }
        }
    }

    public class PageTests
    {
        private static string Get(string query, string body = null, string ip = "127.0.0.1")
        {
            return WebHost.Get(typeof(Probe), query, body, ip);
        }

        [Fact]
        public void ResponseCommWritesEncodedScriptWhenAsked()
        {
            Assert.EndsWith("\n<script type=\"text/javascript\">var ZYCOMMVALUE_USERSYSID=\"\";var ZYCOMMVALUE_DEPTID=\"\";"
                + "var ZYCOMMVALUE_HOSPITALID=\"\";var ZYCOMMVALUE_TSCHECK=\"a\\\"b\";</script>", Get("script=1&tsCheck=a\"b"));
            Assert.DoesNotContain("<script", Get("tsCheck=a"));
        }

        [Fact]
        public void BlackListedAddressIsRedirected()
        {
            Db.Insert("[ARS].[dbo].[BLACK_LIST_LIMIT]", "LIMIT_TYPE", "1", "LIMIT_ITEM", "10.7.0.1");
            Db.Insert("[ARS].[dbo].[BLACK_LIST_LIMIT]", "LIMIT_TYPE", "2", "LIMIT_ITEM", "10.7.0.2");
            Assert.StartsWith("302\nLocation: /ZYARS/ErrWeb.aspx?err=\n", Get("", null, "10.7.0.1"));
            Assert.StartsWith("200\n", Get("", null, "10.7.0.2"));
            Assert.StartsWith("200\n", Get(""));
        }

        [Fact]
        public void ReadCardConfigFromMZSK()
        {
            Db.Insert("[COMM].[COMM].[CONFIG_MZSK]", "CONFIG_NAME", "ReadCardConfig", "CONFIG_VALUE", "<root><Need>1_2</Need>"
                + "<CardType1>A</CardType1><ReadType1>r</ReadType1><Url1>u</Url1><ShowName1>s</ShowName1><CardType2>B</CardType2>"
                + "<Length>9</Length><RICardReaderURL>ri</RICardReaderURL><IsOnlyUseRICardReader>1</IsOnlyUseRICardReader></root>");
            Assert.EndsWith("\n1_2|{CardType1:'A',ReadType1:'r',Url1:'u',ShowName1:'s',CardType2:'B',ReadType2:'',Url2:'',ShowName2:'',"
                + "Length:'9',POne:'',PTwo:'',TotalLength:'',RIUrl:'ri',IsOpenControlInput:'',InputTimeLimit:'',DelSpecialChar:'',"
                + "IsOpenManyCards:'',IsOnlyUseRICardReader:'1'}", Get("job=card"));
        }

        [Fact]
        public void CreateExcelWritesTabSeparatedAttachment()
        {
            string r = Get("job=excel");
            Assert.Matches("\nContent-Disposition: attachment;filename=\\d{17}\\.xls\n", r);
            Assert.EndsWith("\n\nA\tB\nxy\t1\nz\t2\n", r);
        }

        [Fact]
        public void LoginCookieAndCache()
        {
            string r = Get("job=login");
            Assert.Contains("\nSet-Cookie: userid=userid=" + DoEncryption.EnCode("zhang") + "; path=/\n", r);
            Assert.EndsWith("\nv7", r);
        }
    }
}
