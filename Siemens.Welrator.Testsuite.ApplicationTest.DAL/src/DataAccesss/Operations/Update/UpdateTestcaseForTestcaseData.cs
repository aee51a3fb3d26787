/*
 * Replaces a test case's "TestcaseData". The entry must carry that key, and all of its values go
 * to storage as a copy. After a successful write, UpdateUtility.UpdateTestcaseData applies the new
 * data to the cached test case.
 */
using System;
using System.Linq;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.Update
{
    class UpdateTestcaseForTestcaseData : UpdateTestcase
    {
        #region Construction

        #region Constructor implementation

        public UpdateTestcaseForTestcaseData(IPlatformWrapper parentObject, string cacheName)
                        : base(parentObject, cacheName)
        {

        }
        #endregion
        #endregion

        #region Private Methods
        protected override Dictionary<string, object> ProcessTestsuiteInformation(ITestcaseDA testcaseDa, TestsuiteInformation testsuiteInformation)
        {
            // A missing key throws from inside the base loop, after any earlier entries have been
            // written.
            if (!testsuiteInformation.Data.ContainsKey("TestcaseData"))
            {
                throw new ArgumentException("Test suite information doesn't have required information");
            }

            // The copy keeps every key, so extra values in the entry are stored too.
            return testsuiteInformation.Data.ToDictionary(x => x.Key, y => y.Value);
        }

        protected override void PostUpdateOperation(bool operationStatus, ITestcaseDA testcaseDa, TestsuiteInformation processedInformation)
        {
            if (!operationStatus)
            {
                return;
            }
            UpdateUtility.UpdateTestcaseData(processedInformation, testcaseDa);
        }
        #endregion
    }
}
