using System;
using System.Collections.Generic;

using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.Create
{
    /// <summary>
    /// This is a base class which handles the create style guide DA objects.
    /// </summary>
    internal abstract class CreateRuleset : IOperation
    {
        #region Member Variables

        /// <summary>
        /// The default meta information of a ruleset
        /// </summary>
        private const string DefaultMetaInfo =
            "<MetaInfo><Attribute key = \"SchemaVersion\" value=\"18.1.1\" /><Attribute key = \"Author\" value=\"\" /><Attribute key = \"Version\" value=\"0.1\" /><Attribute key = \"Comment\" value=\"\" /></MetaInfo>";

        /// <summary>
        /// IPlatformWrapper object representing the parent
        /// </summary>
        private readonly IPlatformWrapper m_ParentObject;

        /// <summary>
        /// The name of the cache
        /// </summary>
        private readonly string m_CacheName;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the cache collection
        /// </summary>
        internal Cache<IRulesetDA> Cache { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Sets the parent and the cache name
        /// </summary>
        /// <param name="parentObject">IPlatformWrapper object representing the parent</param>
        /// <param name="cacheName">Name of the local cache</param>
        protected CreateRuleset(IPlatformWrapper parentObject, string cacheName)
        {
            // The cache is resolved once by name. Every create operation using the same cache name
            // therefore adds to the same collection.
            m_ParentObject = parentObject;
            Cache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName);
            m_CacheName = cacheName;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This is the common method which handles the create style guide DA for all the scenario.
        /// </summary>
        /// <param name="storageManager">IStorageAccess instance using which the underlying storage creation
        ///   will be handled</param>
        /// <param name="informationList">List of information represeting the create style guide DA object</param>
        /// <returns>The object which has been created, returned as an object which will be typecasted to a specific value 
        ///          in DAL layer</returns>
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            // All arguments are checked before processing, so an invalid call touches neither
            // storage nor cache.
            if (storageManager == null)
            {
                throw new ArgumentNullException("storageManager");
            }

            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            // An empty list is rejected instead of creating nothing.
            if (informationList.Count == 0)
            {
                throw new ArgumentException("Input parameter information list is empty");
            }

            //Validation of the Test Suite Information and exposing the information in a core specific way is core specific and hence implemented by child classes
            List<TestsuiteInformation> processedInformation = ProcessTestsuiteInformation(informationList);

            // Storage is written first. If it throws, no DA objects are created and the cache is
            // left unchanged.
            var rulesetStorageList = storageManager.AddNewObjects(m_ParentObject, processedInformation);
            var rulesetDaList = ConvertUtility.StorageDataToDaObjects(rulesetStorageList, m_CacheName);
            var cacheCollection = ConvertUtility.DaObjectsToCacheCollection(rulesetDaList);
            // The objects are cached only after storage creation succeeded, so the cache holds
            // only rulesets that exist in storage.
            this.Cache.AddRange(cacheCollection, Siemens.Welrator.Testsuite.Common.Services.Caching.CacheLifetime.Explicit);
            // The DA list is returned as object. Callers cast it back in the DAL layer.
            return rulesetDaList;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Validates, process and exposes the testsuite information in core specific way.
        /// </summary>
        /// <param name="informationList">List of testsuite information</param>
        /// <returns>List of processed testsuite information</returns>
        protected abstract List<TestsuiteInformation> ProcessTestsuiteInformation(
                                                    IReadOnlyCollection<TestsuiteInformation> informationList);

        #endregion

        #region Internal Methods

        /// <summary>
        /// Generates the default values for the create operation
        /// </summary>
        /// <param name="name">Default name for the ruleset</param>
        /// <returns>Dictionary containing all default params</returns>
        internal Dictionary<string, object> GenerateDefaultParams(string name)
        {   
            // Subtype is always Styleguide, and the SchemaVersion in the default meta information
            // is replaced with GlobalInfo.SchemaVersion. ApplicationInternalInfo and Rules start
            // as empty strings. The imported-values path may replace Rules with an element.
            return new Dictionary<string, object>
                   {
                       {XmlConstants.Name, name},
                       {XmlConstants.Subtype, Siemens.Welrator.Testsuite.Common.Resources.Constants.ApplicationContext.Styleguide.ToString()},
                       {
                           XmlConstants.MetaInfo,
                           ConvertUtility.SetMetaInformation(DefaultMetaInfo,
                                                             XmlConstants.SchemaVersion,
                                                             GlobalInfo.SchemaVersion)
                           },
                       {XmlConstants.ApplicationInternalInfo, string.Empty},
                       { XmlConstants.Rules, string.Empty }
                   };
        }

        #endregion
    }
}
