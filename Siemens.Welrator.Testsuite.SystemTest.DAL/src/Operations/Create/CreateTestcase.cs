/*
 * Creates system testcases in storage and records them in a transaction-scoped cache. Execute
 * checks its arguments, hands the information list to a subclass through
 * ProcessTestsuiteInformation, and passes the result with the parent object to the storage
 * access's AddNewObjects. The returned storage data is converted into data-access objects, which
 * are added to the cache fetched by name from CacheProvider and then returned. One subclass gives
 * each entry a generated unique name and default testcase content. The other only validates the
 * imported list and passes it on unchanged.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Operations.Create
{
    using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
    using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
    using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.Entity.Internal;
    using Siemens.Welrator.Testsuite.Common.Resources.Constants;
    using Siemens.Welrator.Testsuite.Common.Services.Caching;
    using Siemens.Welrator.Testsuite.Common.Services.Naming;
    using Siemens.Welrator.Testsuite.Common.Services.Utility;
    using Siemens.Welrator.Testsuite.SystemTest.Common;
    using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
    using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
    using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Create a systemtestcase
    /// </summary>
    internal abstract class CreateTestcase : IOperation
    {
        #region Fields

        /// <summary>
        /// The object under which storage creates the new testcases; every Execute call passes it
        /// to AddNewObjects.
        /// </summary>
        private readonly IPlatformWrapper m_ParentObject;

        private readonly ConvertUtility m_DalConvertUtility;

        #endregion Fields

        #region Properties
        /// <summary>
        /// Fetched once in the constructor; the default-values subclass reads existing names from
        /// it, and Execute adds each new testcase to it.
        /// </summary>
        protected Cache<ISystemTestcaseDA> Cache { get; }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateTestcase"/> class.
        /// </summary>
        /// <param name="parentObject">The parent object of the systemtestcase instance</param>
        /// <param name="cacheName">The cache name</param>
        /// <exception cref="ArgumentNullException">List og"parentObject" or "cacheName" is null</exception>
        protected CreateTestcase(IPlatformWrapper parentObject, string cacheName)
        {
            // cacheName is checked before parentObject, so when both are null the exception names
            // cacheName.
            if (cacheName == null)
            {
                throw new ArgumentNullException(nameof(cacheName));
            }

            m_ParentObject = parentObject ?? throw new ArgumentNullException(nameof(parentObject));

            Cache = CacheProvider.Instance.GetCache<ISystemTestcaseDA>(cacheName);
            m_DalConvertUtility = new ConvertUtility();
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Subclass hook run before any storage call, so an exception thrown here means nothing has
        /// been added to storage or cache.
        /// </summary>
        protected abstract List<TestsuiteInformation> ProcessTestsuiteInformation(IReadOnlyCollection<TestsuiteInformation> informationList);

        /// <summary>
        /// Executes the specified storage manager and information list.
        /// </summary>
        /// <param name="storageManager">The storage manager providing IStorageManager services.</param>
        /// <param name="informationList">The information list describing the systemtestcases to create.</param>
        /// <returns>The created SystemTestcase instances as result.</returns>
        /// <exception cref="ArgumentNullException">List og"storageManager" or "informationList" is null</exception>
        public object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList)
        {
            if (storageManager == null)
            {
                throw new ArgumentNullException(nameof(storageManager));
            }

            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            // Both subclasses validate here and throw ArgumentException on a bad list, before
            // AddNewObjects is reached.
            var processedTestsuiteInformation = ProcessTestsuiteInformation(informationList);

            var storageDataCollection = storageManager.AddNewObjects(m_ParentObject, processedTestsuiteInformation);

            var newTestcases = m_DalConvertUtility.StorageDataToDaObjects(storageDataCollection);

            // The cache entries are built from the same converted objects that are returned, with
            // a lifetime bound to the current transaction.
            Cache.AddRange(m_DalConvertUtility.DaObjectsToCacheCollection(newTestcases), CacheLifetime.TransactionScoped);

            return newTestcases;
        }

        /// <summary>
        /// A new dictionary is built on every call. The ExecutionInfo attribute keys match the
        /// ISystemTestScopeDA property names, and ServerInterfaceType starts as UserDefined.
        /// </summary>
        protected Dictionary<string, object> GenerateDefaultParams(string name)
        {
            // The Name value comes from the caller. The TestcaseData body holds an empty VAR block
            // and one step named "Step name". The MetaInfo sets an empty author and version 0.1,
            // and the ExecutionInfo leaves the target folder and OPC UA address empty.
            var result = new Dictionary<string, object>
            {
                { "Name", name },
                {"Subtype", ApplicationContext.System.ToString() },
                { "TestcaseData", "VAR\r\n\r\nEND_VAR\r\n\r\nSTEP: \"Step name\"\r\n\r\nEND_STEP" },
                { "MetaInfo", "<MetaInfo><Attribute key = \"SchemaVersion\" value=\"16.1.0\" /><Attribute key = \"Author\" value=\"\" /><Attribute key = \"Version\" value=\"0.1\" /><Attribute key = \"Comment\" value=\"\" /></MetaInfo>" },
                { "ApplicationInternalInfo", "<ApplicationInfo><Attribute key=\"FoldingInformation\" value=\"\"/></ApplicationInfo>" },
                {"ExecutionInfo", "<ExecutionInfo>\r\n                                            <Attribute key = \"TargetFolderPath\" value=\"\" />\r\n                                            <Attribute key = \"OpcuaAddress\" value=\"\" />\r\n                                            <Attribute key = \"ServerInterfaceType\" value=\"UserDefined\" />\r\n                                            </ExecutionInfo>" }
            };
            return result;
        }
        #endregion Methods
    }

    internal class CreateTestcaseWithDefaultValues : CreateTestcase
    {
        #region Constructors
        public CreateTestcaseWithDefaultValues(IPlatformWrapper parentObject, string cacheName) : base(parentObject, cacheName)
        {
        }
        #endregion Constructors
        #region Methods
        protected override List<TestsuiteInformation> ProcessTestsuiteInformation(IReadOnlyCollection<TestsuiteInformation> informationList)
        {
            ValidateInputParameters(informationList);

            var oList = new List<TestsuiteInformation>();
            // Snapshot of the names already in the cache; each generated name is appended below,
            // so two entries in the same call cannot receive the same name.
            var takenNames = Cache.Values.Select(x => x.Name).ToList();
            foreach (var information in informationList)
            {
                // Every entry gets a name built from the same default base with "_" as separator,
                // chosen so it is not in takenNames; a name supplied in the entry's data does not
                // feed into this.
                var validName = NameProvider.GiveUniqueName(
                        StringResources.Pnv.Default_SystemTestcaseName,
                        "_",
                        takenNames);

                // The copy keeps the caller's dictionary unmodified when the defaults are merged in.
                var param = information.Data.ToDictionary(x => x.Key, y => y.Value);
                // The defaults, including the generated Name, are added on top of the caller's
                // data; how keys already present are handled depends on this AddRange extension.
                param.AddRange(GenerateDefaultParams(validName));

                takenNames.Add(validName);
                // Only Data is replaced; Id, ParentId, CommandId and UndoDescription are carried
                // over from the input entry.
                oList.Add(new TestsuiteInformation { Data = param, CommandId = information.CommandId, Id = information.Id, ParentId = information.ParentId, UndoDescription = information.UndoDescription });
            }
            return oList;
        }

        private void ValidateInputParameters(IReadOnlyCollection<TestsuiteInformation> informationList)
        {
            ValidationUtility validationUtility = new ValidationUtility();
            // A non-empty message means the list failed validation, and that text becomes the
            // ArgumentException message.
            string errorMessage = validationUtility.ValidateInformationList(informationList, false, false, true);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new ArgumentException(errorMessage);
            }
        }
        #endregion Methods
    }

    internal class CreateTestcaseWithImportedValues : CreateTestcase
    {
        #region Constructors
        public CreateTestcaseWithImportedValues(IPlatformWrapper parentObject, string cacheName) : base(parentObject, cacheName)
        {
        }
        #endregion Constructors
        #region Methods
        protected override List<TestsuiteInformation> ProcessTestsuiteInformation(IReadOnlyCollection<TestsuiteInformation> informationList)
        {
            ValidateInputParameters(informationList);

            // Imported entries keep their own names and content: no uniqueness check against the
            // cache and no defaults. ToList makes a new list holding the same TestsuiteInformation
            // objects.
            return informationList.ToList();
        }

        private void ValidateInputParameters(IReadOnlyCollection<TestsuiteInformation> informationList)
        {
            ValidationUtility validationUtility = new ValidationUtility();
            // Uses the same validation flags as the default-values path, so both creation paths
            // accept the same lists.
            string errorMessage = validationUtility.ValidateInformationList(informationList, false, false, true);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                throw new ArgumentException(errorMessage);
            }
        }
        #endregion Methods
    }
}
