/*
 * Thin wrapper over the application-wide ASP.NET cache, which every request in the process shares:
 * GetCache reads an entry by key, and SetCache inserts one with absolute and sliding expiration
 * and no dependency.
 */
using System;
using System.Web;

namespace Common
{
    /// <summary>
    /// 缓存相关的操作类(ASP.NET 缓存)
    /// </summary>
    public class DataCache
    {
        /// <summary>
        /// 获取当前应用程序指定CacheKey的Cache值，无则为null
        /// </summary>
        public static object GetCache(string CacheKey)
        {
            return HttpRuntime.Cache[CacheKey];
        }

        /// <summary>
        /// 设置当前应用程序指定CacheKey的Cache值
        /// </summary>
        /// <param name="absoluteExpiration">绝对过期时间</param>
        /// <param name="slidingExpiration">可调过期时间，TimeSpan.Zero 为不用</param>
        public static void SetCache(string CacheKey, object objObject, DateTime absoluteExpiration, TimeSpan slidingExpiration)
        {
            // Insert replaces any entry already stored under the same key.
            HttpRuntime.Cache.Insert(CacheKey, objObject, null, absoluteExpiration, slidingExpiration);
        }
    }
}
