using System.Collections.Generic;

namespace ZYARSDAL.DICT
{
    /// <summary>
    /// 拼音编码数据访问接口
    /// </summary>
    public interface IPYUtilDAL : IDAL
    {
        /// <summary>
        /// 获取每个字符的拼音编码（key：汉字，value：拼音编码）
        /// </summary>
        Dictionary<string, string> GetCodeByChar(string characters);

        /// <summary>
        /// 获取字符串的完整编码与首编码
        /// </summary>
        string[] GetSingleCodeByString(string characters);
    }
}
