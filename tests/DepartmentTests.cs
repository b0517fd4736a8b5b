/*
 * Seeds hospital H4 once with departments, users, system-user links and schedules. It then checks
 * DepartmentBL's lookups and filters by joining the returned ID columns with commas, so the
 * asserts also fix row order. Invalid rows (D4X, U4X, and later dian 3) and a schedule with no
 * doctor (S4D) are seeded so the tests can show they are left out. S4T and S4N are set for today
 * and tomorrow so that time-based filters can be checked.
 */
using System;
using System.Data;
using System.Linq;
using Common.DEPT;
using Xunit;
using ZYUtilTools;

namespace Common.Tests
{
    public class DepartmentTests
    {
        /// <summary>
        /// Evaluated once, when the type loads, in the same yyyy-MM-dd form as the seeded
        /// SERVICE_DATE values.
        /// </summary>
        private static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>
        /// xUnit creates a new test class instance for each test, so every test gets a fresh
        /// DepartmentBL.
        /// </summary>
        private readonly DepartmentBL bl = new DepartmentBL(new HISDataObj(DateTime.Now));

        static DepartmentTests()
        {
            Rows("[COMM].[COMM].[HOSPITALS]", "HOSPITAL_ID,INPUT_CODE", "H4|h4");
            Rows("[COMM].[COMM].[DEPARTMENT]", "DEPT_ID,DEPT_CODE,DEPT_NAME,INPUT_CODE,HOSPITAL_ID,WORKSHIFT_ID,FLAG_INVALID",
                "D4A|4A|四号内科|nk4|H4|W4|0", "D4B|4B|四号外科|wk4|H4|W4|0", "D4X|4X|四号旧科|nk4x|H4|W4|1");
            Rows("[COMM].[COMM].[USERS]", "USER_ID,USER_CODE,USER_NAME,INPUT_CODE,FLAG_INVALID",
                "U4A|4DA|张四|nk4zs|0", "U4B|4DB|李四|ls4|0", "U4C|4DC|王四|ws4|0", "U4X|4DX|赵四|zs4|1");
            Rows("[COMM].[COMM].[SYSTEM_USER]", "SYSTEM_USER_ID,USER_ID,HOSPITAL_ID,DEPT_ID",
                "SU4A|U4A|H4|D4A", "SU4B|U4B|H4|D4B", "SU4C|U4C|H4|D4B", "SU4X|U4X|H4|D4A");
            // An empty segment stores "", as with DOC_ID for S4D.
            Rows("[ARS].[dbo].[SCHEDULE]", "SCHEDULE_ID,HOSPITAL_ID,DEPT_ID,DOC_ID,SERVICE_DATE,SESSION_CODE,CYCLE_ID,IS_NEW_PLAN",
                "S4A1|H4|D4A|U4A|2030-01-10|1|41|0", "S4B1|H4|D4B|U4B|2030-01-12|2|42|0", "S4A2|H4|D4A|U4A|2030-01-20|2|42|1",
                "S4X|H4|D4A|U4X|2030-01-10|1|41|0", "S4D|H4|D4A||2030-01-10|1|41|0",
                "S4T|H4|D4B|U4B|" + Today + "|3|0|0", "S4N|H4|D4B|U4B|" + DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + "|3|0|0");
        }

        /// <summary>
        /// Each row string is split on '|' and paired by position with the comma-separated column
        /// names. Example: "H4|h4" with "HOSPITAL_ID,INPUT_CODE" becomes
        /// {"HOSPITAL_ID","H4","INPUT_CODE","h4"}. A row with fewer segments than columns throws.
        /// </summary>
        private static void Rows(string table, string cols, params string[] rows)
        {
            string[] names = cols.Split(',');
            foreach (string row in rows)
            {
                string[] values = row.Split('|');
                Db.Insert(table, names.SelectMany((name, i) => new object[] { name, values[i] }).ToArray());
            }
        }

        /// <summary>
        /// An empty result gives "".
        /// </summary>
        private static string Col(DataSet ds, string col = "USER_ID")
        {
            return string.Join(",", ds.Tables[0].Rows.Cast<DataRow>().Select(r => r[col]));
        }

