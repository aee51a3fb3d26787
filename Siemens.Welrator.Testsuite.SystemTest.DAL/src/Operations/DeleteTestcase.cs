using System;
using System.Collections.Generic;

using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;

using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Operations
{
    /// <summary>
    /// Defines the <see cref="DeleteTestcase" />
    /// </summary>
    internal class DeleteTestcase : IOperation
    {
        #region fieldss

        /// <summary>
        /// Defines the m_ParentObject
        /// </summary>
        private IPlatformWrapper m_ParentObject;

        /// <summary>
        /// Defines the m_Cache
        /// </summary>
        private readonly Cache<ISystemTestcaseDA> m_Cache;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteTestcase" /> class.
        /// </summary>
        /// <param name="parentObject">The parent platform wrapper object<see cref="IPlatformWrapper" /></param>
        /// <param name="cacheName">The testcase cache obj<see cref="string" /></param>
        internal DeleteTestcase(IPlatformWrapper parentObject, string cacheName)
        {
            if (parentObject == null)
            {
                throw new ArgumentNullException(nameof(parentObject));
            }

            if (cacheName == null)
            {
                throw new ArgumentNullException(nameof(cacheName));
            }

            m_ParentObject = parentObject;
            m_Cache = CacheProvider.Instance.GetCache<ISystemTestcaseDA>(cacheName);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The Execute
        /// </summary>
        /// <param name="storageManager">The storage instances<see cref="IStorageAccess" /></param>
        /// <param name="informationList">The inout parameters from application layer<see cref="List{TestsuiteInformation}" /></param>
        /// <returns>The dlt status<see cref="bool" /></returns>
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            #region check input params

            if (storageManager == null)
            {
                throw new ArgumentNullException(nameof(storageManager));
            }

            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            // Each entry needs a non-blank Id and CommandId and well-formed Data. ParentId is not
            // checked for deletion.
            ValidateInputParameters(informationList);

            #endregion

            // Storage is deleted first, and the cache is touched only after storage reports
            // success.
            var success = storageManager.Delete(m_ParentObject, informationList);

            // if the storage delete fails the cache is left as it is
            if (success is false)
            {
                return false;
            }

            foreach (var result in informationList)
            {
                // Every id is removed from the cache; an id that is not currently cached is skipped.
                m_Cache.Remove(result.Id);
            }

            // True means storage deletion succeeded and no deleted id remains in the cache.
            return true;
        }

        /// <summary>
        /// The ValidateInputParameters
        /// </summary>
        /// <param name="informationList">The testsuite information list<see cref="List{TestsuiteInformation}" /></param>
        /// <exception cref="ArgumentException"></exception>
        private void ValidateInputParameters(List<TestsuiteInformation> informationList)
        {
            var validationUtility = new ValidationUtility();
            var attributeValidationResult = validationUtility.ValidateInformationList(informationList, idCheckRequired: true, isTransactable: true);
            if (!string.IsNullOrEmpty(attributeValidationResult))
            {
                throw new ArgumentException(attributeValidationResult);
            }
        }

        #endregion
    }
}
