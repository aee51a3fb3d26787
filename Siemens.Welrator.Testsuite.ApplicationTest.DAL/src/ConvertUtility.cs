using Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage;
using Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL
{
    /// <summary>
    /// This class is used to convert the test case storage data access to dat object and vise versa.
    /// </summary>
    internal static class ConvertUtility
    {
        /// <summary>
        /// Converts the storage data collection to data access objects.
        /// </summary>
        /// <param name="storageDataCollection">The storage data collection.</param>
        /// <returns>List of data access object for test cases.</returns>
        internal static List<ITestcaseDA> StorageDataToDaObjects(List<IStorageData> storageDataCollection)
        {
            // A null list is rejected, while an empty list yields an empty result. Output order
            // matches input order, and OnUndoCreateTestcase relies on this when it reads element
            // 0.
            if (storageDataCollection == null)
            {
                throw new ArgumentNullException("storageDataCollection");
            }

            List<ITestcaseDA> testcaseDAs = new List<ITestcaseDA>();
            foreach (IStorageData data in storageDataCollection)
            {
                ITestcaseDA testcaseDA = StorageDataToDaObject(data);
                testcaseDAs.Add(testcaseDA);
            }

            return testcaseDAs;
        }

        /// <summary>
        /// Converts the DA objects to cache collection.
        /// </summary>
        /// <param name="daCollection">The da collection.</param>
        /// <returns>Test case DAs dictionary.</returns>
        internal static Dictionary<string, ITestcaseDA> DaObjectsToCacheCollection(List<ITestcaseDA> daCollection)
        {
            if (daCollection == null)
            {
                throw new ArgumentNullException("daCollection");
            }

            // Keys are test case IDs. Dictionary.Add throws ArgumentException on a duplicate ID
            // and ArgumentNullException on a null ID, so one bad entry fails the whole conversion.
            Dictionary<string, ITestcaseDA> collection = new Dictionary<string, ITestcaseDA>();
            foreach (ITestcaseDA da in daCollection)
            {
                collection.Add(da.Id, da);
            }

            return collection;
        }

        /// <summary>
        /// This method is used to convert stprage data to scope data for Test Case object.
        /// </summary>
        /// <param name="storageObjects">Storage data for scope.</param>
        /// <param name="testcaseId">Test Case ID.</param>
        /// <returns>Collection of converted scope data.</returns>
        internal static List<IScopeDA> ConvertStorageDataToScopeDa(List<IBaseScopeStorageData> storageObjects, string testcaseId)
        {
            // A null input gives null rather than an empty list, so callers must handle both. An
            // empty input gives an empty list.
            if (storageObjects == null)
            {
                return null;
            }

            List<IScopeDA> scopeObject = new List<IScopeDA>();
            foreach (IBaseScopeStorageData baseScopeStorageData in storageObjects)
            {
                IScopeStorageData storageData = baseScopeStorageData as IScopeStorageData;
                // One entry that is not IScopeStorageData fails the whole call, and no partial
                // list is returned.
                if (storageData == null)
                {
                    throw new ArgumentException("StorageObject has incorrect scope data.");
                }

                // Every scope gets the passed testcaseId, whatever parent the storage entry holds.
                ScopeDA scopeDA = new ScopeDA(storageData.Id, storageData.Name, storageData.Target, testcaseId);
                scopeObject.Add(scopeDA);
            }

            return scopeObject;
        }

        /// <summary>
        /// This method will set the information for meta attribute information
        /// </summary>
        /// <param name="metaAttributeInformation">Meta attribute information.</param>
        /// <param name="testsuiteInformation">Testsuite information.</param>
        /// <returns>Update attribute information.</returns>
        internal static string SetMetaInformation(string metaAttributeInformation, TestsuiteInformation testsuiteInformation)
        {
            // An empty string is rejected as well as null.
            if (string.IsNullOrEmpty(metaAttributeInformation))
            {
                throw new ArgumentNullException("metaAttributeInformation");
            }

            if (testsuiteInformation == null)
            {
                throw new ArgumentNullException("testsuiteInformation");
            }

            DataExtractor dataExtractor = new DataExtractor();
            Dictionary<string, string> metaInformation = new Dictionary<string, string>();

            string value;
            // Each key that is found is moved, not copied. It is removed from the caller's
            // testsuiteInformation.Data. Author is stored as is, while Version and Comment are
            // trimmed.
            if (dataExtractor.GetTestSuiteInformationAttributeValue(testsuiteInformation, "Author", out value))
            {
                metaInformation.Add("Author", value);
                testsuiteInformation.Data.Remove("Author");
            }

            if (dataExtractor.GetTestSuiteInformationAttributeValue(testsuiteInformation, "Version", out value))
            {
                metaInformation.Add("Version", value.Trim());
                testsuiteInformation.Data.Remove("Version");
            }

            if (dataExtractor.GetTestSuiteInformationAttributeValue(testsuiteInformation, "Comment", out value))
            {
                metaInformation.Add("Comment", value.Trim());
                testsuiteInformation.Data.Remove("Comment");
            }

            return ProcessTestcaseAttribute.SetMetaInformation(metaAttributeInformation, metaInformation);
        }

        #region "Private Methods"

        /// <summary>
        /// This method will convert storage data to data access objects of Test Case.
        /// </summary>
        /// <param name="storageData">Storage data of Test Case.</param>
        /// <returns>Data access object of Test Case.</returns>
        private static ITestcaseDA StorageDataToDaObject(IStorageData storageData)
        {
            // Scope may come back null when the storage data has no scope list.
            List<IScopeDA> scopeCollection = ConvertStorageDataToScopeDa(storageData.Scope, storageData.Id);
            return new Testcase
                       (
                        storageData.Id, storageData.ParentId, storageData.Name, storageData.Attributes.ToDictionary(x => x.Key, x => (string)x.Value), scopeCollection, storageData.IsReadOnly
                       );
        }
        #endregion
    }
}
