using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZYARSDAL;
using ZYARSDAL.DICT;

namespace Common.DICT
{
    public class PYUtil
    {
        /// <summary>
        /// 获取字符的编码
        /// </summary>
        /// <param name="characters">汉字</param>
        /// <returns>key:汉字，value：拼音编码</returns>
        public static Dictionary<string, string> GetCodeByChar(string characters)
        {
            IPYUtilDAL dal = ClassBuilder.GetInstance().GetClass<IPYUtilDAL>();
            return dal.GetCodeByChar(characters);
        }

        /// <summary>
        /// 获取字符串每个字的编码,
        /// 第一个数组为完整编码，每个编码首字符大写
        /// 第二个数组为首编码，首编码中每个字符大写
        /// </summary>
        /// <param name="charcters"></param>
        /// <returns></returns>
        public static string[] GetSingleCodeByString(string charcters)
        {
            IPYUtilDAL dal = ClassBuilder.GetInstance().GetClass<IPYUtilDAL>();
            return dal.GetSingleCodeByString(charcters);
        }

        /// <summary>
        /// 获取串的拼音编码
        /// </summary>
        public static string[] GetCodeByString(string str)
        {
            // The results come back in the dictionary's enumeration order, and a repeated
            // character appears only once because keys are unique.
            Dictionary<string, string> dic = GetCodeByChar(str);
            StringBuilder sbInputCode = new StringBuilder();
            StringBuilder sbFirstCode = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in dic)
            {
                string value = kv.Value.ToUpper();

                sbInputCode.Append(value);
                sbFirstCode.Append(value.Substring(0, 1));
            }
            // Index 0 holds the joined codes and index 1 their first letters, e.g. yi and jia give
            // YIJIA and YJ.
            return new string[] { sbInputCode.ToString(), sbFirstCode.ToString() };
        }
    }
}
