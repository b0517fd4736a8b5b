/*
 * Integration tests for the user, role, hospital and permission business classes, run against
 * tables seeded once in the static constructor. Each test builds its BL objects around the shared
 * h and checks the results through Ids. Ids joins one column in row order, so each expected string
 * also fixes the order the query returns. Two tests change seeded data, the S3M password and the
 * S3B TSS, but no other test's assertions check those fields.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;
using Common.User;
using Xunit;
using ZYUtilTools;

namespace Common.Tests
{
    public class UserTests
    {
        /// <summary>
        /// Created once, when the class loads, and passed to every BL constructor in these tests.
        /// </summary>
        static readonly HISDataObj h = new HISDataObj(DateTime.Now);

        /// <summary>
        /// Runs once before any test. Every expected value below traces back to these rows, so
        /// changing one row can shift several assertions.
        /// </summary>
        static UserTests()
        {
            // Rows are separated by spaces and fields by colons. An empty field, such as U3B's
            // PASSWORD, is inserted as an empty string. U3B is flagged invalid; U3A and U3M are
            // not.
            Rows("[COMM].[COMM].[USERS]", "USER_ID:USER_CODE:USER_NAME:INPUT_CODE:PASSWORD:POST_TITLE_ID:FLAG_INVALID",
                "U3A:D3A:Wang3:WSJ3:a:31:0 U3B:D3B:Li3Yi:LSY3::0:1 U3M:D3M:Gai3:GS3:old:0:0");
            Rows("[COMM].[COMM].[SYSTEM_USER]", "SYSTEM_USER_ID:USER_ID:HOSPITAL_ID:DEPT_ID:ROLE_ID:TSS:FLAG_INVALID",
                "S3A:U3A:H3:DEP3:31:t3a:0 S3B:U3B::DEP3:32::0 S3C:U3A::DEP3X:31::1 S3M:U3M:::31::0");
            Rows("[COMM].[COMM].[ROLE]", "ROLE_ID:ROLE_NAME", "31:Doc3");
            Rows("[COMM].[COMM].[HOSPITALS]", "HOSPITAL_ID:HOSPITAL_NAME:INPUT_CODE:FLAG_INVALID", "H3:nH3:SY3A:0 H3B:nH3B:SY3B:0 H3C:nH3C:SY3C:1 H3D:nH3D:XSY3:0");
            // SC3d has no doctor and SC3e is flagged invalid. Only SC3a and SC3b belong to U3A.
            Rows("[ARS].[dbo].[SCHEDULE]", "SCHEDULE_ID:DEPT_ID:DOC_ID:SERVICE_DATE:FLAG_INVALID",
                "SC3a:DEP3:U3A:2030-01-02:0 SC3b:DEP3:U3A:2030-01-03:0 SC3c:DEP3:U3B:2030-01-01:0 SC3d:DEP3::2030-01-02:0 SC3e:DEP3:U3M:2030-01-05:1");
            // In ARS, 391 and 392 are roots with SORT_NO 2 and 1, 393 hangs under 391, and 390
            // hangs under 393. The parent of 396 is 397, which has no row.
            Rows("[COMM].[COMM].[POPEDOM_ITEM]", "POPEDOM_ITEM_ID:PARENT_ID:SORT_NO:IS_FAST:SYSTEM_ID:POPEDOM_NAME:POPEDOM_URL", "390:393:0:0:ARS:n390:390.aspx "
                + "391:0:2:0:ARS:n391:391.aspx 392:0:1:1:ARS:n392:392.aspx 393:391:0:1:ARS:n393:393.aspx 394:0:0:0:HIS:n394:394.aspx "
                + "395:0:0:0:ARS:n395:395.aspx 396:397:3:1:ARS:n396:396.aspx");
            // Role 31 gets every item except 395, including the HIS item 394 and the orphan 396.
            Rows("[COMM].[COMM].[ROLE_POPEDOM]", "ROLE_ID:POPEDOM_ITEM_ID", "31:390 31:391 31:392 31:393 31:394 31:396");
        }

        /// <summary>
        /// Pairs each column name with the field at the same position and flattens the pairs. For
        /// example, "31:Doc3" under "ROLE_ID:ROLE_NAME" becomes {ROLE_ID, 31, ROLE_NAME, Doc3}. Zip
        /// stops at the shorter list, so a row with fewer fields inserts fewer columns. Values stay
        /// strings and cannot contain spaces or colons.
        /// </summary>
        static void Rows(string table, string columns, string rows)
        {
            foreach (string row in rows.Split(' '))
            {
                Db.Insert(table, columns.Split(':').Zip(row.Split(':'), (c, v) => new object[] { c, v }).SelectMany(x => x).ToArray());
            }
        }

        /// <summary>
        /// Reads only the first table, and a DBNull cell joins as empty text.
        /// </summary>
        static string Ids(DataSet ds, string column)
        {
            return string.Join(",", ds.Tables[0].Rows.Cast<DataRow>().Select(r => r[column]));
        }

        [Fact]
        public void SystemUserById()
        {
            Model.SystemUser su = new SystemUserBL(h).GetSystemUserById("S3A");
            Assert.Equal("H3|DEP3|31|U3A|D3A|Wang3|a", string.Join("|", su.HospitalId, su.DeptId, su.RoleId, su.UserId, su.UserCode, su.UserName, su.Password));
            Assert.Null(new SystemUserBL(h).GetSystemUserById("S3none"));
        }

        [Fact]
        public void SystemUserDsByCompareFilters()
        {
            // Wraps the eight-argument query so that each case fits on one line. The last two
            // arguments take the values 0, 1 or 2.
            Func<string, string, string, string, int, int, int, int, string> f = (i, d, ds, r, pt, uc, fi, fs) =>
                Ids(new SystemUserBL(h).GetSystemUserDsByCompare(i, d, ds, r, pt, uc, fi, fs), "SYSTEM_USER_ID");
            string b = "DEP3,DEP3X";
            // With the broadest arguments, all three DEP3/DEP3X rows come back. S3M has no
            // department and never appears.
            Assert.Equal("S3A,S3C,S3B", f("", "-1", b, "-1", 0, 0, 2, 2));
            // The flag cases match the seeded flags: S3A has both its user row and its system-user
            // row valid, S3B's user U3B is invalid, and S3C's own row is invalid.
            Assert.Equal("S3A", f("", "", b, "", 0, 0, 0, 0));
            Assert.Equal("S3B", f("", "", b, "", 0, 0, 1, 2));
            Assert.Equal("S3C", f("", "", b, "", 0, 0, 2, 1));
            // "wsj" finds both rows of U3A through the input code WSJ3, so the match ignores case.
            Assert.Equal("S3A,S3C", f("wsj", "0", b, "", 0, 0, 2, 2));
            Assert.Equal("S3B", f("3Yi", "", b, "0", 0, 0, 2, 2));
            Assert.Equal("S3B", f("", "DEP3", "", "32", 0, 0, 2, 2));
            // Only U3A has POST_TITLE_ID 31.
            Assert.Equal("S3A", f("", "DEP3", "", "", 31, -1, 2, 2));
        }

        [Fact]
        public void DocInfosInSameDept()
        {
            // DEP3 has two schedules on this day: SC3a for U3A and SC3d with no doctor. Only U3A
            // is expected.
            Assert.Equal("U3A", Ids(new SystemUserBL(h).GetDocInfosInSameDeptByDeptId("DEP3", new DateTime(2030, 1, 2, 9, 0, 0)), "USER_ID"));
        }

        [Fact]
        public void UserBLJobs()
        {
            UserBL bl = new UserBL(h);
            Model.User user = bl.GetUserFromUserSysId("S3M");
            Assert.Equal("old", user.Password);
            user.Password = "new".GetMD5String();
            Assert.True(bl.ModiUser(user));
            Assert.Equal(user.Password, bl.GetUserFromUserSysId("S3M").Password);
            // No row has USER_ID U3none, so the update returns false instead of throwing.
            Assert.False(bl.ModiUser(new Model.User { UserId = "U3none" }));
            Assert.Null(bl.GetUserFromUserSysId("S3none"));
            Assert.Equal("U3M", Ids(bl.GetPYCodeName("gs3"), "USER_ID"));
            // U3B is returned even though its FLAG_INVALID is 1, and "3Yi" matches inside the name
            // Li3Yi.
            Assert.Equal("U3B", Ids(bl.GetPYCodeName("3Yi"), "USER_ID"));
        }

        [Fact]
        public void RoleAndHospitals()
        {
            Assert.Equal("Doc3", new RoleBL(h).GetRoleById(31).RoleName);
            Assert.Null(new RoleBL(h).GetRoleById(3999));
            // H3C is left out because its FLAG_INVALID is 1. H3D is left out because XSY3 contains
            // sy3 only after its first letter.
            Assert.Equal("H3,H3B", Ids(new HospitalBL(h).GetHospitalList("sy3"), "HOSPITAL_ID"));
            Assert.Equal("nH3B", new HospitalBL(h).GetHospital("H3B").HospitalName);
            Assert.Null(new HospitalBL(h).GetHospital("H3none"));
        }

        [Fact]
        public void PopedomListsParentsFirst()
        {
            PopedomBL bl = new PopedomBL(h);
            // Roots come first by SORT_NO (392 with 1, then 391 with 2), then 393 under 391, then
            // 390 under 393. Item 394 (HIS), item 395 (not granted) and the orphan 396 are absent.
            Assert.Equal("392,391,393,390", string.Join(",", bl.GetPopedomBySystemUserIdSystemId(31, "ARS").Select(x => x.PopedomId)));
            // Fast items are sorted by SORT_NO: 393 (0), 392 (1), 396 (3). Here the orphan 396 is
            // kept.
            Assert.Equal("393,392,396", string.Join(",", bl.GetFastPopedomBySystemUserIdSystemId(31, "ARS").Select(x => x.PopedomId)));
            DataSet ds = bl.SelectPopedomDS(31, "ARS");
            Assert.Equal("392,391,393,390", Ids(ds, "POPEDOM_ITEM_ID"));
            Assert.Equal("393.aspx", ds.Tables[0].Select("PARENT_ID = 391")[0]["POPEDOM_URL"]);
        }

        [Fact]
        public void PopedomMenus()
        {
            PopedomBL bl = new PopedomBL(h);
            XmlDocument doc = bl.GetdhtmlxXML(31, "ARS");
            // The two top-level items are the roots 391 and 392, and 390 sits three levels deep.
            Assert.Equal(2, doc.SelectNodes("/toolbar/item").Count);
            Assert.NotNull(doc.SelectSingleNode("/toolbar/item[@id='391']/item[@id='393']/item[@id='390']"));
            Assert.Equal("<a href=\"393.aspx\" popedomid=\"393\">n393</a><a href=\"392.aspx\" popedomid=\"392\">n392</a>"
                + "<a href=\"396.aspx\" popedomid=\"396\">n396</a>", bl.GetHMTLForFastMenu(31, "ARS"));
        }

        [Fact]
        public void AuthorityByIds()
        {
            PopedomBL bl = new PopedomBL(h);
            // The output keeps the input order of the granted ids and includes 394 although it
            // belongs to HIS. The ids 395 and 1 are dropped.
            Assert.Equal(new decimal[] { 393, 394 }, bl.GettAuthorityByIds("S3A", new decimal[] { 395, 393, 1, 394 }));
            Assert.Empty(bl.GettAuthorityByIds("S3none", new decimal[] { 393 }));
            Assert.Empty(bl.GettAuthorityByIds("S3A", new decimal[0]));
        }

        [Fact]
        public void CheckSysUserTokens()
        {
            // t3a is the TSS seeded for S3A.
            Assert.True(CheckSystemUser.CheckSysUser("S3A", "t3a"));
            string tss = CheckSystemUser.CreateTss("S3B");
            Assert.True(CheckSystemUser.CheckSysUser("S3B", tss));
            Assert.False(CheckSystemUser.CheckSysUser("S3B", "wrong"));
            // Overwriting the column directly shows that each check compares against the stored
            // TSS, so the token made by CreateTss stops working.
            Db.Exec("UPDATE [COMM].[COMM].[SYSTEM_USER] SET TSS='t3new' WHERE SYSTEM_USER_ID='S3B'");
            Assert.True(CheckSystemUser.CheckSysUser("S3B", "t3new"));
            Assert.False(CheckSystemUser.CheckSysUser("S3B", tss));
            Assert.False(CheckSystemUser.CheckSysUser("S3none", ""));
            // S3C is flagged invalid and its TSS is empty, yet an empty token is still rejected.
            Assert.False(CheckSystemUser.CheckSysUser("S3C", ""));
        }

        [Fact]
        public void FactoryBLsUseTheGivenTransfer()
        {
            // All three factory BLs share this one Transfer and its helper.
            Transfer t = new Transfer { TranHelper = new MSSQLHelper() };
            Assert.Equal("D3A", UserClassFactoryBL.GetIUserBL(t, h).GetUserFromUserSysId("S3A").UserCode);
            Assert.Equal("Doc3", UserClassFactoryBL.GetIRoleBL(t, h).GetRoleById(31).RoleName);
            Assert.Equal(31, UserClassFactoryBL.GetISystemUserBL(t, h).GetSystemUserById("S3A").RoleId);
            // the DALs leave the transfer's connection open
            Assert.Single(t.TranHelper.ExecSqlReDs("SELECT 1").Tables[0].Rows);
            // The test owns the helper's connection and closes it itself.
            t.TranHelper.Close();
        }
    }
}
