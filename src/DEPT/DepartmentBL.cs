using ZYARSDAL.COMM;
using ZYUtilTools;
using Model;
using System.Data;

namespace Common.DEPT
{
    /// <summary>
    /// 科室及医生业务逻辑
    /// </summary>
    public class DepartmentBL : AbstractBLL, IDepartmentBL
    {
        public DepartmentBL(HISDataObj hisDataObj) : base(hisDataObj) { }

        public DepartmentBL(ITransfer transfer, HISDataObj hisDataObj): base(transfer, hisDataObj) { }

        /// <summary>
        /// 根据科室编号，获取科室名
        /// </summary>
        /// <param name="deptCode"></param>
        /// <returns></returns>
        public string GetDeptNameByCode(string deptCode)
        {
            // These two lookups pass the instance's transfer so they can join its transaction; the
            // other methods get an instance without it.
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>(transfer);

            return dal.SelectDeptNameByCode(deptCode);
        }

        /// <summary>
        /// 根据科室ID获取科室实体
        /// </summary>
        /// <param name="deptId"></param>
        /// <returns></returns>
        public Department GetDepartmentById(string deptId)
        {
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>(transfer);

            return dal.SelectDepartmentById(deptId);
        }

        /// <summary>
        /// 根据科室的拼音码查询出未失效的科室列表
        /// </summary>
        /// <param name="inputCode"></param>
        /// <param name="DeptName"></param>
        /// <returns></returns>
        public DataSet GetDeptsNotInvalid(string inputCode, string DeptName)
        {
            // Both arguments go straight to the DAL, so handling of empty or null filters is
            // decided there.
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>();
            return dal.selectDeptsNotInvalid(inputCode, DeptName);
        }

        /// <summary>
        /// 查询出未失效的医生列表，按拼音半匹配
        /// </summary>
        /// <param name="hosInputCode">医生拼音码</param>
        /// <param name="deptCode">科室编号</param>
        /// <param name="startDateStr"></param>
        /// <param name="endDateStr"></param>
        /// <param name="sessionCode"></param>
        /// <param name="docCode"></param>
        /// <returns></returns>
        public DataSet GetDocsNotInvalid(string hosInputCode, string startDateStr, string endDateStr, string deptCode, string sessionCode, string docCode, string IsOpenNewMZJH)
        {
            // Dates are passed as strings, so the expected format is set by the DAL query.
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>();

            return dal.selectDocsNotInvalid(hosInputCode, startDateStr, endDateStr, deptCode, sessionCode, docCode, IsOpenNewMZJH);
        }

        /// <summary>
        /// 查询出未失效的医生列表，按拼音半匹配
        /// </summary>
        /// <param name="hosInputCode">医生拼音码</param>
        /// <param name="deptCode">科室编号</param>
        /// <param name="startDateStr"></param>
        /// <param name="endDateStr"></param>
        /// <param name="cycleId"></param>
        /// <param name="docCode"></param>
        /// <returns></returns>
        public DataSet GetDocsNotInvalidForCycleId(string hosInputCode, string startDateStr, string endDateStr, string deptCode, string cycleId, string docCode)
        {
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>();

            return dal.GetDocsNotInvalidForCycleId(hosInputCode, startDateStr, endDateStr, deptCode, cycleId, docCode);
        }

        /// <summary>
        /// 查询出可预约日期与时间
        /// </summary>
        /// <param name="hosInputCode"></param>
        /// <param name="serviceDate"></param>
        /// <param name="deptCode"></param>
        /// <param name="sessionCode"></param>
        /// <param name="docCode"></param>
        /// <param name="AppointTodayHourLimit"></param>
        /// <param name="Source"></param>
        /// <param name="SetAppointmentLimitsByType"></param>
        /// <param name="TimePoints"></param>
        /// <param name="OnlyDeptTimesDeptIdList"></param>
        /// <param name="TimeDianType"></param>
        /// <returns></returns>
        public DataSet GetAppointTimes(string hosInputCode, string serviceDate, string deptCode, string sessionCode, string docCode, string AppointTodayHourLimit, string Source, string SetAppointmentLimitsByType = "-1", string TimePoints = "", string OnlyDeptTimesDeptIdList = "0", string TimeDianType = "")
        {
            // The defaults "-1", "" and "0" are forwarded unchanged when callers omit the trailing
            // arguments.
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>();

            return dal.selectAppointTimes(hosInputCode, serviceDate, deptCode, sessionCode, docCode, AppointTodayHourLimit, Source, SetAppointmentLimitsByType, TimePoints, OnlyDeptTimesDeptIdList, TimeDianType);
        }

