using System.Collections.Generic;
using Model.DICT;

namespace ZYARSDAL.DICT
{
    /// <summary>
    /// 省份字典数据访问接口
    /// </summary>
    public interface IProvinceDAL : IDictDAL
    {
        /// <summary>
        /// 按拼音码前缀查询省份列表
        /// </summary>
        /// <param name="inputCode">拼音码</param>
        /// <returns></returns>
        IList<Provinces> SelectProvincesListByPY(string inputCode);
    }
}
