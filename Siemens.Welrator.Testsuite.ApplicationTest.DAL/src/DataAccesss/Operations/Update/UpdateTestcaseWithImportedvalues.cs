/*
 * Applies imported values to an existing test case, for any mix of name, test case data, meta
 * information and scope. ProcessTestsuiteInformation copies only the keys it recognises into a new
 * dictionary, so an entry without any of them yields an empty dictionary instead of an error.
 * PostUpdateOperation then runs the matching UpdateUtility helper for each key present, in the
 * order name, test case data, meta information, scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.Update
{
    class UpdateTestcaseWithImportedValues : UpdateTestcase
    {
        #region Construction

        #region Constructor implementation

        public UpdateTestcaseWithImportedValues(IPlatformWrapper parentObject, string cacheName) 
            : base(parentObject, cacheName)
        {
        }
        #endregion
        #endregion

        #region Private Methods
        protected override Dictionary<string, object> ProcessTestsuiteInformation(ITestcaseDA testcaseDa, TestsuiteInformation testsuiteInformation)
        {
            var dictionary = new Dictionary<string, object>();

            // "CreateCoreFolder" goes to storage, but PostUpdateOperation has no step for it, so
            // it only affects the write.
            if (testsuiteInformation.Data.ContainsKey("CreateCoreFolder"))
            {
                dictionary.Add("CreateCoreFolder", testsuiteInformation.Data["CreateCoreFolder"]);
            }

            if (testsuiteInformation.Data.ContainsKey("Name"))
            {
                dictionary.Add("Name", testsuiteInformation.Data["Name"]);
            }

            if (testsuiteInformation.Data.ContainsKey("TestcaseData"))
            {
                // Test case data and scope go through UpdateUtility.GetAttributeInformation and
                // are added under the key it returns, instead of being copied directly like Name.
                KeyValuePair<string, object> testcaseData = UpdateUtility.GetAttributeInformation(testsuiteInformation, "TestcaseData");
                dictionary.Add(testcaseData.Key, testcaseData.Value);
            }
            
            // Any one of the three attributes starts the merge, as in the property info update.
            string[] metaInfoAttributes = { "Author", "Comment", "Version" };
            if (testsuiteInformation.Data.Any(s => metaInfoAttributes.Contains(s.Key)))
            {
                // The merge starts from the test case's current MetaInfo, so properties absent
                // from the import keep their stored values.
                string metaInfoData = ConvertUtility.SetMetaInformation(((Testcase)testcaseDa).MetaInformation,
                    testsuiteInformation);
                dictionary.Add("MetaInfo", metaInfoData);
            }

            if (testsuiteInformation.Data.ContainsKey("Scope"))
            {
                KeyValuePair<string, object> scope = UpdateUtility.GetAttributeInformation(testsuiteInformation, "Scope");
                dictionary.Add(scope.Key, scope.Value);
            }

            // For example, an entry with "Name" and "Author" yields "Name" plus "MetaInfo", and
            // "Author" itself is not passed on.
            return dictionary;
        }

        protected override void PostUpdateOperation(bool operationStatus, ITestcaseDA testcaseDa, TestsuiteInformation processedInformation)
        {
            if (!operationStatus)
            {
                return;
            }

            // These checks read the processed dictionary that replaced the entry's Data, which is
            // why "MetaInfo" is tested rather than "Author", "Comment" or "Version".
            if (processedInformation.Data.ContainsKey("Name"))
            {
                UpdateUtility.UpdateTestcaseName(processedInformation, testcaseDa);
            }

            if (processedInformation.Data.ContainsKey("TestcaseData"))
            {
                UpdateUtility.UpdateTestcaseData(processedInformation, testcaseDa);
            }

            if (processedInformation.Data.ContainsKey("MetaInfo"))
            {
                UpdateUtility.UpdateMetaInfo(processedInformation, testcaseDa);
            }

            if (processedInformation.Data.ContainsKey("Scope"))
            {
                // The scope update is the only step here that needs the storage manager and the
                // parent object.
                UpdateUtility.UpdateScope(StorageAccess, processedInformation, ParentObject, testcaseDa);
            }
        }
        #endregion
    }
}
