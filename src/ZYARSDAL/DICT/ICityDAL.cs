using System.Collections.Generic;
using Model.DICT;

namespace ZYARSDAL.DICT
{
    /// <summary>
    /// 区县字典数据访问接口
    /// </summary>
    public interface ICityDAL : IDictDAL
    {
        /// <summary>
        /// 按拼音码前缀查询区县列表
        /// </summary>
        /// <param name="inputCode">拼音码</param>
        /// <returns></returns>
        IList<City> SelectCityListByPY(string inputCode);
    }
}
