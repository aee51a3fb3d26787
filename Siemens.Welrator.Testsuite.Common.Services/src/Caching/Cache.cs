using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace Siemens.Welrator.Testsuite.Common.Services.Caching
{
    /// <summary>
    /// A cache class completely based on the standard memory cache framework
    /// </summary>
    /// <typeparam name="T">Cache</typeparam>
    public class Cache<T> : IDisposable
    {
        /// <summary>
        /// In memory cache
        /// </summary>
        private readonly MemoryCache m_MemoryCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="Cache{T}"/> class.
        /// Parameterized constructor to initialize the cache  with a specific name
        /// </summary>
        /// <param name="name">Cache name</param>
        internal Cache(string name)
        {
            // Null, whitespace-only and "default" names in any case are rejected. MemoryCache
            // reserves "default", so this check turns that case into a CacheException.
            if (string.IsNullOrEmpty(name?.Trim()) || name.ToLower(System.Globalization.CultureInfo.CurrentCulture) == "default")
            {
                throw new CacheException(CacheException.Operation.Created, "Name is either null or invalid");
            }

            // Each instance owns a separate MemoryCache even when names are equal. CacheProvider
            // is what keeps one instance per name.
            m_MemoryCache = new MemoryCache(name);
        }

        /// <summary>
        /// Gets number of cached items
        /// </summary>
        public long CachedItemsCount
        {
            get
            {
                return m_MemoryCache.GetCount();
            }
        }

        /// <summary>
        /// Gets name of this cache
        /// </summary>
        public string CacheName
        {
            get
            {
                return m_MemoryCache.Name;
            }
        }

        /// <summary>
        /// Gets available size of this cache
        /// </summary>
        public long AvailableCacheSize
        {
            get
            {
                // This is the configured memory limit in bytes, not the free space; it does not
                // shrink as items are added.
                return m_MemoryCache.CacheMemoryLimit;
            }
        }

        /// <summary>
        /// Gets the type of value this cache holds
        /// </summary>
        public Type Type
        {
            get { return typeof(T); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed or not.
        /// </summary>
        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns all cached items in the list
        /// </summary>
        public List<T> Values
        {
            // Builds a new list on every access, so later cache changes are not reflected in it.
            get { return GetAllItems().Values.ToList(); }
        }

        /// <summary>
        /// Initializes the cache with an existing collection
        /// </summary>
        /// <param name="collection">Key/value pairs to be added to the cache</param>
        /// <param name="cacheLifetime">Cache life time</param>
        public void AddRange(IDictionary<string, T> collection, CacheLifetime cacheLifetime = CacheLifetime.Permanent)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            // Items are added one by one. A duplicate or invalid entry throws after the earlier
            // entries have already been stored.
            foreach (KeyValuePair<string, T> value in collection)
            {
                this.Add(value.Key, value.Value, cacheLifetime);
            }
        }

        /// <summary>
        /// Adds an object to the cache with an expiration policy
        /// </summary>
        /// <param name="key">Key associated with the data</param>
        /// <param name="value">Object to store in the cache</param>
        /// <param name="cacheLifetime">Lifetime of the item in the cache</param>
        /// <returns>true on successful add</returns>
        public bool Add(string key, T value, CacheLifetime cacheLifetime = CacheLifetime.Permanent)
        {
            // Validation comes first so that null keys or values never reach MemoryCache.
            this.ValidateParameter(key, value, CacheException.Operation.Added);
            CacheItemPolicy policy = new CacheItemPolicy();
            if (cacheLifetime == CacheLifetime.Temporary)
            {
                // Temporary items expire 5 minutes after being added, measured from the add and
                // not the last access. Permanent items get the default policy, which has no
                // expiration.
                policy.AbsoluteExpiration = DateTimeOffset.UtcNow.AddMinutes(5.0);
            }

            // Duplicates throw, because MemoryCache.Add would only return false and keep the old
            // value.
            if (this.ContainsItem(key))
            {
                throw new CacheException(CacheException.Operation.Added, "Duplicate key found!");
            }

            return m_MemoryCache.Add(key, value, policy);
        }

        /// <summary>
        /// Sets the value associated with the specified key
        /// </summary>
        /// <param name="key">Key of the item that should be set in the cache</param>
        /// <param name="value">Cached item</param>
        public void Set(string key, T value)
        {
            this.ValidateParameter(key, value, CacheException.Operation.Updated);
            CacheItemPolicy policy = new CacheItemPolicy();
            // Set inserts or overwrites, always without expiration, so setting a Temporary item
            // makes it permanent.
            m_MemoryCache.Set(key, value, policy);
        }

        /// <summary>
        /// Removes a key from the cache
        /// </summary>
        /// <param name="key">Key of the item that should be removed from the cache</param>
        /// <returns>Weather or not the requested item could be removed from the cache</returns>
        public bool Remove(string key)
        {
            this.ValidateKey(key, CacheException.Operation.Deleted);

            // A missing key returns false rather than throwing; blank keys still throw through
            // ValidateKey.
            if (!this.ContainsItem(key))
            {
                return false;
            }

            m_MemoryCache.Remove(key);
            return true;
        }

        /// <summary>
        /// Clears the whole cache
        /// </summary>
        public void ClearCache()
        {
            // MemoryCache enumerates a snapshot, so removing entries inside the loop does not
            // break the iteration.
            foreach (KeyValuePair<string, object> item in m_MemoryCache)
            {
                this.Remove(item.Key);
            }
        }

        /// <summary>
        /// Gets the specified value from the cache
        /// </summary>
        /// <param name="key">Unique key identifying the requested item</param>
        /// <returns>Requested object</returns>
        public T this[string key]
        {
            get
            {
                // Missing or expired keys throw CacheException rather than returning default(T).
                if (!ContainsItem(key))
                {
                    throw new CacheException(CacheException.Operation.Loaded, "Key not found!");
                }

                return (T)m_MemoryCache.Get(key);
            }
        }

        /// <summary>
        /// It fetches all the items from the cache and return it as a dictionary
        /// </summary>
        /// <returns>all items cached</returns>
        public IDictionary<string, T> GetAllItems()
        {
            // Returns a snapshot. The cast to T holds because only Add and Set store values, and
            // both take T.
            return m_MemoryCache.ToDictionary(x => x.Key, y => (T)y.Value);
        }

        /// <summary>
        /// Provides if the cache contains the desired item
        /// </summary>
        /// <param name="key">Unique key identifying the requested item</param>
        /// <returns>Weather or not the requested item exists in cache</returns>
        public bool ContainsItem(string key)
        {
            this.ValidateKey(key, CacheException.Operation.Loaded);
            // The key is validated first, so a blank key throws CacheException with Loaded rather
            // than returning false.
            return m_MemoryCache.Contains(key);
        }

        /// <summary>
        /// Validates a key value pair
        /// </summary>
        /// <param name="key">Key to validate</param>
        /// <param name="value">Value to validate</param>
        /// <param name="operation">Operation to be performed on the cache</param>
        private void ValidateParameter(string key, T value, CacheException.Operation operation)
        {
            this.ValidateKey(key, operation);
            this.ValidateValue(value, operation);
        }

        /// <summary>
        /// Validates the cache key
        /// </summary>
        /// <param name="key">Key to validate</param>
        /// <param name="operation">Operation to be performed on the cache</param>
        private void ValidateKey(string key, CacheException.Operation operation)
        {
            // Rejects null, empty and whitespace-only keys. Other keys are used untrimmed, so " a"
            // and "a" are distinct keys.
            if (string.IsNullOrEmpty(key?.Trim()))
            {
                throw new CacheException(operation, "Key is null/empty/has spaces");
            }
        }

        /// <summary>
        /// Validates the cache value
        /// </summary>
        /// <param name="value">Value to validate</param>
        /// <param name="operation">Operation to be performed on the cache</param>
        private void ValidateValue(T value, CacheException.Operation operation)
        {
            // Only null references are rejected; for value types this check never fires.
            if (value == null)
            {
                throw new CacheException(operation, "Value is null");
            }
        }

        /// <summary>
        /// Disposes the cache
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Virtual Dispose Method
        /// </summary>
        /// <param name="dispose">true when called from Dispose</param>
        protected virtual void Dispose(bool dispose)
        {
            // Repeated Dispose calls are no-ops.
            if (this.IsDisposed)
            {
                return;
            }

            m_MemoryCache.Dispose();
            this.IsDisposed = true;
        }
    }
}
