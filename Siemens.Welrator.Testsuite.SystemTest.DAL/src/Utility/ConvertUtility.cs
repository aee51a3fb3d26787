using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.SystemTest.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.SystemTest.DAL.DataAccess;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Utility
{
    /// <summary>
    /// Defines the <see cref="ConvertUtility" /> helper will have the data conversion logic
    /// </summary>
    internal class ConvertUtility
    {
        #region Internal Methods

        /// <summary>
        /// The StorageDataToDaObjects
        /// </summary>
        /// <param name="storageDataCollection">The storage data collection<see cref="List{IStorageData}" /></param>
        /// <returns>Storage to DA data<see cref="List{ISystemTestcaseDA}" /></returns>
        internal List<ISystemTestcaseDA> StorageDataToDaObjects(List<IStorageData> storageDataCollection)
        {
            #region check input parameters

            // A null collection throws, but an empty one yields an empty list.
            if (storageDataCollection == null)
            {
                throw new ArgumentNullException(nameof(storageDataCollection));
            }

            #endregion

            var testDaList = new List<ISystemTestcaseDA>();
            // The conversion is all-or-nothing: the first record that fails validation throws, and
            // no partial list is returned.
            foreach (IStorageData storageData in storageDataCollection)
            {
                var testcaseDa = StorageDataToDaObject(storageData);
                testDaList.Add(testcaseDa);
            }

            return testDaList;
        }

        /// <summary>
        /// The DaObjectsToCacheCollection converts the da objects to dictionary
        /// </summary>
        /// <param name="daCollection">The da Collection<see cref="List{ISystemTestcaseDA}" /></param>
        /// <returns><see cref="Dictionary{string, ISystemTestcaseDA}" /></returns>
        internal Dictionary<string, ISystemTestcaseDA> DaObjectsToCacheCollection(List<ISystemTestcaseDA> daCollection)
        {
            #region validate input parameters

            if (daCollection == null)
            {
                throw new ArgumentNullException(nameof(daCollection));
            }

            #endregion

            var cacheCollection = new Dictionary<string, ISystemTestcaseDA>();
            foreach (var da in daCollection)
            {
                // Dictionary.Add throws ArgumentException on a duplicate Id, so ids in the input
                // must be unique.
                cacheCollection.Add(da.Id, da);
            }

            return cacheCollection;
        }

        /// <summary>
        /// The ConvertStorageDataToScopeDa
        /// </summary>
        /// <param name="storageObjects">The storage objects<see cref="List{IBaseScopeStorageData}" /></param>
        /// <param name="testcaseId">The testcase id<see cref="string" /></param>
        /// <returns>The converted SPL data<see cref="List{ISystemTestScopeDA}" /></returns>
        internal List<ISystemTestScopeDA> ConvertStorageDataToScopeDa(List<IBaseScopeStorageData> storageObjects, string testcaseId)
        {
            // incase if there no SPL available nothing todo
            if (storageObjects == null)
            {
                // Null input gives null, while an empty list gives an empty list. A null result
                // passed on to SystemTestcaseDA makes its constructor throw ArgumentNullException.
                return null;
            }

            var scopeDataList = new List<ISystemTestScopeDA>();

            foreach (var splStorageData in storageObjects)
            {
                // Every entry must implement IScopeStorageData, and the first one that does not
                // aborts the conversion. The exception text is only the variable name.
                if (!(splStorageData is IScopeStorageData stStorageData))
                {
                    throw new InvalidCastException(nameof(stStorageData));
                }

                // Each scope is tagged with the id of its owning testcase.
                var scopeData = new SystemTestScopeDA(
                                                 testcaseId,
                                                 stStorageData.OpcuaAddress,
                                                 stStorageData.TargetFolderPath,
                                                 stStorageData.ServerInterfaceType);
                scopeDataList.Add(scopeData);
            }

            return scopeDataList;
        }

        /// <summary>
        /// The SetMetaInformation
        /// </summary>
        /// <param name="metaAttributeInformation">The meta attribute information<see cref="string" /></param>
        /// <param name="testsuiteInformation">The testsuite information<see cref="TestsuiteInformation" /></param>
        /// <returns>The updated meta information<see cref="string" /></returns>
        internal string SetMetaInformation(string metaAttributeInformation, TestsuiteInformation testsuiteInformation)
        {
            // An empty string is rejected too, though it is reported as ArgumentNullException.
            if (string.IsNullOrEmpty(metaAttributeInformation))
            {
                throw new ArgumentNullException(nameof(metaAttributeInformation));
            }

            if (testsuiteInformation == null)
            {
                throw new ArgumentNullException(nameof(testsuiteInformation));
            }

            var dataExtractor = new DataExtractor();

            Dictionary<string, string> tempMetaInformationAttributes = new Dictionary<string, string>();

            // Each value found here is removed from testsuiteInformation.Data, so the caller's
            // Data afterwards lacks Author, Version and Comment, and a second call finds none of
            // them. Version and Comment are trimmed; Author is not.
            if (dataExtractor.GetTestSuiteInformationAttributeValue(testsuiteInformation, "Author", out var author))
            {
                tempMetaInformationAttributes.Add("Author", author);
                testsuiteInformation.Data.Remove("Author");
            }

            if (dataExtractor.GetTestSuiteInformationAttributeValue(testsuiteInformation, "Version", out var version))
            {
                tempMetaInformationAttributes.Add("Version", version.Trim());
                testsuiteInformation.Data.Remove("Version");
            }

            if (dataExtractor.GetTestSuiteInformationAttributeValue(testsuiteInformation, "Comment", out var comment))
            {
                tempMetaInformationAttributes.Add("Comment", comment.Trim());
                testsuiteInformation.Data.Remove("Comment");
            }

            var attributeProcessor = new ProcessTestcaseAttribute();
            // Every collected key must already exist as an Attribute element in
            // metaAttributeInformation, or this throws. If none of the three keys was found, the
            // input string comes back unchanged.
            return attributeProcessor.SetMetaInformation(metaAttributeInformation, tempMetaInformationAttributes);
        }

        /// <summary>
        /// The FormScopeInformation
        /// </summary>
        /// <param name="scopeData">The scope data<see cref="ScopeData" /></param>
        /// <returns>The scope information<see cref="string" /></returns>
        internal string FormScopeInformation(ScopeData scopeData)
        {
            #region check input parameters

            if (scopeData == null)
            {
                throw new ArgumentNullException(nameof(scopeData));
            }

            #endregion

            var attributeProcessor = new ProcessTestcaseAttribute();
            // The template starts with empty address and path and ServerInterfaceType
            // "UserDefined", and all three values are overwritten. Each call reparses the string,
            // and a null OpcuaAddress or TargetLocation throws when assigned to the XML attribute.
            var metaInformationAttributes =
                attributeProcessor.SetMetaInformation("<ExecutionInfo>\r\n                                            <Attribute key = \"TargetFolderPath\" value=\"\" />\r\n                                            <Attribute key = \"OpcuaAddress\" value=\"\" />\r\n                                            <Attribute key = \"ServerInterfaceType\" value=\"UserDefined\" />\r\n                                            </ExecutionInfo>", "OpcuaAddress", scopeData.OpcuaAddress);
            metaInformationAttributes = attributeProcessor.SetMetaInformation(metaInformationAttributes, "ServerInterfaceType", scopeData.ServerInterfaceType.ToString());
            metaInformationAttributes = attributeProcessor.SetMetaInformation(metaInformationAttributes, "TargetFolderPath", scopeData.TargetLocation);

            return metaInformationAttributes;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The StorageDataToDaObject method performs the conversion from the IStorageData to ISystemTestcaseDA object
        /// </summary>
        /// <param name="storageData">The storageData will be a DySystemTestcaseStorageData<see cref="IStorageData" /></param>
        /// <returns>The da testcase object<see cref="ISystemTestcaseDA"/></returns>
        private ISystemTestcaseDA StorageDataToDaObject(IStorageData storageData)
        {
            // Get the scope data
            List<ISystemTestScopeDA> scopeCollection = ConvertStorageDataToScopeDa(storageData.Scope, storageData.Id);

            // Attribute values are cast to string, so a non-string value throws
            // InvalidCastException and a duplicate key throws in ToDictionary. A null value
            // survives the cast and is then rejected by the constructor's validation.
            return new SystemTestcaseDA(
                                        storageData.Id,
                                        storageData.ParentId,
                                        storageData.Name,
                                        storageData.Attributes.ToDictionary(x => x.Key, x => (string)x.Value),
                                        scopeCollection,
                                        storageData.IsReadOnly);
        }

        #endregion
    }
}