        [Fact]
        public void Departments()
        {
            Assert.Equal("四号内科", bl.GetDeptNameByCode("4A"));
            // An unknown code gives "", while an unknown ID gives null.
            Assert.Equal("", bl.GetDeptNameByCode("none"));
            Assert.Equal("四号外科", bl.GetDepartmentById("D4B").DeptName);
            Assert.Null(bl.GetDepartmentById("none"));
            // The input-code prefix "nk4" also matches D4X ("nk4x"), but D4X is invalid and
            // dropped. "号外" matches as a substring of the name. Both filters together ("nk4" and
            // "外") match nothing, so they are combined.
            Assert.Equal("D4A", Col(bl.GetDeptsNotInvalid("nk4", ""), "DEPT_ID"));
            Assert.Equal("D4B", Col(bl.GetDeptsNotInvalid("", "号外"), "DEPT_ID"));
            Assert.Equal("", Col(bl.GetDeptsNotInvalid("nk4", "外"), "DEPT_ID"));
            // Departments come first, then doctors whose input code matches (U4A, "nk4zs"), each
            // tagged with ITEM_TYPE.
            DataSet all = bl.GetAllDeptByInputCode("nk4");
            Assert.Equal("D4A,U4A", Col(all, "ID"));
            Assert.Equal("DEPT,DOC", Col(all, "ITEM_TYPE"));
            // Looking up by department code still returns the invalid D4X.
            Assert.Equal("D4X", Col(bl.GetAllDeptByDeptCode("4X"), "DEPT_ID"));
        }

        [Fact]
        public void Doctors()
        {
            // The last argument picks the IS_NEW_PLAN value. Trace for the whole of January: "0"
            // gives U4A (S4A1) and U4B (S4B1), while "1" gives only U4A (S4A2). From the 11th,
            // U4A's only schedule is S4A2, a new plan, so "0" leaves U4B. U4X is invalid and S4D
            // has no doctor.
            Assert.Equal("U4A,U4B", Col(bl.GetDocsNotInvalid("h4", "2030-01-01", "2030-01-31", "", "", "", "0")));
            Assert.Equal("U4A", Col(bl.GetDocsNotInvalid("h4", "2030-01-01", "2030-01-31", "", "", "", "1")));
            Assert.Equal("U4B", Col(bl.GetDocsNotInvalid("h4", "2030-01-11", "2030-01-31", "", "", "", "0")));
            Assert.Equal("U4A", Col(bl.GetDocsNotInvalid("h4", "2030-01-01", "2030-01-10", "", "", "", "0")));
            Assert.Equal("U4A", Col(bl.GetDocsNotInvalid("h4", "", "", "4A", "", "", "0")));
            // Session "2" also matches S4A2, but that is a new-plan schedule and is excluded under
            // "0".
            Assert.Equal("U4B", Col(bl.GetDocsNotInvalid("h4", "2030-01-01", "2030-01-31", "", "2", "", "0")));
            Assert.Equal("U4B", Col(bl.GetDocsNotInvalid("", "2030-01-01", "2030-01-31", "", "", "4DB", "0")));
            Assert.Equal("", Col(bl.GetDocsNotInvalid("h4x", "2030-01-01", "2030-01-31", "", "", "", "0")));
            // The cycle variant ignores IS_NEW_PLAN: cycle 42 takes in U4A through S4A2.
            Assert.Equal("U4A,U4B", Col(bl.GetDocsNotInvalidForCycleId("h4", "2030-01-01", "2030-01-31", "", "42", "")));
            Assert.Equal("U4A", Col(bl.GetDocsNotInvalidForCycleId("h4", "2030-01-01", "2030-01-31", "", "41", "")));
            Assert.Equal("U4B,U4C", Col(bl.GetDoctors("h4", "4B", "")));
            Assert.Equal("U4C", Col(bl.GetDoctors("h4", "", "4DC")));
            // U4A is linked only to D4A, so asking with D4B gives "".
            Assert.Equal("U4A", bl.GetDocIdByDocCode("4DA", "D4A"));
            Assert.Equal("", bl.GetDocIdByDocCode("4DA", "D4B"));
        }

