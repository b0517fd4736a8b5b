/*
 * Thin static wrapper over the application-wide HttpRuntime.Cache.
 */
using System;

using System.Web.Caching;
using System.Web;

namespace Common
{
    /// <summary>
    /// Caching 的摘要说明
    /// </summary>
    public class DataCache
    {
        /// <summary>
        /// 获取数据缓存
        /// </summary>
        /// <param name="CacheKey">键</param>
        public static object GetCache(string CacheKey)
        {
            Cache objCache = HttpRuntime.Cache;
            // Returns null when the key is absent or the item has been evicted.
            return objCache[CacheKey];

        }

        /// <summary>
        /// 设置数据缓存
        /// </summary>
        public static void SetCache(String CacheKey, object objObject)
        {
            Cache objCache = HttpRuntime.Cache;
            // Insert overwrites an existing entry with the same key and sets no expiration or
            // dependency.
            objCache.Insert(CacheKey, objObject);
        }
    }
}
