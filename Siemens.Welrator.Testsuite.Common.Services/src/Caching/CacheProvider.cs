using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Services.Caching
{
    /// <summary>
    /// It represents CacheProvider
    /// </summary>
    public class CacheProvider
    {
        #region Members

        /// <summary>
        /// Managage all the cache instances
        /// </summary>
        private Dictionary<string, object> m_CacheDictionary;

        /// <summary>
        /// Gets single instance of this <see cref="CacheProvider"/> class
        /// </summary>
        public static CacheProvider Instance { get => m_Instance ?? (m_Instance = new CacheProvider()); }

        /// <summary>
        /// Single instance
        /// </summary>
        private static CacheProvider m_Instance = null;
        #endregion

        /// <summary>
        /// Prevents a default instance of the <see cref="CacheProvider"/> class from being created.
        /// </summary>
        private CacheProvider()
        {
            m_CacheDictionary = new Dictionary<string, object>();
        }

        /// <summary>
        /// Gets an instance of cache for a specific cache name
        /// </summary>
        /// <typeparam name="T">Generic Type</typeparam>
        /// <param name="cacheName">Cache name</param>
        /// <returns>Cache instance</returns>
        public Cache<T> GetCache<T>(string cacheName)
        {
            // Keeps one cache per name. A later request must use the same T as the first one, or
            // the cast throws InvalidCastException. A null name throws ArgumentNullException.
            if(m_CacheDictionary.ContainsKey(cacheName))
            {
                return (Cache<T>) m_CacheDictionary[cacheName];
            }
            // Names that Cache rejects throw CacheException here, and nothing is registered.
            Cache<T> newCache = new Cache<T>(cacheName);
            m_CacheDictionary.Add(cacheName, newCache);
            return newCache;
        }

        /// <summary>
        /// Dispose all the cached objects
        /// </summary>
        public void DisposeAll()
        {
            // Every cache is disposed, then the registry is cleared. Later GetCache calls create
            // new caches, and references handed out earlier point to disposed ones.
            foreach(KeyValuePair<string, object> iterator in m_CacheDictionary)
            {
                ((IDisposable)(iterator.Value)).Dispose();
            }
            m_CacheDictionary.Clear();
        }
    }
}
