using Model;
using System.Data;

namespace Common.DEPT
{
    /// <summary>
    /// Exposes only two of DepartmentBL's queries; the rest need the concrete class.
    /// </summary>
    public interface IDepartmentBL: IBLL
    {
        /// <summary>
        /// 根据科室ID获取科室实体
        /// </summary>
        /// <param name="deptId"></param>
        /// <returns></returns>
        Department GetDepartmentById(string deptId);

        /// <summary>
        /// 根据关键字查询所有未失效科室及医生（拼音码半匹配）
        /// </summary>
        /// <param name="inputCode"></param>
        /// <returns></returns>
        DataSet GetAllDeptByInputCode(string inputCode);

    }
}
