/*
 * Updates only the folding information held inside a test case's ApplicationInternalInfo.
 * ProcessTestcaseAttribute.SetFoldingInfo merges the entry's "FoldingInformation" into the current
 * ApplicationInternalInfo string, and the result is stored under "ApplicationInternalInfo". After
 * a successful write, the cached Testcase receives the same value.
 */
using System;
using System.Linq;
using Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.Update
{
    class UpdateTestcaseForFoldingInfo : UpdateTestcase
    {
        #region Construction

        #region Constructor implementation

        public UpdateTestcaseForFoldingInfo(IPlatformWrapper parentObject, string cacheName)
                       :base(parentObject, cacheName)
        {

        }
        #endregion
        #endregion

        #region Private Methods
        protected override Dictionary<string, object> ProcessTestsuiteInformation(ITestcaseDA testcaseDa,
            TestsuiteInformation testsuiteInformation)
        {
            if (!testsuiteInformation.Data.ContainsKey("FoldingInformation"))
            {
                throw new ArgumentException("Test suite information doesn't have required information");
            }

            // The whole current string is read so that SetFoldingInfo can replace the folding part
            // and keep the rest.
            string testcaseData = ((Testcase)testcaseDa).ApplicationInternalInfo;
            string foldingInfo = testsuiteInformation.Data["FoldingInformation"].ToString();
            var newTestcaseData = ProcessTestcaseAttribute.SetFoldingInfo(testcaseData, foldingInfo);
            // Only this one key is stored, so other values in the entry, including
            // "FoldingInformation" itself, are not written.
            return new Dictionary<string, object>() { { "ApplicationInternalInfo", newTestcaseData } };
        }

        protected override void PostUpdateOperation(bool operationStatus, ITestcaseDA testcaseDa, TestsuiteInformation processedInformation)
        {
            if (!operationStatus)
            {
                return;
            }

            // The dictionary built above holds exactly this key, which becomes the entry's Data,
            // so the lookup finds it.
            var foldingInfo = processedInformation.Data.FirstOrDefault(x => x.Key == "ApplicationInternalInfo");
            var testcase = (Testcase)testcaseDa;
            // The cached test case is updated with EventContext.Callback, and only after storage
            // accepted the write.
            testcase.UpdateAttribute(new Dictionary<string, string>() { { foldingInfo.Key, foldingInfo.Value.ToString() } }, EventContext.Callback);
        }
        #endregion
    }
}
