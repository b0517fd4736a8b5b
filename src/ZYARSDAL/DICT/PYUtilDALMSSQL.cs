/*
 * Looks up pinyin codes for Chinese characters in the PY_DICT table. GetCodeByChar removes
 * duplicate characters from the input and binds each one as its own parameter in a single IN
 * query. It then returns the characters that were found, inserted in the order they first appear.
 * GetSingleCodeByString calls it once, then walks the original string to build a full code and an
 * initials code, passing unmatched characters through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using ZYUtilTools;

namespace ZYARSDAL.DICT
{
    /// <summary>
    /// 拼音编码数据访问类（表 PY_DICT）
    /// </summary>
    public class PYUtilDALMSSQL : AbstractDALMSSQL, IPYUtilDAL
    {
        public PYUtilDALMSSQL() { }

        public PYUtilDALMSSQL(ITransfer transfer) : base(transfer) { }

        /// <summary>
        /// Gives a new instance bound to the given transfer; the parameterless Clone below gives an
        /// unbound one.
        /// </summary>
        public override IDAL Clone(ITransfer transfer)
        {
            return new PYUtilDALMSSQL(transfer);
        }

        public override object Clone()
        {
            return new PYUtilDALMSSQL();
        }

        /// <summary>
        /// 获取每个字符的拼音编码（key：汉字，value：拼音编码），按字符在串中首次出现的顺序；
        /// 字典中没有的字符不返回
        /// </summary>
        /// <param name="characters">汉字</param>
        /// <returns></returns>
        public Dictionary<string, string> GetCodeByChar(string characters)
        {
            // chars keeps the first-appearance order, and the parameters are numbered in that same
            // order, so "ABA" yields @C0='A' and @C1='B'. A null string throws here, because
            // foreach cannot enumerate null.
            List<string> chars = new List<string>();
            List<SqlParameter> param = new List<SqlParameter>();
            foreach (char c in characters)
            {
                if (!chars.Contains(c.ToString()))
                {
                    chars.Add(c.ToString());
                    param.Add(new SqlParameter("@C" + param.Count, c.ToString()));
                }
            }
            Dictionary<string, string> result = new Dictionary<string, string>();
            // Empty input returns an empty dictionary without touching the database, which also
            // avoids building an empty IN () list.
            if (chars.Count == 0)
            {
                return result;
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT PY_CHAR, PY_CODE FROM [COMM].[COMM].[PY_DICT] WITH(NOLOCK) WHERE PY_CHAR IN (");
            strSql.Append(string.Join(",", param.ConvertAll(p => p.ParameterName))).Append(")");
            Dictionary<string, string> codes = new Dictionary<string, string>();
            foreach (DataRow row in Query("GetCodeByChar", strSql.ToString(), param.ToArray()).Tables[0].Rows)
            {
                // If PY_DICT holds more than one row for a character, the last row read overwrites
                // the earlier ones.
                codes[row["PY_CHAR"].ToString()] = row["PY_CODE"].ToString();
            }
            // The result is filled by walking chars rather than the rows, so insertion follows the
            // input order, and characters with no row are left out.
            foreach (string c in chars)
            {
                string code;
                if (codes.TryGetValue(c, out code))
                {
                    result.Add(c, code);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取字符串的完整编码与首编码：
        /// 第一个为完整编码，每个编码首字符大写；第二个为首编码，每个字符大写；
        /// 字典中没有的字符原样保留
        /// </summary>
        /// <param name="characters">汉字</param>
        /// <returns></returns>
        public string[] GetSingleCodeByString(string characters)
        {
            Dictionary<string, string> codes = GetCodeByChar(characters);
            StringBuilder sbInputCode = new StringBuilder();
            StringBuilder sbFirstCode = new StringBuilder();
            foreach (char c in characters)
            {
                string code;
                if (codes.TryGetValue(c.ToString(), out code))
                {
                    // Each code gets only its first letter upper-cased, so the codes "bei" and
                    // "jing" give "BeiJing" and "BJ". code[0] requires every stored code to be
                    // non-empty.
                    sbInputCode.Append(char.ToUpper(code[0])).Append(code.Substring(1));
                    sbFirstCode.Append(char.ToUpper(code[0]));
                }
                else
                {
                    // A character with no PY_DICT row is copied unchanged into both results, so
                    // the two strings can mix codes and raw characters.
                    sbInputCode.Append(c);
                    sbFirstCode.Append(c);
                }
            }
            // Index 0 holds the full code and index 1 holds the initials.
            return new string[] { sbInputCode.ToString(), sbFirstCode.ToString() };
        }
    }
}
