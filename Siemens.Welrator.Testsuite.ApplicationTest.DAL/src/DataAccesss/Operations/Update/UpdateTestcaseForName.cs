/*
 * Renames a test case. The entry must carry "Name", and all of its Data goes to storage as a copy.
 * After a successful write, UpdateUtility.UpdateTestcaseName applies the new name to the cached
 * test case.
 */
using System;
using System.Linq;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.Update
{
    class UpdateTestcaseForName : UpdateTestcase
    {
        #region Construction

        #region Constructor implementation

        public UpdateTestcaseForName(IPlatformWrapper parentObject, string cacheName)
                            : base(parentObject, cacheName)
        {
        }
        #endregion
        #endregion

        #region Private Methods
        protected override Dictionary<string, object> ProcessTestsuiteInformation(ITestcaseDA testcaseDa, TestsuiteInformation testsuiteInformation)
        {
            // This key is checked here rather than in validation, so a missing name throws from
            // inside the loop after earlier entries have already been written.
            if (!testsuiteInformation.Data.ContainsKey("Name"))
            {
                throw new ArgumentException("Test suite information doesn't have required information");
            }

            // Every key is kept, not only "Name", so any other values in the entry are passed to
            // storage as well.
            return testsuiteInformation.Data.ToDictionary(x => x.Key, y => y.Value);
        }

        protected override void PostUpdateOperation(bool operationStatus, ITestcaseDA testcaseDa, TestsuiteInformation processedInformation)
        {
            if (!operationStatus)
            {
                return;
            }

            UpdateUtility.UpdateTestcaseName(processedInformation, testcaseDa);
        }
        #endregion
    }
}
