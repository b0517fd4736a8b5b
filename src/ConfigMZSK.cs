/*
 * Caches the MZSK configuration table in memory, mapping each configuration name to a dictionary
 * of node names and their text, and loads it on the first lookup. Init reads every configuration's
 * XML, takes each child of /root as a key/value pair, and swaps in the whole cache at the end. All
 * members share one monitor. Monitors are re-entrant, so the getters can call Init while already
 * holding it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ZYARSDAL;

namespace Common
{
    /// <summary>
    /// 配置信息， 手术室系统使用
    /// </summary>
    public class ConfigMZSK
    {
        /// <summary>
        /// Null until Init succeeds; afterwards it is replaced as a whole by later Init calls
        /// rather than changed in place.
        /// </summary>
        static Dictionary<string, Dictionary<string, string>> configKeyValues = null;
        private static object lockObj;
        static ConfigMZSK()
        {
            configKeyValues = null;
            lockObj = new object();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init()
        {
            System.Threading.Monitor.Enter(lockObj);
            try
            {
                IConfigDAL configFun = ClassBuilder.GetInstance().GetClass<IConfigDAL>();
                configFun.TableName = ConfigTableName.MZSK;
                IDictionary<string, XmlDocument> configAll = configFun.SelectAllConfigs();
                // The new cache is built in this local dictionary first, so a failure part-way
                // leaves the previous cache untouched.
                Dictionary<string, Dictionary<string, string>> all = new Dictionary<string, Dictionary<string, string>>(20);

                foreach (var configDoc in configAll)
                {

                    Dictionary<string, string> keyValues = new Dictionary<string, string>();
                    // Every configuration needs a /root element; otherwise rootNode is null and
                    // Init throws.
                    XmlNode rootNode = configDoc.Value.SelectSingleNode("/root");
                    for (int i = 0; i < rootNode.ChildNodes.Count; i++)
                    {
                        // Every child node counts, keyed by its Name, and a repeated name throws
                        // ArgumentException from Add; <root><Port> 80 </Port></root> gives Port
                        // mapped to " 80 ".
                        keyValues.Add(rootNode.ChildNodes[i].Name, rootNode.ChildNodes[i].InnerText);
                    }
                    all.Add(configDoc.Key,keyValues);
                }
                configKeyValues = all;
            }
            catch (Exception ex)
            {
                // The monitor is released before rethrowing, so later callers are not blocked.
                System.Threading.Monitor.Exit(lockObj);
                throw ex;
            }
            System.Threading.Monitor.Exit(lockObj);
        }



        /// <summary>
        /// 根据提供的配置名称返回整个配置信息
        /// </summary>
        /// <param name="name">配置项名称</param>
        /// <returns>如果没有是返回null</returns>
        public static IDictionary<string, string> GetConfigValue(string name)
        {
            System.Threading.Monitor.Enter(lockObj);
            IDictionary<string, string> result = null;
            try
            {
                // A failed Init leaves the cache null, so each later call retries the load.
                if (configKeyValues == null)
                {
                    Init();
                }
                      if(configKeyValues.ContainsKey (name))
                      {
                          // Returns the cached dictionary itself, so any change the caller makes
                          // alters the cache.
                          result = configKeyValues[name];
                      }
            }
            catch (Exception ex)
            {
                System.Threading.Monitor.Exit(lockObj);
                throw ex;
            }
            System.Threading.Monitor.Exit(lockObj);
            return result;
        }

        /// <summary>
        /// 根据配置名， 配置节点名返回配置节点值
        /// </summary>
        /// <param name="name">配置项名</param>
        /// <param name="nodeName">配置节点名</param>
        /// <returns>如果没有返回空串""</returns>
        public static string GetConfigValueForValue(string name, string nodeName)
        {
            System.Threading.Monitor.Enter(lockObj);
            string result = "";
            try
            {
                if (configKeyValues == null)
                {
                    Init();
                }
                if (configKeyValues.ContainsKey(name))
                {
                    IDictionary<string, string> item = configKeyValues[name];
                    if (item.ContainsKey(nodeName))
                    {
                        result = item[nodeName];
                    }
                }
            }
            catch (Exception ex)
            {
                System.Threading.Monitor.Exit(lockObj);
                throw ex;
            }
            System.Threading.Monitor.Exit(lockObj);

            // A missing name or node yields ""; values that are found are trimmed, so " 80 "
            // becomes "80".
            return result.Trim();
        }

    }
}
