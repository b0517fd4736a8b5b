using System.Data;
using Model;

namespace ZYARSDAL.COMM
{
    /// <summary>
    /// 科室、医生、预约时间与预约单数据访问接口
    /// </summary>
    public interface IDepartmentDAL : IDAL
    {
        /// <summary>
        /// 根据科室编号取科室名
        /// </summary>
        string SelectDeptNameByCode(string deptCode);

        /// <summary>
        /// 根据科室ID取科室实体
        /// </summary>
        Department SelectDepartmentById(string deptId);

        /// <summary>
        /// 未失效的科室（拼音码前缀、科室名）
        /// </summary>
        DataSet selectDeptsNotInvalid(string inputCode, string DeptName);

        /// <summary>
        /// 日期范围内有排班的未失效医生
        /// </summary>
        DataSet selectDocsNotInvalid(string hosInputCode, string startDateStr, string endDateStr, string deptCode, string sessionCode, string docCode, string IsOpenNewMZJH);

        /// <summary>
        /// 日期范围内有排班的未失效医生（按排班周期）
        /// </summary>
        DataSet GetDocsNotInvalidForCycleId(string hosInputCode, string startDateStr, string endDateStr, string deptCode, string cycleId, string docCode);

        /// <summary>
        /// 有余号的可预约时间
        /// </summary>
        DataSet selectAppointTimes(string hosInputCode, string serviceDate, string deptCode, string sessionCode, string docCode, string AppointTodayHourLimit, string Source, string SetAppointmentLimitsByType, string TimePoints, string OnlyDeptTimesDeptIdList, string TimeDianType);

        /// <summary>
        /// 有余号的可预约时间（按排班周期）
        /// </summary>
        DataSet GetAppointTimesForCycleId(string hosInputCode, string serviceDate, string deptCode, string cycleId, string docCode, string AppointTodayHourLimit, string Source, string SetAppointmentLimitsByType, string TimePoints, string OnlyDeptTimesDeptIdList, string TimeDianType);

        /// <summary>
        /// 根据医生编号取医生ID
        /// </summary>
        string selectDocIdByDocCode(string docCode, string deptId);

        /// <summary>
        /// 预约单状态
        /// </summary>
        DataSet selectOrdersStatus(string hosInputCode, string startDate, string endDate, string dateFlag, string orderCode, string patientName, string phone, string cardNo, string PatCardCode, decimal cycleId);

        /// <summary>
        /// 医生列表
        /// </summary>
        DataSet selectDoctors(string hosInputCode, string deptCode, string docCode);

        /// <summary>
        /// 科室班次中该开始时间的色点ID
        /// </summary>
        string selectDianIdByTimeAndDeptId(string startTime, string deptId);

        /// <summary>
        /// 拼音码前缀匹配的未失效科室及医生
        /// </summary>
        DataSet SelectAllDeptByInputCode(string inputCode);

        /// <summary>
        /// 班次方案中可用的时间
        /// </summary>
        DataSet selectAppointTimesCanUse(string workshiftID);

        /// <summary>
        /// 根据科室编号查询科室
        /// </summary>
        DataSet GetAllDeptByDeptCode(string deptCode);
    }
}