        /// <summary>
        /// 查询出可预约日期与时间
        /// </summary>
        /// <param name="hosInputCode"></param>
        /// <param name="serviceDate"></param>
        /// <param name="deptCode"></param>
        /// <param name="cycleId"></param>
        /// <param name="docCode"></param>
        /// <param name="AppointTodayHourLimit"></param>
        /// <param name="Source"></param>
        /// <param name="SetAppointmentLimitsByType"></param>
        /// <param name="TimePoints"></param>
        /// <param name="OnlyDeptTimesDeptIdList"></param>
        /// <param name="TimeDianType"></param>
        /// <returns></returns>
        public DataSet GetAppointTimesForCycleId(string hosInputCode, string serviceDate, string deptCode, string cycleId, string docCode, string AppointTodayHourLimit, string Source, string SetAppointmentLimitsByType = "-1", string TimePoints = "", string OnlyDeptTimesDeptIdList = "0", string TimeDianType = "")
        {
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>();

            return dal.GetAppointTimesForCycleId(hosInputCode, serviceDate, deptCode, cycleId, docCode, AppointTodayHourLimit, Source, SetAppointmentLimitsByType, TimePoints, OnlyDeptTimesDeptIdList, TimeDianType);
        }

        /// <summary>
        /// 根据医生编号，获取医生的真实ID
        /// </summary>
        /// <param name="docCode"></param>
        /// <param name="deptId"></param>
        /// <returns></returns>
        public string GetDocIdByDocCode(string docCode, string deptId)
        {
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>();

            return dal.selectDocIdByDocCode(docCode, deptId);
        }

        /// <summary>
        /// 获取排队挂号状态
        /// </summary>
        /// <param name="hosInputCode"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="dateFlag"></param>
        /// <param name="orderCode"></param>
        /// <param name="patientName"></param>
        /// <param name="cycleId"></param>
        /// <returns></returns>
        public DataSet GetOrdersStatus(string hosInputCode, string startDate, string endDate, string dateFlag, string orderCode, string patientName, string phone, string cardNo, string PatCardCode, decimal cycleId)
        {
            // cycleId is decimal here while the other cycleId overloads take a string.
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>();

            return dal.selectOrdersStatus(hosInputCode, startDate, endDate, dateFlag, orderCode, patientName, phone, cardNo, PatCardCode, cycleId);
        }

        /// <summary>
        /// 查询医生列表
        /// </summary>
        /// <param name="hosInputCode"></param>
        /// <param name="deptCode"></param>
        /// <param name="docCode"></param>
        /// <returns></returns>
        public DataSet GetDoctors(string hosInputCode, string deptCode, string docCode)
        {
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>();

            return dal.selectDoctors(hosInputCode, deptCode, docCode);
        }

        /// <summary>
        /// 获取医院时开始时间获取班次类型色点用于验证是否可取消预约
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="deptId"></param>
        /// <returns></returns>
        public string GetDianIdByTimeAndDeptId(string startTime, string deptId)
        {
            // The returned id is used to decide whether a booking may still be cancelled.
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>();
            return dal.selectDianIdByTimeAndDeptId(startTime, deptId);
        }

        /// <summary>
        /// 根据关键字查询所有未失效科室及医生（拼音码半匹配）
        /// </summary>
        /// <param name="inputCode"></param>
        /// <returns></returns>
        public DataSet GetAllDeptByInputCode(string inputCode)
        {
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>();
            return dal.SelectAllDeptByInputCode(inputCode);
        }

        /// <summary>
        /// 根据班次方案ID,查询可用的时间类型，供医院取消预约判断
        /// </summary>
        /// <param name="workshiftID"></param>
        /// <returns></returns>
        public DataSet GetAppointTimesCanUse(string workshiftID)
        {
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>();
            return dal.selectAppointTimesCanUse(workshiftID);
        }


        /// <summary>
        /// 根据科室编号查询所有科室
        /// </summary>
        /// <param name="deptCode"></param>
        /// <returns></returns>
        public DataSet GetAllDeptByDeptCode(string deptCode)
        {
            IDepartmentDAL dal = GetDALInstance<IDepartmentDAL>();
            return dal.GetAllDeptByDeptCode(deptCode);
        }
    }
}
