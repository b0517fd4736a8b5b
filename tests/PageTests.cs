/*
 * Probe runs as a page through WebHost.Get, and its job query value picks which base-page member
 * or handler runs. PageTests seeds hospital H7, department D7, role 70, user U7/S7 with the MD5 of
 * "old" as password and token tok7, plus three menu items. It then compares raw responses. As the
 * "302\nLocation:" and "200\n" prefixes show, a response starts with the status code and header
 * lines, and the body comes after a blank line.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Net;
using Xunit;
using ZYHISBLLComm;
using ZYUtilTools;

namespace Common.Tests
{
    /// <summary>
    /// 测试页：按 ?job= 调用基类的受保护成员与各 ajax 处理类
    /// </summary>
    public class Probe : AbstractOutScriptSubPage
    {
        protected override void OnInit(EventArgs e)
        {
            // This is set before base.OnInit runs, so it is in place for the base initialisation.
            IsOutPutScript = Request.QueryString["script"] == "1";
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            switch (Request.QueryString["job"])
            {
                case "init":
                    // Names are appended only when a user is loaded. For an unknown user the test
                    // expects "||-1".
                    Response.Write(HospitalId + "|" + DeptartmentId + "|" + GetHisDataObj().WorkStationId + (UserSysId == "" ? ""
                        : "|" + GetUserDeptMent().DeptName + "|" + GetUserRole().RoleName + "|" + GetHospital().HospitalName));
                    break;
                case "check":
                    CheckUserLoginInfo();
                    break;
                case "pwd":
                    new BUser(this).ExecChangePassword(Request, Response);
                    break;
                case "user":
                    BUser user = new BUser(this);
                    Response.Write(user.ExecGetUserNameBysystemUserId("S7") + "|" + user.ExecGetUserCodeBysystemUserId("S7"));
                    break;
                case "bar":
                    new BSystemSetting(this).QueryToolBarXML(Request, Response);
                    break;
                case "fast":
                    Response.Write(new BSystemSetting(this).QueryHTMLForFastMenu("S7"));
                    break;
                case "card":
                    Response.Write(new AbstractReadCardSpecialPage().GetReadCardConfig("Need"));
                    break;
                case "excel":
                    // The table is created inside a DataSet so that t.DataSet is not null when
                    // passed on.
                    DataTable t = new DataSet().Tables.Add();
                    t.Columns.Add("a");
                    t.Columns.Add("b");
                    // The line break inside the cell is expected to vanish in the sheet ("xy").
                    t.Rows.Add("x\r\ny", "1");
                    OutPutExcel.CreateExcel(t.DataSet, new ArrayList { "A=a", "B=b" });
                    break;
                case "login":
                    CookieOperations.LoginIn("z7");
                    DataCache.SetCache("k7", "v7");
                    Response.Write(DataCache.GetCache("k7"));
                    break;
                default:
                    if (Request.QueryString["para"] != null)
                    {
                        // Only the constructor is called. What it does writes the response, as
                        // SearchMenu shows.
                        new BMain(this);
                    }
                    break;
            }
        }
    }

    public class PageTests
    {
        static PageTests()
        {
            Db.Insert("[COMM].[COMM].[HOSPITALS]", "HOSPITAL_ID", "H7", "HOSPITAL_NAME", "nH7");
            Db.Insert("[COMM].[COMM].[DEPARTMENT]", "DEPT_ID", "D7", "DEPT_NAME", "nD7", "HOSPITAL_ID", "H7");
            Db.Insert("[COMM].[COMM].[ROLE]", "ROLE_ID", 70, "ROLE_NAME", "nR7");
            Db.Insert("[COMM].[COMM].[USERS]", "USER_ID", "U7", "USER_CODE", "c7", "USER_NAME", "n7", "PASSWORD", "old".GetMD5String());
            Db.Insert("[COMM].[COMM].[SYSTEM_USER]", "SYSTEM_USER_ID", "S7", "USER_ID", "U7", "HOSPITAL_ID", "H7", "DEPT_ID", "D7",
                "ROLE_ID", 70, "TSS", "tok7");
            // Each spec is ID:parent:name:url:is-fast. 702 is a child of 701 with a URL ending in
            // '?'. 703's name holds a literal backslash. 701 has no URL and is not fast.
            foreach (string[] p in new[] { "701:0:Reg::0", "702:701:Book:/b.aspx?:1", "703:0:Fi\\nd:/f.aspx:1" }.Select(i => i.Split(':')))
            {
                Db.Insert("[COMM].[COMM].[POPEDOM_ITEM]", "POPEDOM_ITEM_ID", p[0], "PARENT_ID", p[1], "POPEDOM_NAME", p[2],
                    "POPEDOM_URL", p[3], "IS_FAST", p[4], "SYSTEM_ID", "ARS");
                Db.Insert("[COMM].[COMM].[ROLE_POPEDOM]", "ROLE_ID", 70, "POPEDOM_ITEM_ID", p[0]);
            }
        }

        const string Sys7 = "<root><systemuserid>S7</systemuserid></root>";

        static string Get(string q, string b = null, string ip = "127.0.0.1") => WebHost.Get(typeof(Probe), q, b, ip);

        [Fact]
        public void ResponseCommScript()
        {
            // The tsCheck quote is escaped as \" inside the script.
            Assert.EndsWith("\n<script type=\"text/javascript\">var ZYCOMMVALUE_USERSYSID=\"S7\";var ZYCOMMVALUE_DEPTID=\"D7\";"
                + "var ZYCOMMVALUE_HOSPITALID=\"H7\";var ZYCOMMVALUE_TSCHECK=\"a\\\"b\";</script>", Get("script=1&userSysId=S7&tsCheck=a\"b"));
            Assert.DoesNotContain("<script", Get("tsCheck=a"));
        }

        [Fact]
        public void BlackListLimit()
        {
            Db.Insert("[ARS].[dbo].[BLACK_LIST_LIMIT]", "LIMIT_TYPE", "1", "LIMIT_ITEM", "10.7.0.1");
            Db.Insert("[ARS].[dbo].[BLACK_LIST_LIMIT]", "LIMIT_TYPE", "2", "LIMIT_ITEM", "10.7.0.2");
            // Only the LIMIT_TYPE 1 entry blocks its IP. The type 2 entry's address still gets
            // 200.
            Assert.StartsWith("302\nLocation: /ZYARS/ErrWeb.aspx?err=\n", Get("", null, "10.7.0.1"));
            Assert.StartsWith("200\n", Get("", null, "10.7.0.2"));
            Assert.StartsWith("200\n", Get(""));
        }

        [Fact]
        public void ReadCardConfig()
        {
            Db.Insert("[COMM].[COMM].[CONFIG_MZSK]", "CONFIG_NAME", "ReadCardConfig", "CONFIG_VALUE", "<root><Need>1_2</Need>"
                + "<CardType1>A</CardType1><Url2>u</Url2><Length>9</Length>"
                + "<RICardReaderURL>ri</RICardReaderURL></root>");
            // The Need value comes before '|'. Every key missing from the XML is written as ''.
            Assert.EndsWith("\n1_2|{CardType1:'A',ReadType1:'',Url1:'',ShowName1:'',CardType2:'',ReadType2:'',Url2:'u',ShowName2:'',"
                + "Length:'9',POne:'',PTwo:'',TotalLength:'',RIUrl:'ri',IsOpenControlInput:'',InputTimeLimit:'',DelSpecialChar:'',"
                + "IsOpenManyCards:'',IsOnlyUseRICardReader:''}", Get("job=card"));
        }

        [Fact]
        public void CreateExcel()
        {
            string r = Get("job=excel");
            // The file name is 17 digits. The header row uses the display half of "A=a", and cells
            // are tab-separated.
            Assert.Matches("\nContent-Disposition: attachment;filename=\\d{17}\\.xls\n", r);
            Assert.EndsWith("\n\nA\tB\nxy\t1\n", r);
        }

        [Fact]
        public void LoginCookieAndCache()
        {
            string r = Get("job=login");
            // The cookie value is expected as "userid=" followed by the encoded ID, under the name
            // userid.
            Assert.Contains("\nSet-Cookie: userid=userid=" + DoEncryption.EnCode("z7") + "; path=/\n", r);
            Assert.EndsWith("\nv7", r);
        }

        [Fact]
        public void OnInitLoadsUser()
        {
            Assert.EndsWith("\nH7|D7|5|nD7|nR7|nH7", Get("job=init&userSysId=S7&workstationId=5"));
            Assert.EndsWith("\n||-1", Get("job=init&userSysId=nobody"));
        }

        [Fact]
        public void CheckUserLoginInfo()
        {
            // A matching TSS token passes. Any other token redirects with err.
            Assert.StartsWith("200\n", Get("job=check&userSysId=S7&tsCheck=tok7"));
            Assert.StartsWith("302\nLocation: /WebComm/Default.aspx?err=", Get("job=check&userSysId=S7&tsCheck=bad"));
        }

        [Fact]
        public void SearchMenu()
        {
            // 702 nests under 701, and "SysId=ARS&" is appended after its '?' (escaped as &amp;).
            // 701 has no url key, and the backslash in 703's name is doubled.
            Assert.EndsWith("\n<root><MenuTreeJson>[{text:'Reg',id:'701',children:[{text:'Book',id:'702',url:'/b.aspx?SysId=ARS&amp;'}]},"
                + "{text:'Fi\\\\nd',id:'703',url:'/f.aspx'}]</MenuTreeJson></root>", Get("para=SearchMenu", Sys7));
        }

        [Fact]
        public void BUserPasswordNameCode()
        {
            string pwd = "<root><userCode>S7</userCode><passwordOld>{0}</passwordOld><password>new</password></root>";
            string sql = "SELECT PASSWORD FROM [COMM].[COMM].[USERS] WHERE USER_ID='U7'";
            // The order matters. A wrong old password gives 2 and leaves the hash unchanged. The
            // right one gives 1 and stores MD5("new"). The third call, for the unknown S0, gives
            // 0.
            Assert.EndsWith("<root><result>2</result></root>", Get("job=pwd", string.Format(pwd, "bad")));
            Assert.Equal("old".GetMD5String(), Db.Query(sql).Rows[0][0]);
            Assert.EndsWith("<root><result>1</result></root>", Get("job=pwd", string.Format(pwd, "old")));
            Assert.Equal("new".GetMD5String(), Db.Query(sql).Rows[0][0]);
            Assert.EndsWith("<root><result>0</result></root>", Get("job=pwd", string.Format(pwd, "new").Replace("S7", "S0")));
            Assert.EndsWith("\nn7|c7", Get("job=user"));
        }

        [Fact]
        public void ToolBarAndFastMenu()
        {
            // 本域用 HttpUtility 会使 Mono 改读 Web.config
            Assert.EndsWith("<xml><toolbar><item id=\"701\" type=\"button\" text=\"Reg\" popedomid=\"701\"><item id=\"702\" type=\"button\" "
                + "text=\"Book\" popedomid=\"702\" /></item><item id=\"703\" type=\"button\" text=\"Fi\\nd\" popedomid=\"703\" /></toolbar></xml></root>",
                WebUtility.HtmlDecode(Get("job=bar", Sys7)));
            // Only the IS_FAST=1 items 702 and 703 appear, with their URLs unchanged.
            Assert.EndsWith("\n<a href=\"/b.aspx?\" popedomid=\"702\">Book</a><a href=\"/f.aspx\" popedomid=\"703\">Fi\\nd</a>", Get("job=fast"));
        }
    }
}
