// 替身（stand-in）：代替外部工具库 ZYUtilTools，只含本项目调用的成员。
using System;

namespace ZYUtilTools
{
    /// <summary>
    /// 一次请求的上下文：操作日期、科室、医院、用户与工作站。
    /// </summary>
    public class HISDataObj
    {
        /// <summary>
        /// 以操作日期构造上下文。
        /// </summary>
        public HISDataObj(DateTime operateDate)
        {
            OperateDate = operateDate;
        }

        /// <summary>操作日期。</summary>
        public DateTime OperateDate { get; }

        /// <summary>科室编号。</summary>
        public string DeptId { get; set; }

        /// <summary>医院编号。</summary>
        public string HospitalId { get; set; }

        /// <summary>用户系统编号。</summary>
        public string UserSysId { get; set; }

        /// <summary>工作站编号。</summary>
        public int WorkStationId { get; set; }
    }
}
