/*
 * Seeds PROVINCE, CITY and TOWN once. It then checks the XML option lists DictBLL writes into an
 * HttpResponse, the dictionary objects GetDict returns, and the pinyin helpers.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web;
using Common.DICT;
using Model.DICT;
using Xunit;
using ZYARSDAL.DICT;
using ZYUtilTools;

namespace Common.Tests
{
    public class DictTests
    {
        static DictTests()
        {
            // Rows go in as b, a, c with mixed-case input codes. The expected a-before-b order
            // shows results are not in insertion order, and "D5QA" finding "d5qa" shows the prefix
            // match ignores case.
            foreach (string table in new[] { "PROVINCE", "CITY", "TOWN" })
            {
                Db.Insert("[COMM].[COMM].[" + table + "]", table + "_ID", "d5b", table + "_NAME", table + "B", "INPUT_CODE", "D5QB");
                Db.Insert("[COMM].[COMM].[" + table + "]", table + "_ID", "d5a", table + "_NAME", table + "A", "INPUT_CODE", "d5qa");
                Db.Insert("[COMM].[COMM].[" + table + "]", table + "_ID", "d5c", table + "_NAME", table + "C", "INPUT_CODE", "d5x");
            }
        }

        /// <summary>
        /// Mono 首次构造 HttpResponse 时把 ConfigurationManager 换成读 Web.config 的配置系统（这里没有，appSettings 全空），构造后换回
        /// </summary>
        private static string Write(Action<HttpResponse> write)
        {
            // This needs a runtime with that private static field. If it is missing, GetField
            // returns null and GetValue throws.
            FieldInfo system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object saved = system.GetValue(null);
            StringWriter writer = new StringWriter();
            HttpResponse response = new HttpResponse(writer);
            system.SetValue(null, saved);
            write(response);
            return writer.ToString();
        }

        [Fact]
        public void SearchBoxesListItemsByInputCodePrefix()
        {
            DictBLL bll = new DictBLL(new HISDataObj(DateTime.Now));
            // The XML header is written with a space before "?>".
            string head = "<?xml version=\"1.0\" ?><complete><option value=\"d5a\">";
            Assert.Equal(head + "PROVINCEA</option><option value=\"d5b\">PROVINCEB</option></complete>",
                Write(r => bll.GetProvince(r, "d5q")));
            Assert.Equal(head + "CITYA</option></complete>", Write(r => bll.GetCity(r, "D5QA")));
            // With no match, an empty complete element is still written.
            Assert.Equal("<?xml version=\"1.0\" ?><complete></complete>", Write(r => bll.GetTown(r, "d5z")));
            Assert.Contains("<option value=\"d5c\">TOWNC</option>", Write(r => bll.GetTown(r, "")));
        }

        [Fact]
        public void GetDictGivesDictionaryWithContext()
        {
            HISDataObj his = new HISDataObj(DateTime.Now);
            DictBLL bll = new DictBLL(his);
            // Whatever the Transfer argument, absent or null, the returned DAL carries the very
            // HisDataObj given to DictBLL.
            IDictDAL dict = bll.GetDict(HisDictType.Province);
            Assert.Same(his, dict.HisDataObj);
            Assert.Equal("PROVINCEC", ((IProvinceDAL)dict).SelectProvincesListByPY("d5x")[0].ProvinceName);
            dict = bll.GetDict(HisDictType.City, new Transfer());
            Assert.Same(his, dict.HisDataObj);
            Assert.Equal("CITYC", ((ICityDAL)dict).SelectCityListByPY("d5x")[0].CityName);
            IList<Town> towns = ((ITownDAL)bll.GetDict(HisDictType.Town, null)).SelectTownListByPY("d5x");
            Assert.Equal("d5c", towns[0].TownId);
        }

        [Fact]
        public void PinyinCodes()
        {
            Db.Insert("[COMM].[COMM].[PY_DICT]", "PY_CHAR", "甲", "PY_CODE", "jia");
            Db.Insert("[COMM].[COMM].[PY_DICT]", "PY_CHAR", "乙", "PY_CODE", "yi");
            // Each known character appears once, and the unknown "x" is omitted.
            Assert.Equal(new Dictionary<string, string> { { "乙", "yi" }, { "甲", "jia" } }, PYUtil.GetCodeByChar("乙x甲乙"));
            Assert.Empty(PYUtil.GetCodeByChar(""));
            // The single-code form keeps every character, "x" included, capitalising each syllable
            // (YixJiaYi, short form YxJY). GetCodeByString drops "x" and the repeated 乙 and
            // upper-cases the result (YIJIA, YJ).
            Assert.Equal(new[] { "YixJiaYi", "YxJY" }, PYUtil.GetSingleCodeByString("乙x甲乙"));
            Assert.Equal(new[] { "YIJIA", "YJ" }, PYUtil.GetCodeByString("乙x甲乙"));
        }
    }
}
