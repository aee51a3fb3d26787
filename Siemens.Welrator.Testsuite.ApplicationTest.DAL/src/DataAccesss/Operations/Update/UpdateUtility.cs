/*
 * Helpers shared by update operations that apply processed information to an existing test case.
 * CreateProcessedTestsuiteInformation rebuilds an information entry around new data. The update
 * methods read the Name, TestcaseData or MetaInfo entry, or build a scope through storage, and
 * push the result into the test case by casting it to Testcase and calling its update methods with
 * EventContext.External. Each of them returns silently when a required argument is null.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.Update
{
    internal class UpdateUtility
    {
        /// <summary>
        /// Copies the ids, command id and undo description from the original and substitutes
        /// processedData; a null original gives null.
        /// </summary>
        internal TestsuiteInformation CreateProcessedTestsuiteInformation(Dictionary<string, object> processedData, TestsuiteInformation testsuiteInformation)
        {
            if (testsuiteInformation == null)
            {
                return null;
            }

            return new TestsuiteInformation
            {
                CommandId = testsuiteInformation.CommandId,
                Data = processedData,
                ParentId = testsuiteInformation.ParentId,
                Id = testsuiteInformation.Id,
                UndoDescription = testsuiteInformation.UndoDescription
            };
        }

        /// <summary>
        /// testcaseDa must be a Testcase instance, since the cast below has no fallback.
        /// </summary>
        internal void UpdateTestcaseName(TestsuiteInformation processedInformation, ITestcaseDA testcaseDa)
        {
            if (processedInformation == null || testcaseDa == null)
            {
                return;
            }

            // The Name key must be present and hold a string; the indexer and the cast offer no
            // fallback.
            var name = (string)processedInformation.Data["Name"];
            ((Testcase)testcaseDa).UpdateName(name, EventContext.External);
        }

        internal void UpdateTestcaseData(TestsuiteInformation processedInformation, ITestcaseDA testcaseDa)
        {
            if (processedInformation == null || testcaseDa == null)
            {
                return;
            }

            // If TestcaseData is absent, the default pair has a null Key and Value, so the
            // ToString call below throws a NullReferenceException.
            var testcaseData = GetAttributeInformation(processedInformation, "TestcaseData");

            UpdateAttribute(testcaseDa, testcaseData.Key, testcaseData.Value.ToString());
        }

        internal void UpdateScope(IStorageAccess storageAccess, TestsuiteInformation processedInformation, IPlatformWrapper parentObject, ITestcaseDA testcaseDa)
        {
            if (storageAccess == null || processedInformation == null || parentObject == null || testcaseDa == null)
            {
                return;
            }

            // Storage builds the scope data from the processed information and the parent; the
            // entry's Id is passed to the converter along with it.
            var scope = ConvertUtility.ConvertStorageDataToScopeDa(storageAccess.GenerateScopeStorageData(processedInformation, parentObject), processedInformation.Id);

            ((Testcase)testcaseDa).UpdateScope(scope, EventContext.External);
        }

        internal void UpdateMetaInfo(TestsuiteInformation processedInformation, ITestcaseDA testcaseDa)
        {
            if (processedInformation == null || testcaseDa == null)
            {
                return;
            }

            // Same missing-key behaviour as for TestcaseData: an absent MetaInfo entry makes the
            // ToString call throw.
            var metaInfo = GetAttributeInformation(processedInformation, "MetaInfo");

            UpdateAttribute(testcaseDa, metaInfo.Key, metaInfo.Value.ToString());
        }

        /// <summary>
        /// Matches the key exactly; a null information object, null Data or a missing key all yield
        /// the default pair.
        /// </summary>
        internal KeyValuePair<string, object> GetAttributeInformation(TestsuiteInformation testsuiteInformation, string attributeName)
        {
            return testsuiteInformation?.Data?.FirstOrDefault(x => x.Key == attributeName) ?? default;
        }

        /// <summary>
        /// Wraps the single attribute in a one-entry dictionary, the form Testcase.UpdateAttribute
        /// takes, tagged as an external change.
        /// </summary>
        private void UpdateAttribute(ITestcaseDA testcaseDa, string attributeName, string attributeValue)
        {
            ((Testcase)testcaseDa).UpdateAttribute(new Dictionary<string, string> { { attributeName, attributeValue } }, EventContext.External);
        }
    }
}
