/*
 * Static helpers that read an ARS configuration value and the current time from ArsConfigDALMSSQL.
 * Each call creates a new ArsConfigDALMSSQL and returns its result unchanged.
 */
using System;

using ZYARSDAL.ARS_CONFIG;

namespace ZYARSBLL
{
    public class ConfigARSForHLHT
    {
        /// <summary>
        /// 配置信息
        /// </summary>
        /// <param name="configName">配置项名</param>
        /// <param name="nodeName">配置节点名</param>
        /// <returns></returns>
        public static string GetConfigValueForValue(string configName, string nodeName)
        {
            ArsConfigDALMSSQL configFun = new ArsConfigDALMSSQL();
            string value = configFun.GetConfigValueForValue(configName, nodeName);
            return value;
        }

        /// <summary>
        /// 取得服务器端的当前时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetDateTimeNow()
        {
            ArsConfigDALMSSQL configFun = new ArsConfigDALMSSQL();
            // The time comes from the data-access layer, not from this process's local clock.
            DateTime now = configFun.GetDateTimeNow();
            return now;
        }
    }
}
