using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations
{
    /// <summary>
    /// Reads every ruleset stored under the parent object and adds the results to the cache with
    /// Model lifetime.
    /// </summary>
    class LoadRulesets : IOperation
    {
        readonly IPlatformWrapper m_ParentObject;
        readonly Cache<IRulesetDA> m_Cache = null;
        string m_CacheName;

        internal LoadRulesets(IPlatformWrapper parentObject, string cacheName)
        {
            m_ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
            m_CacheName = cacheName;
        }

        /// <summary>
        /// This Executes function from IOperation is not used in case of DAL calls to the Database
        /// This is because Navigation will have the informationList and here we just pass the 
        /// Platform and Cache object to the Operation. And using these, we call the DAL.
        /// Hence this object will not be created in case of Get calls.
        /// 
        /// So instead of adding in the API, we are adding it in Operation for Cache creation.
        /// In the Manager we do the event registration.
        /// </summary>
        /// <param name="storageManager"></param>
        /// <param name="informationList"></param>
        /// <returns></returns>
        public object Execute(IStorageAccess storageManager,
            List<TestsuiteInformation> informationList)
        {
            if (storageManager == null)
            {
                throw new ArgumentNullException("storageManager");
            }

            // The list must be non-null, but its entries are never read; the data comes from
            // storageManager.Get.
            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            var daObjects = ConvertUtility.StorageDataToDaObjects(storageManager.Get(m_ParentObject), m_CacheName);

            // Adds to what is already cached; nothing is cleared first.
            m_Cache.AddRange(ConvertUtility.DaObjectsToCacheCollection(daObjects),
                CacheLifetime.Model);

            // Returns the same objects that were placed in the cache.
            return daObjects;
        }
    }
}
