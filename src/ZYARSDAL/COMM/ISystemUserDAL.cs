using System;
using System.Data;
using Model;

namespace ZYARSDAL.COMM
{
    /// <summary>
    /// 系统用户数据访问接口
    /// </summary>
    public interface ISystemUserDAL : IDAL
    {
        /// <summary>
        /// 根据ID获取系统用户，没有时返回null
        /// </summary>
        SystemUser SelectSystemUserById(string systemUserId);

        /// <summary>
        /// 按条件查询系统用户（flagInvalid、flagSysInvalid：0有效/1失效/2所有）
        /// </summary>
        DataSet SelectSystemUserDsByCompare(string inputStr, string deptId, string deptIds, string roleId, int postTitleId, int userClassId, int flagInvalid, int flagSysInvalid);

        /// <summary>
        /// 科室中自startDate起有排班的医生
        /// </summary>
        DataSet SelectDocInfosInSameDeptByDeptId(string deptId, DateTime startDate);

        /// <summary>
        /// 取得系统用户当前的登录凭据
        /// </summary>
        string GetCurrentTss(string userSysId);

        /// <summary>
        /// 为系统用户生成并保存新的登录凭据
        /// </summary>
        string CreateTSS(string userSysId);
    }
}
