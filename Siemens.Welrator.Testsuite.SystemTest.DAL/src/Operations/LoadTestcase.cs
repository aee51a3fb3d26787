/*
 * Loads the test cases under one parent object from storage, converts them to data-access objects
 * and puts them into a named cache. The constructor resolves the cache by name from the
 * process-wide CacheProvider and keeps the parent. Execute reads all storage data for that parent
 * and converts it with ConvertUtility. It adds the converted entries to the cache with
 * NextUseLifetime and returns the list. Other operations built with the same cache name, such as
 * the update and unique-name operations, look up the entries this adds.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Operations
{
    internal class LoadTestcase : IOperation
    {
        #region Fields

        private readonly IPlatformWrapper m_ParentObject;
        private readonly Cache<ISystemTestcaseDA> m_Cache;

        private readonly ConvertUtility m_DalConvertUtility; 

        #endregion Fields

        internal LoadTestcase(IPlatformWrapper parentObject, string cacheName)
        {
            // The name is checked before the lookup so a null name fails here with a clear
            // argument name.
            if (cacheName == null) throw new ArgumentNullException(nameof(cacheName));
            m_ParentObject = parentObject ?? throw new ArgumentNullException(nameof(parentObject));
            m_Cache = CacheProvider.Instance.GetCache<ISystemTestcaseDA>(cacheName);
            m_DalConvertUtility = new ConvertUtility();
        }

        #region Implementation of IOperation
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            if (storageManager == null) throw new ArgumentNullException(nameof(storageManager));
            // informationList is not read: what gets loaded depends only on the parent object
            // given to the constructor.
            List<IStorageData> storageDataList = storageManager.Get(m_ParentObject);

            List<ISystemTestcaseDA> systemTestcaseDaList =
                m_DalConvertUtility.StorageDataToDaObjects(storageDataList);

            // Cache entries are built from the same converted list that is returned, so the caller
            // and later cache lookups see the same loaded set.
            m_Cache.AddRange(m_DalConvertUtility.DaObjectsToCacheCollection(systemTestcaseDaList),
                CacheLifetime.NextUseLifetime);
            return systemTestcaseDaList;
        }

        #endregion Implementation of IOperation
    }
}
