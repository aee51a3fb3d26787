/*
 * Changes a test case's scope. The entry must carry "Scope", and all of its values go to storage
 * as a copy. After a successful write, UpdateUtility.UpdateScope receives the storage manager kept
 * by the base class, the parent object and the test case.
 */
using System;
using System.Linq;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.Update
{
    class UpdateTestcaseForScope : UpdateTestcase
    {
        #region Construction

        #region Constructor implementation

        public UpdateTestcaseForScope(IPlatformWrapper parentObject, string cacheName)
                    : base(parentObject, cacheName)
        {
        }
        #endregion
        #endregion

        #region Private Methods
        protected override Dictionary<string, object> ProcessTestsuiteInformation(ITestcaseDA testcaseDa, TestsuiteInformation testsuiteInformation)
        {
            // A missing "Scope" throws from inside the base loop, after any earlier entries have
            // been written.
            if (!testsuiteInformation.Data.ContainsKey("Scope"))
            {
                throw new ArgumentException("Test suite information doesn't have required information");
            }

            // Every key is kept, so values other than "Scope" also reach storage.
            return testsuiteInformation.Data.ToDictionary(x => x.Key, y => y.Value);
        }

        protected override void PostUpdateOperation(bool operationStatus, ITestcaseDA testcaseDa, TestsuiteInformation processedInformation)
        {
            if (!operationStatus)
            {
                return;
            }
            // StorageAccess was set by the base Execute before processing started, so it is the
            // manager of the current call.
            UpdateUtility.UpdateScope(StorageAccess, processedInformation, ParentObject, testcaseDa);
        }
        #endregion
    }
}
