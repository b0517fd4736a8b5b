using System.Collections.Generic;
using Model.DICT;

namespace ZYARSDAL.DICT
{
    /// <summary>
    /// 乡镇字典数据访问接口
    /// </summary>
    public interface ITownDAL : IDictDAL
    {
        /// <summary>
        /// 按拼音码前缀查询乡镇列表
        /// </summary>
        /// <param name="inputCode">拼音码</param>
        /// <returns></returns>
        IList<Town> SelectTownListByPY(string inputCode);
    }
}
