/*
 * Page base that turns the ReadCardConfig settings into a script object for card reading.
 * GetReadCardConfig reads the list of wanted card kinds and adds four keyed settings for each
 * kind, then the fixed reader settings. It stores the kind list, the object and both joined by '|'
 * in public fields and returns the joined text.
 */
using System;
using System.Web.UI;

using ZYUtilTools;

namespace Common
{
    /// <summary>
    /// 实现特殊要求的读卡配置情况
    /// </summary>
    public class AbstractReadCardSpecialPage : AbstractOutSubPage
    {
        /// <summary>
        /// Starts as "0"; GetReadCardConfig replaces it with the underscore-separated card kind
        /// list read from config.
        /// </summary>
        public string need = "0";
        public string json = "";

        public string needJson = "";
        public AbstractReadCardSpecialPage()
            : base()
        {


        }

        public string GetReadCardConfig(string needType)
        {
            need = ConfigMZSK.GetConfigValueForValue("ReadCardConfig", needType);
            // Example: a value of "1_2" yields the keys CardType1, ReadType1, Url1 and ShowName1,
            // then the same four keys ending in 2.
            String[] needArray = need.Split('_');

            // Keys are unquoted and values are single-quoted, so the result is a script object
            // literal rather than strict JSON.
            json = "{";
            for (int i = 0; i < needArray.Length; i++)
            {
                json += "CardType" + needArray[i] + ":'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "CardType" + needArray[i]) + "',";
                json += "ReadType" + needArray[i] + ":'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "ReadType" + needArray[i]) + "',";
                json += "Url" + needArray[i] + ":'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "Url" + needArray[i]) + "',";
                json += "ShowName" + needArray[i] + ":'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "ShowName" + needArray[i]) + "',";
            }
            json += "Length:'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "Length") + "',";
            json += "POne:'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "POne") + "',";
            json += "PTwo:'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "PTwo") + "',";
            json += "TotalLength:'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "TotalLength") + "',";
            json += "RIUrl:'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "RICardReaderURL") + "',";
            json += "IsOpenControlInput:'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "IsOpenControlInput") + "',";
            json += "InputTimeLimit:'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "InputTimeLimit") + "',";
            json += "DelSpecialChar:'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "DelSpecialCharFromCardNo") + "',";
            json += "IsOpenManyCards:'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "IsOpenOnePersonManyCards") + "',";
            // This last entry has no trailing comma, so the literal closes without a dangling
            // separator.
            json += "IsOnlyUseRICardReader:'" + ConfigMZSK.GetConfigValueForValue("ReadCardConfig", "IsOnlyUseRICardReader") + "'";
            json += "}";


            // The kind list comes first, so a list of "1_2" gives "1_2|{CardType1:'…',…}".
            needJson = need + "|" + json;

            return needJson;
        }

    }
}