        [Fact]
        public void AppointTimesWithPlacesLeftAndFilters()
        {
            // T4a is full (5 of 5 used) and never appears. T4e belongs to S4D, which has no
            // doctor.
            Rows("[ARS].[dbo].[APPOINT_TIME]", "TIME_ID,SCHEDULE_ID,START_TIME,DIAN_ID,TOTAL_NUM,USED_NUM,SOURCE,LIMIT_TYPE",
                "T4a|S4A1|08:00|1|5|5||1", "T4b|S4A1|08:30|1|5|1||1", "T4c|S4A1|09:00|2|5|0|web|2", "T4d|S4A1|09:30|2|5|0|app|1",
                "T4e|S4D|10:00|1|5|0||", "T4g|S4T|00:00|1|5|0||", "T4h|S4T|23:59|1|5|0||", "T4i|S4N|00:00|1|5|0||");
            string Times(string doc = "", string hours = "", string source = "", string limit = "-1", string points = "", string onlyDept = "0", string dian = "")
            {
                return Col(bl.GetAppointTimes("h4", "2030-01-10", "4A", "1", doc, hours, source, limit, points, onlyDept, dian), "TIME_ID");
            }
            Assert.Equal("T4b,T4c,T4d,T4e", Times());
            Assert.Equal("T4b,T4c,T4d,T4e", Col(bl.GetAppointTimesForCycleId("h4", "2030-01-10", "4A", "41", "", "", ""), "TIME_ID"));
            Assert.Equal("", Col(bl.GetAppointTimesForCycleId("h4", "2030-01-10", "4A", "42", "", "", ""), "TIME_ID"));
            // A doctor filter drops T4e, whose schedule has no doctor.
            Assert.Equal("T4b,T4c,T4d", Times("4DA"));
            // Slots with an empty source or the given source are kept, so "app" (T4d) goes.
            Assert.Equal("T4b,T4c,T4e", Times(source: "web"));
            // The default "-1" means no LIMIT_TYPE filter.
            Assert.Equal("T4c", Times(limit: "2"));
            // The time list may have a space after the comma.
            Assert.Equal("T4b,T4e", Times(points: "08:30, 10:00"));
            // With a department list given, only the doctorless slot T4e remains.
            Assert.Equal("T4e", Times(onlyDept: "D4B,D4A"));
            Assert.Equal("T4c,T4d", Times(dian: "2"));
            // With no date, today's and tomorrow's slots for session 3 are all returned.
            Assert.Equal("T4g,T4h,T4i", Col(bl.GetAppointTimes("h4", "", "4B", "3", "", "", ""), "TIME_ID"));
            // With "1", today's 00:00 slot drops out. The expected list depends on the current
            // hour, because today's 23:59 slot T4h is expected to drop out too during hour 23.
            Assert.Equal(DateTime.Now.Hour < 23 ? "T4h,T4i" : "T4i", Col(bl.GetAppointTimes("h4", "", "4B", "3", "", "1", ""), "TIME_ID"));
        }

        [Fact]
        public void OrdersStatus()
        {
            Rows("[ARS].[dbo].[APPOINT_ORDER]", "ORDER_ID,ORDER_CODE,HOSPITAL_ID,CYCLE_ID,SERVICE_DATE,PATIENT_NAME,PHONE,CARD_NO,PAT_CARD_CODE,CREATE_TIME",
                "O4a|4O1|H4|41|2030-02-01|王四|134|C4a|P4a|2030-01-15 10:00:00", "O4b|4O2|H4|42|2030-02-05|赵四|135|C4b|P4b|2030-01-20 09:00:00");
            string Orders(string start = "2030-01-01", string end = "2030-12-31", string flag = "0", string code = "", string name = "", string phone = "", string card = "", string pat = "", decimal cycle = 0)
            {
                return Col(bl.GetOrdersStatus("h4", start, end, flag, code, name, phone, card, pat, cycle), "ORDER_ID");
            }
            // The flag picks the date field. "1" filters on SERVICE_DATE (O4a on 2030-02-01), and
            // "0" filters on CREATE_TIME. So under "0" the range 1 to 3 February finds nothing,
            // while 20 to 20 January finds O4b, created at 09:00 that day.
            Assert.Equal("O4a,O4b", Orders());
            Assert.Equal("O4a", Orders("2030-02-01", "2030-02-03", "1"));
            Assert.Equal("O4b", Orders("2030-01-20", "2030-01-20"));
            Assert.Equal("", Orders("2030-02-01", "2030-02-03"));
            Assert.Equal("O4b", Orders(code: "4O2"));
            Assert.Equal("O4a", Orders(name: "王四"));
            Assert.Equal("O4b", Orders(phone: "135"));
            Assert.Equal("O4a", Orders(card: "C4a"));
            Assert.Equal("O4b", Orders(pat: "P4b"));
            // The default cycle of 0 applies no cycle filter.
            Assert.Equal("O4a", Orders(cycle: 41));
        }

        [Fact]
        public void CancelChecks()
        {
            Rows("[ARS].[dbo].[WORKSHIFT_TIME]", "WORKSHIFT_ID,DIAN_ID,START_TIME,END_TIME,FLAG_INVALID",
                "W4|1|08:00|12:00|0", "W4|2|13:00|17:00|0", "W4|3|18:00|20:00|1");
            // 13:00 equals dian 2's start in D4A's workshift W4. 09:00, although it lies inside
            // dian 1's 08:00 to 12:00, is expected to give "".
            Assert.Equal("2", bl.GetDianIdByTimeAndDeptId("13:00", "D4A"));
            Assert.Equal("", bl.GetDianIdByTimeAndDeptId("09:00", "D4A"));
            // The invalid dian 3 is left out.
            Assert.Equal("1,2", Col(bl.GetAppointTimesCanUse("W4"), "DIAN_ID"));
        }
    }
}
