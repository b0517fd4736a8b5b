/*
 * Builds and runs T-SQL for departments, doctors, appointment times, orders and workshift times.
 * Most queries are assembled in a StringBuilder with the And and AndIn helpers. These append a
 * condition only when its filter value passes Given, and add each value as a numbered @P parameter
 * to a shared list that is then passed to Query. DoctorsSql and AppointTimes hold the shared base
 * queries, so the public methods differ only in their extra conditions. Statements run through the
 * base class and so join any open transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Model;
using ZYUtilTools;

namespace ZYARSDAL.COMM
{
    /// <summary>
    /// 科室、医生、预约时间与预约单数据访问类
    /// </summary>
    public class DepartmentDALMSSQL : AbstractDALMSSQL, IDepartmentDAL
    {
        /// <summary>
        /// Ends in WHERE 1=1 so every optional filter can be appended as " AND ..." whether or not
        /// an earlier one was added.
        /// </summary>
        private const string DeptColumns = "SELECT DEPT_ID, DEPT_CODE, DEPT_NAME, INPUT_CODE, HOSPITAL_ID, WORKSHIFT_ID, FLAG_INVALID FROM [COMM].[COMM].[DEPARTMENT] WITH(NOLOCK) WHERE 1=1";

        /// <summary>
        /// Relies on the D and U aliases that DoctorsSql defines.
        /// </summary>
        private const string DocOrder = " ORDER BY D.DEPT_CODE, U.USER_CODE";

        public DepartmentDALMSSQL() { }

        public DepartmentDALMSSQL(ITransfer transfer) : base(transfer) { }

        /// <summary>
        /// Returns a copy that runs its queries on the given transfer.
        /// </summary>
        public override IDAL Clone(ITransfer transfer)
        {
            return new DepartmentDALMSSQL(transfer);
        }

        public override object Clone()
        {
            return new DepartmentDALMSSQL();
        }

        /// <summary>
        /// 根据科室编号取科室名，没有时返回""
        /// </summary>
        public string SelectDeptNameByCode(string deptCode)
        {
            // If several rows share the DEPT_CODE, the name of whichever row the server returns
            // first is used, since no ORDER BY is given.
            return First(Query("SelectDeptNameByCode", "SELECT DEPT_NAME FROM [COMM].[COMM].[DEPARTMENT] WITH(NOLOCK) WHERE DEPT_CODE=@DEPT_CODE",
                new SqlParameter("@DEPT_CODE", deptCode)));
        }

        /// <summary>
        /// 根据科室ID取科室实体，没有时返回null
        /// </summary>
        public Department SelectDepartmentById(string deptId)
        {
            // Reads the full column list but maps only the ID, code and name; if several rows
            // match, the first one is used.
            DataTable table = Query("SelectDepartmentById", DeptColumns + " AND DEPT_ID=@DEPT_ID", new SqlParameter("@DEPT_ID", deptId)).Tables[0];
            if (table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = table.Rows[0];
            return new Department { DeptId = row["DEPT_ID"].ToString(), DeptCode = row["DEPT_CODE"].ToString(), DeptName = row["DEPT_NAME"].ToString() };
        }

        /// <summary>
        /// 未失效的科室：拼音码前缀、科室名包含
        /// </summary>
        public DataSet selectDeptsNotInvalid(string inputCode, string DeptName)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            StringBuilder strSql = new StringBuilder(DeptColumns).Append(" AND FLAG_INVALID=0");
            // Prefix match: inputCode "ab" becomes the parameter value "ab%".
            And(strSql, param, "INPUT_CODE LIKE {0}", inputCode, "{0}%");
            // Substring match: "eye" becomes "%eye%".
            And(strSql, param, "DEPT_NAME LIKE {0}", DeptName, "%{0}%");
            return Query("selectDeptsNotInvalid", strSql.Append(" ORDER BY DEPT_CODE").ToString(), param.ToArray());
        }

        /// <summary>
        /// 日期范围内有排班的未失效医生；IsOpenNewMZJH 为"1"时取新方案排班（IS_NEW_PLAN=1），否则取旧的
        /// </summary>
        public DataSet selectDocsNotInvalid(string hosInputCode, string startDateStr, string endDateStr, string deptCode, string sessionCode, string docCode, string IsOpenNewMZJH)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            StringBuilder strSql = DoctorsSql(param, hosInputCode, deptCode, docCode, true, startDateStr, endDateStr);
            // Appended as a literal 1 or 0 rather than a parameter, since only these two values
            // can occur. Any IsOpenNewMZJH other than "1" selects the old plan.
            strSql.Append(" AND S.IS_NEW_PLAN=").Append(IsOpenNewMZJH == "1" ? "1" : "0");
            // Like the other filters this one is optional: an empty, "-1" or "0" sessionCode keeps
            // all sessions.
            And(strSql, param, "S.SESSION_CODE={0}", sessionCode);
            return Query("selectDocsNotInvalid", strSql.Append(DocOrder).ToString(), param.ToArray());
        }

        /// <summary>
        /// 日期范围内有该周期排班的未失效医生
        /// </summary>
        public DataSet GetDocsNotInvalidForCycleId(string hosInputCode, string startDateStr, string endDateStr, string deptCode, string cycleId, string docCode)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            // Passing withSchedule true joins SCHEDULE as S, which the S.CYCLE_ID condition below
            // needs.
            StringBuilder strSql = DoctorsSql(param, hosInputCode, deptCode, docCode, true, startDateStr, endDateStr);
            And(strSql, param, "S.CYCLE_ID={0}", cycleId);
            return Query("GetDocsNotInvalidForCycleId", strSql.Append(DocOrder).ToString(), param.ToArray());
        }

        /// <summary>
        /// 有余号（TOTAL_NUM > USED_NUM）的预约时间，按午别
        /// </summary>
        public DataSet selectAppointTimes(string hosInputCode, string serviceDate, string deptCode, string sessionCode, string docCode, string AppointTodayHourLimit, string Source, string SetAppointmentLimitsByType, string TimePoints, string OnlyDeptTimesDeptIdList, string TimeDianType)
        {
            // The session variant and the cycle variant share AppointTimes and differ only in the
            // schedule condition they pass in.
            return AppointTimes("selectAppointTimes", "S.SESSION_CODE={0}", sessionCode, hosInputCode, serviceDate, deptCode, docCode, AppointTodayHourLimit, Source, SetAppointmentLimitsByType, TimePoints, OnlyDeptTimesDeptIdList, TimeDianType);
        }

        /// <summary>
        /// 有余号的预约时间，按排班周期
        /// </summary>
        public DataSet GetAppointTimesForCycleId(string hosInputCode, string serviceDate, string deptCode, string cycleId, string docCode, string AppointTodayHourLimit, string Source, string SetAppointmentLimitsByType, string TimePoints, string OnlyDeptTimesDeptIdList, string TimeDianType)
        {
            return AppointTimes("GetAppointTimesForCycleId", "S.CYCLE_ID={0}", cycleId, hosInputCode, serviceDate, deptCode, docCode, AppointTodayHourLimit, Source, SetAppointmentLimitsByType, TimePoints, OnlyDeptTimesDeptIdList, TimeDianType);
        }

        /// <summary>
        /// 根据医生编号（及科室ID）取医生的USER_ID，没有时返回""
        /// </summary>
        public string selectDocIdByDocCode(string docCode, string deptId)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            StringBuilder strSql = new StringBuilder("SELECT U.USER_ID FROM [COMM].[COMM].[USERS] U WITH(NOLOCK)");
            // docCode is always bound, even when empty. deptId, by contrast, is skipped when Given
            // rejects it.
            strSql.Append(" JOIN [COMM].[COMM].[SYSTEM_USER] SU WITH(NOLOCK) ON SU.USER_ID=U.USER_ID WHERE U.USER_CODE=").Append(Params(param, docCode));
            And(strSql, param, "SU.DEPT_ID={0}", deptId);
            return First(Query("selectDocIdByDocCode", strSql.ToString(), param.ToArray()));
        }

        /// <summary>
        /// 医院在日期范围内的预约单；dateFlag 为"1"按就诊日期，否则按创建时间；cycleId 大于0时按周期
        /// </summary>
        public DataSet selectOrdersStatus(string hosInputCode, string startDate, string endDate, string dateFlag, string orderCode, string patientName, string phone, string cardNo, string PatCardCode, decimal cycleId)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT O.ORDER_ID, O.ORDER_CODE, O.STATUS, O.TIME_ID, O.HOSPITAL_ID, O.DEPT_ID, D.DEPT_NAME, O.DOC_ID, U.USER_NAME AS DOC_NAME, O.CYCLE_ID,");
            strSql.Append(" O.SERVICE_DATE, O.START_TIME, O.PATIENT_NAME, O.PHONE, O.CARD_NO, O.PAT_CARD_CODE, O.CREATE_TIME");
            strSql.Append(" FROM [ARS].[dbo].[APPOINT_ORDER] O WITH(NOLOCK)");
            strSql.Append(" JOIN [COMM].[COMM].[HOSPITALS] H WITH(NOLOCK) ON H.HOSPITAL_ID=O.HOSPITAL_ID");
            strSql.Append(" LEFT JOIN [COMM].[COMM].[DEPARTMENT] D WITH(NOLOCK) ON D.DEPT_ID=O.DEPT_ID");
            strSql.Append(" LEFT JOIN [COMM].[COMM].[USERS] U WITH(NOLOCK) ON U.USER_ID=O.DOC_ID WHERE 1=1");
            And(strSql, param, "H.INPUT_CODE={0}", hosInputCode);
            // Only the exact text "1" filters on service date; any other flag, including null,
            // filters on creation time.
            if (dateFlag == "1")
            {
                And(strSql, param, "O.SERVICE_DATE>={0}", startDate);
                And(strSql, param, "O.SERVICE_DATE<={0}", endDate);
            }
            else
            {
                And(strSql, param, "O.CREATE_TIME>={0}", startDate);
                // " 23:59:59" is appended to the end date, so a date-only endDate d covers
                // creation times through the end of day d.
                And(strSql, param, "O.CREATE_TIME<={0}", endDate, "{0} 23:59:59");
            }
            And(strSql, param, "O.ORDER_CODE={0}", orderCode);
            And(strSql, param, "O.PATIENT_NAME={0}", patientName);
            And(strSql, param, "O.PHONE={0}", phone);
            And(strSql, param, "O.CARD_NO={0}", cardNo);
            And(strSql, param, "O.PAT_CARD_CODE={0}", PatCardCode);
            // Example: cycleId 3 gives "3" and adds O.CYCLE_ID=@Pn. A cycleId of 0 or below gives
            // "", which Given skips.
            And(strSql, param, "O.CYCLE_ID={0}", cycleId > 0 ? cycleId.ToString() : "");
            return Query("selectOrdersStatus", strSql.Append(" ORDER BY O.CREATE_TIME").ToString(), param.ToArray());
        }

        /// <summary>
        /// 医院的未失效医生（不论排班）
        /// </summary>
        public DataSet selectDoctors(string hosInputCode, string deptCode, string docCode)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            // withSchedule false adds no SCHEDULE join. The empty start and end dates keep
            // DoctorsSql from adding its S.SERVICE_DATE conditions, which would otherwise refer to
            // a missing alias.
            StringBuilder strSql = DoctorsSql(param, hosInputCode, deptCode, docCode, false, "", "");
            return Query("selectDoctors", strSql.Append(DocOrder).ToString(), param.ToArray());
        }

        /// <summary>
        /// 科室班次方案中该开始时间的班次类型色点，没有时返回""
        /// </summary>
        public string selectDianIdByTimeAndDeptId(string startTime, string deptId)
        {
            // Uses fixed parameter names because this query has no optional parts.
            return First(Query("selectDianIdByTimeAndDeptId", "SELECT W.DIAN_ID FROM [ARS].[dbo].[WORKSHIFT_TIME] W WITH(NOLOCK)"
                + " JOIN [COMM].[COMM].[DEPARTMENT] D WITH(NOLOCK) ON D.WORKSHIFT_ID=W.WORKSHIFT_ID WHERE D.DEPT_ID=@DEPT_ID AND W.START_TIME=@START_TIME",
                new SqlParameter("@DEPT_ID", deptId), new SqlParameter("@START_TIME", startTime)));
        }

        /// <summary>
        /// 拼音码前缀匹配的未失效科室及医生，ITEM_TYPE 为 DEPT 或 DOC
        /// </summary>
        public DataSet SelectAllDeptByInputCode(string inputCode)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT D.DEPT_ID AS ID, D.DEPT_CODE AS CODE, D.DEPT_NAME AS NAME, D.INPUT_CODE, D.DEPT_ID, D.DEPT_NAME, 'DEPT' AS ITEM_TYPE");
            strSql.Append(" FROM [COMM].[COMM].[DEPARTMENT] D WITH(NOLOCK) WHERE D.FLAG_INVALID=0");
            // This filter and the doctor filter below each add their own parameter, @P0 and @P1,
            // both holding the same pattern.
            And(strSql, param, "D.INPUT_CODE LIKE {0}", inputCode, "{0}%");
            // The second SELECT takes its column names from the first, so ID, CODE and NAME hold
            // user values in these rows.
            strSql.Append(" UNION ALL SELECT DISTINCT U.USER_ID, U.USER_CODE, U.USER_NAME, U.INPUT_CODE, D.DEPT_ID, D.DEPT_NAME, 'DOC'");
            strSql.Append(" FROM [COMM].[COMM].[SYSTEM_USER] SU WITH(NOLOCK)");
            strSql.Append(" JOIN [COMM].[COMM].[USERS] U WITH(NOLOCK) ON U.USER_ID=SU.USER_ID");
            strSql.Append(" JOIN [COMM].[COMM].[DEPARTMENT] D WITH(NOLOCK) ON D.DEPT_ID=SU.DEPT_ID");
            strSql.Append(" WHERE SU.FLAG_INVALID=0 AND U.FLAG_INVALID=0 AND D.FLAG_INVALID=0");
            And(strSql, param, "U.INPUT_CODE LIKE {0}", inputCode, "{0}%");
            // 'DEPT' sorts before 'DOC', so departments come first, and each group is ordered by
            // code.
            return Query("SelectAllDeptByInputCode", strSql.Append(" ORDER BY ITEM_TYPE, CODE").ToString(), param.ToArray());
        }

        /// <summary>
        /// 班次方案中未失效的时间
        /// </summary>
        public DataSet selectAppointTimesCanUse(string workshiftID)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            StringBuilder strSql = new StringBuilder("SELECT WORKSHIFT_ID, DIAN_ID, START_TIME, END_TIME FROM [ARS].[dbo].[WORKSHIFT_TIME] WITH(NOLOCK) WHERE FLAG_INVALID=0");
            // If Given rejects workshiftID, the times of every workshift plan are returned.
            And(strSql, param, "WORKSHIFT_ID={0}", workshiftID);
            return Query("selectAppointTimesCanUse", strSql.Append(" ORDER BY START_TIME").ToString(), param.ToArray());
        }

        /// <summary>
        /// 该科室编号的所有科室（含已失效的）
        /// </summary>
        public DataSet GetAllDeptByDeptCode(string deptCode)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            StringBuilder strSql = new StringBuilder(DeptColumns);
            // Includes invalid departments; if Given rejects deptCode, every department is
            // returned.
            And(strSql, param, "DEPT_CODE={0}", deptCode);
            return Query("GetAllDeptByDeptCode", strSql.Append(" ORDER BY DEPT_ID").ToString(), param.ToArray());
        }

        /// <summary>
        /// 医生（USERS 经 SYSTEM_USER 属于科室与医院）查询；withSchedule 时只取日期范围内有排班（S）的
        /// </summary>
        private static StringBuilder DoctorsSql(List<SqlParameter> param, string hosInputCode, string deptCode, string docCode, bool withSchedule, string startDate, string endDate)
        {
            // Only builds the text and fills the parameters. The caller appends its own conditions
            // and ORDER BY, then runs the query.
            StringBuilder strSql = new StringBuilder();
            // The SCHEDULE join yields one row per matching schedule; DISTINCT collapses these to
            // one row per doctor, department and hospital.
            strSql.Append("SELECT DISTINCT U.USER_ID, U.USER_CODE, U.USER_NAME, U.INPUT_CODE, D.DEPT_ID, D.DEPT_CODE, D.DEPT_NAME, H.HOSPITAL_ID");
            strSql.Append(" FROM [COMM].[COMM].[SYSTEM_USER] SU WITH(NOLOCK)");
            strSql.Append(" JOIN [COMM].[COMM].[USERS] U WITH(NOLOCK) ON U.USER_ID=SU.USER_ID");
            strSql.Append(" JOIN [COMM].[COMM].[DEPARTMENT] D WITH(NOLOCK) ON D.DEPT_ID=SU.DEPT_ID");
            strSql.Append(" JOIN [COMM].[COMM].[HOSPITALS] H WITH(NOLOCK) ON H.HOSPITAL_ID=SU.HOSPITAL_ID");
            if (withSchedule)
            {
                strSql.Append(" JOIN [ARS].[dbo].[SCHEDULE] S WITH(NOLOCK) ON S.DOC_ID=U.USER_ID AND S.DEPT_ID=D.DEPT_ID AND S.HOSPITAL_ID=H.HOSPITAL_ID AND S.FLAG_INVALID=0");
            }
            strSql.Append(" WHERE SU.FLAG_INVALID=0 AND U.FLAG_INVALID=0 AND D.FLAG_INVALID=0");
            And(strSql, param, "H.INPUT_CODE={0}", hosInputCode);
            And(strSql, param, "D.DEPT_CODE={0}", deptCode);
            And(strSql, param, "U.USER_CODE={0}", docCode);
            // These two conditions refer to S, so whenever withSchedule is false the caller must
            // pass dates that Given rejects.
            And(strSql, param, "S.SERVICE_DATE>={0}", startDate);
            And(strSql, param, "S.SERVICE_DATE<={0}", endDate);
            return strSql;
        }

        /// <summary>
        /// 有余号的预约时间；scheduleCondition 为午别或周期条件，其余过滤值有效时才过滤
        /// </summary>
        private DataSet AppointTimes(string method, string scheduleCondition, string scheduleValue, string hosInputCode, string serviceDate, string deptCode, string docCode, string AppointTodayHourLimit, string Source, string SetAppointmentLimitsByType, string TimePoints, string OnlyDeptTimesDeptIdList, string TimeDianType)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT T.TIME_ID, T.SCHEDULE_ID, S.SERVICE_DATE, S.SESSION_CODE, S.CYCLE_ID, T.START_TIME, T.END_TIME, T.DIAN_ID, T.TOTAL_NUM, T.USED_NUM,");
            strSql.Append(" T.TOTAL_NUM-T.USED_NUM AS LEFT_NUM, T.SOURCE, T.LIMIT_TYPE, S.HOSPITAL_ID, D.DEPT_ID, D.DEPT_CODE, D.DEPT_NAME, S.DOC_ID,");
            strSql.Append(" U.USER_CODE AS DOC_CODE, U.USER_NAME AS DOC_NAME");
            strSql.Append(" FROM [ARS].[dbo].[APPOINT_TIME] T WITH(NOLOCK)");
            strSql.Append(" JOIN [ARS].[dbo].[SCHEDULE] S WITH(NOLOCK) ON S.SCHEDULE_ID=T.SCHEDULE_ID");
            strSql.Append(" JOIN [COMM].[COMM].[HOSPITALS] H WITH(NOLOCK) ON H.HOSPITAL_ID=S.HOSPITAL_ID");
            strSql.Append(" JOIN [COMM].[COMM].[DEPARTMENT] D WITH(NOLOCK) ON D.DEPT_ID=S.DEPT_ID");
            // The LEFT JOIN keeps schedules that have no doctor, but a Given docCode filters on
            // U.USER_CODE and so drops them.
            strSql.Append(" LEFT JOIN [COMM].[COMM].[USERS] U WITH(NOLOCK) ON U.USER_ID=S.DOC_ID");
            // Keeps only times with places left; LEFT_NUM is TOTAL_NUM-USED_NUM, so 10 total and 7
            // used gives 3.
            strSql.Append(" WHERE S.FLAG_INVALID=0 AND T.TOTAL_NUM>T.USED_NUM");
            // The caller supplies the condition text, and its value is bound like any other
            // filter.
            And(strSql, param, scheduleCondition, scheduleValue);
            And(strSql, param, "H.INPUT_CODE={0}", hosInputCode);
            And(strSql, param, "S.SERVICE_DATE={0}", serviceDate);
            And(strSql, param, "D.DEPT_CODE={0}", deptCode);
            And(strSql, param, "U.USER_CODE={0}", docCode);
            // Times with a null or empty SOURCE are open to every source; all others are open only
            // to the matching one.
            And(strSql, param, "(ISNULL(T.SOURCE,'')='' OR T.SOURCE={0})", Source);
            And(strSql, param, "T.LIMIT_TYPE={0}", SetAppointmentLimitsByType);
            // Example: with four parameters already listed, "08:00, 09:30" is split and trimmed
            // into T.START_TIME IN (@P4,@P5).
            AndIn(strSql, param, "T.START_TIME IN ({0})", TimePoints);
            // Schedules of the listed departments are kept only when they have no doctor; other
            // departments are unaffected.
            AndIn(strSql, param, "(S.DEPT_ID NOT IN ({0}) OR ISNULL(S.DOC_ID,'')='')", OnlyDeptTimesDeptIdList);
            And(strSql, param, "T.DIAN_ID={0}", TimeDianType);
            if (Given(AppointTodayHourLimit))
            {
                // 当天只取开始时间不早于“数据库当前时间 + N 小时”的；跨过午夜时当天一个不取（"24:00" 大于任何时间）
                DateTime now = Convert.ToDateTime(Query(method, "SELECT GETDATE()").Tables[0].Rows[0][0]);
                // AppointTodayHourLimit must parse as an int. At 08:15 with "2" the bound is
                // "10:15"; at 21:30 with "3" the limit falls on the next day, so "24:00" is used.
                DateTime limit = now.AddHours(int.Parse(AppointTodayHourLimit));
                // START_TIME is compared as text against the HH:mm bound. Rows on any other date
                // pass the first test and are never limited.
                strSql.AppendFormat(" AND (S.SERVICE_DATE<>{0} OR T.START_TIME>={1})", Params(param, now.ToString("yyyy-MM-dd")),
                    Params(param, limit.Date > now.Date ? "24:00" : limit.ToString("HH:mm")));
            }
            // The parameter list holds every value added above, each under the name it was
            // numbered with.
            return Query(method, strSql.Append(" ORDER BY S.SERVICE_DATE, T.START_TIME, T.TIME_ID").ToString(), param.ToArray());
        }


        /// <summary>
        /// 过滤值有效时追加 AND 条件，条件中 {0} 为参数名；pattern 把值变成参数值（如 LIKE 模式）
        /// </summary>
        private static void And(StringBuilder strSql, List<SqlParameter> param, string condition, string value, string pattern = "{0}")
        {
            // Example: value "ab" with pattern "{0}%", when two parameters are already listed,
            // appends " AND INPUT_CODE LIKE @P2" and binds "ab%".
            if (Given(value))
            {
                strSql.Append(" AND ").AppendFormat(condition, Params(param, string.Format(pattern, value)));
            }
        }

        /// <summary>
        /// 逗号分隔的值列表有效时追加 AND 条件，条件中 {0} 为参数列表
        /// </summary>
        private static void AndIn(StringBuilder strSql, List<SqlParameter> param, string condition, string list)
        {
            if (Given(list))
            {
                // Given tests the whole list, so "0" alone skips the filter. Otherwise each
                // comma-separated item is trimmed and bound as its own parameter.
                strSql.Append(" AND ").AppendFormat(condition, Params(param, Array.ConvertAll(list.Split(','), item => item.Trim())));
            }
        }

        /// <summary>
        /// 把每个值加为参数 @P序号，返回 "@P0,@P1…"
        /// </summary>
        private static string Params(List<SqlParameter> param, params string[] values)
        {
            List<string> names = new List<string>();
            foreach (string value in values)
            {
                // Names come from the list's current count, so values added to the same list never
                // reuse a name: with two already listed, a and b become @P2 and @P3.
                names.Add("@P" + param.Count);
                param.Add(new SqlParameter(names[names.Count - 1], value));
            }
            // For that example this returns "@P2,@P3", ready for an IN list or, with one value, a
            // single comparison.
            return string.Join(",", names);
        }

        /// <summary>
        /// 第一行第一列的文本，没有行时返回""
        /// </summary>
        private static string First(DataSet ds)
        {
            // Reads only the first table of the result.
            DataTable table = ds.Tables[0];
            return table.Rows.Count == 0 ? "" : table.Rows[0][0].ToString();
        }
    }
}
