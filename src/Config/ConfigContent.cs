/*
 * Loads configuration key/value pairs from the DRUG config table through a DAL resolved by
 * ClassBuilder, keeps them in a static dictionary, and answers lookups from that cache.
 * GetConfigValue takes a lock and loads the cache on first use. It then tries the key prefixed
 * with the ConfigPreFix app setting, falls back to the bare key, and returns an empty string if
 * neither exists. Init replaces the whole cache each time it runs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZYARSDAL;

namespace Common.Config
{
    /// <summary>
    /// 配置内容,此类从数据库读取配置并缓存
    /// </summary>
    public class ConfigContent
    {
        #region 字段
        /// <summary>
        /// Cached key/value pairs; null means nothing is loaded yet, and GetConfigValue treats that
        /// as the signal to call Init.
        /// </summary>
        static private IDictionary<string, string> configKeyValues = null;
        /// <summary>
        /// Guards the lazy load and every lookup in GetConfigValue.
        /// </summary>
        static private object lockObj = new object();

        /// <summary>
        /// 初始化配置的时间
        /// </summary>
        static private DateTime configInitTime;
        #endregion

        static ConfigContent()
        {
            configKeyValues = null;
        }



        /// <summary>
        /// 检查是否需要初始化配置
        /// </summary>
        /// <returns></returns>
        static private bool IsNeedInitConfig()
        {
            try
            {
                // Returns false on every call, so GetConfigValue reloads only while the cache is
                // null.
                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Prefix read from appSettings by Init; when it is null or empty, only the bare key is
        /// looked up.
        /// </summary>
        static private string _configPreFix;

        /// <summary>
        /// 初始化配置
        /// </summary>
        static public void Init()
        {
            // Stamped before the load starts, so it is set even when the load throws.
            configInitTime = System.DateTime.Now;

            try
            {
                _configPreFix = System.Configuration.ConfigurationManager.AppSettings["ConfigPreFix"];

                IConfigDAL dal = ClassBuilder.GetInstance().GetClass<IConfigDAL>();
                // The table name must be set before GetConfigContent so the DAL reads from that
                // table.
                dal.TableName = ConfigTableName.DRUG;
                IDictionary<string, string> dic = dal.GetConfigContent();
                // Reached only after a successful read; on failure the old cache stays, and if it
                // was still null the next lookup retries the load.
                configKeyValues = dic;
            }
            catch (Exception err)
            {
                throw err;
            }
        }




        /// <summary>
        /// 获取配置项
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        static public string GetConfigValue(string name)
        {
            // The lock is taken manually, so every exit path below has to call Monitor.Exit
            // itself.
            Monitor.Enter(lockObj);

            string value = null;

            string PreFixName = "";

            try
            {
                if (configKeyValues == null || IsNeedInitConfig())
                {
                    Init();
                }
                if (!string.IsNullOrEmpty(_configPreFix))
                {
                    // For example, prefix HOSP1 and name Url give the key HOSP1_Url.
                    PreFixName = _configPreFix + "_" + name;
                }
                if (PreFixName != "")
                {
                    if (configKeyValues.ContainsKey(PreFixName))
                    {
                        value = configKeyValues[PreFixName];
                    }
                }

                // If no prefix is set or the prefixed key is absent, the bare name is tried, so
                // the lookup for HOSP1_Url falls back to Url.
                if (value == null)
                {
                    if (configKeyValues.ContainsKey(name))
                    {
                        value = configKeyValues[name];
                    }
                }

                // A missing key comes back as an empty string, the same as a key stored with an
                // empty value.
                if (value == null)
                {
                    value = "";
                }
            }
            catch (Exception err)
            {
                // The lock is released before rethrowing so later callers are not blocked.
                Monitor.Exit(lockObj);
                throw err;
            }
            Monitor.Exit(lockObj);
            return value;
        }


    }
}
