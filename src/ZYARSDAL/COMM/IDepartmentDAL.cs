using System.Data;
using Model;

namespace ZYARSDAL.COMM
{
    /// <summary>
    /// 科室、医生、预约时间与预约单数据访问接口
    /// </summary>
    public interface IDepartmentDAL : IDAL
    {
        string SelectDeptNameByCode(string deptCode);

        Department SelectDepartmentById(string deptId);

        DataSet selectDeptsNotInvalid(string inputCode, string DeptName);

        DataSet selectDocsNotInvalid(string hosInputCode, string startDateStr, string endDateStr, string deptCode, string sessionCode, string docCode, string IsOpenNewMZJH);

        DataSet GetDocsNotInvalidForCycleId(string hosInputCode, string startDateStr, string endDateStr, string deptCode, string cycleId, string docCode);

        DataSet selectAppointTimes(string hosInputCode, string serviceDate, string deptCode, string sessionCode, string docCode, string AppointTodayHourLimit, string Source, string SetAppointmentLimitsByType, string TimePoints, string OnlyDeptTimesDeptIdList, string TimeDianType);

        DataSet GetAppointTimesForCycleId(string hosInputCode, string serviceDate, string deptCode, string cycleId, string docCode, string AppointTodayHourLimit, string Source, string SetAppointmentLimitsByType, string TimePoints, string OnlyDeptTimesDeptIdList, string TimeDianType);

        string selectDocIdByDocCode(string docCode, string deptId);

        DataSet selectOrdersStatus(string hosInputCode, string startDate, string endDate, string dateFlag, string orderCode, string patientName, string phone, string cardNo, string PatCardCode, decimal cycleId);

        DataSet selectDoctors(string hosInputCode, string deptCode, string docCode);

        string selectDianIdByTimeAndDeptId(string startTime, string deptId);

        DataSet SelectAllDeptByInputCode(string inputCode);

        DataSet selectAppointTimesCanUse(string workshiftID);

        DataSet GetAllDeptByDeptCode(string deptCode);
    }
}
