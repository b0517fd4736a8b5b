/*
 * Business object for system user lookups. Each method resolves the system user data-access class
 * with the transfer held by AbstractBLL and returns its result unchanged. AbstractSubPage.OnInit
 * uses GetSystemUserById to turn the userSysId query value into a user.
 */
using System;

using Model;
using Common.DataBase;
using ZYARSDAL.COMM;
using System.Data;
using ZYARSDAL;
using ZYUtilTools;

namespace Common
{
    public class SystemUserBL : AbstractBLL, ISystemUserBL
    {

        public SystemUserBL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
        }

        public SystemUserBL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        {
        }

        /// <summary>
        /// Returns whatever the data layer gives. AbstractSubPage treats a null result as an
        /// unknown user and clears its id.
        /// </summary>
        public SystemUser GetSystemUserById(String systemUserId)
        {
            ISystemUserDAL sysDAL = GetDALInstance<ISystemUserDAL>(transfer);
            return sysDAL.SelectSystemUserById(systemUserId);
        }

        /// <summary>
        /// 获取医监医护人员一览
        /// </summary>
        /// <param name="inputStr">用户输入项</param>
        /// <param name="deptId">科室ID</param>
        /// <param name="deptIds">科室ID列表</param>
        /// <param name="roleId">用户角色ID</param>
        /// <param name="postTitleId">用户职位ID</param>
        /// <param name="userClassId">用户分类ID</param>
        /// <param name="flagInvalid">用户属性（0有效/1失效/2所有）</param>
        /// <param name="flagSysInvalid">系统账号属性（0有效/1失效/2所有）</param>
        /// <returns></returns>
        public DataSet GetSystemUserDsByCompare(String inputStr, String deptId, string deptIds, String roleId, int postTitleId, int userClassId, int flagInvalid, int flagSysInvalid)
        {
            // No filter is checked or given a default here; every argument reaches the data layer
            // as passed.
            ISystemUserDAL sysDAL = GetDALInstance<ISystemUserDAL>(transfer);
            return sysDAL.SelectSystemUserDsByCompare(inputStr, deptId, deptIds, roleId, postTitleId, userClassId, flagInvalid, flagSysInvalid);
        }

        /// <summary>
        /// 通过医生科室ID获取本科室医生一览
        /// </summary>
        /// <param name="deptId">科室ID</param>
        /// <param name="startDate">之间点</param>
        /// <returns></returns>
        public DataSet GetDocInfosInSameDeptByDeptId(String deptId, DateTime startDate)
        {
            // startDate is passed through unchanged, together with the department id.
            ISystemUserDAL sysDAL = GetDALInstance<ISystemUserDAL>(transfer);
            return sysDAL.SelectDocInfosInSameDeptByDeptId(deptId, startDate);
        }
    }
}
