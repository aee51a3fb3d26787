/*
 * Updates a test case's meta information from any of "Author", "Comment" or "Version" in the
 * entry. ConvertUtility.SetMetaInformation combines them with the current MetaInformation into one
 * string, which is stored under "MetaInfo". After a successful write, UpdateUtility.UpdateMetaInfo
 * brings the cached test case in line.
 */
using System;
using System.Linq;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.Update
{
    class UpdateTestcaseForPropertyInfo : UpdateTestcase
    {
        #region Construction

        #region Constructor implementation

        public UpdateTestcaseForPropertyInfo(IPlatformWrapper parentObject, string cacheName)
                      : base(parentObject, cacheName)
        {
        }
        #endregion
        #endregion

        #region Private Methods
        protected override Dictionary<string, object> ProcessTestsuiteInformation(ITestcaseDA testcaseDa, TestsuiteInformation testsuiteInformation)
        {
            string[] metaInfoAttributes = { "Author", "Comment", "Version" };

            // One of the three keys is enough, so an entry with only "Version" passes. Other keys
            // in the entry are neither checked nor stored.
            if (!testsuiteInformation.Data.Any(s => metaInfoAttributes.Contains(s.Key)))
            {
                throw new ArgumentException("No Meta information to be updated");
            }

            var metaInfo = ((Testcase)testcaseDa).MetaInformation;
            string processedMetaInfo = ConvertUtility.SetMetaInformation(metaInfo, testsuiteInformation);
            // Only "MetaInfo" is stored, and it becomes the entry's Data, which is then read by
            // UpdateMetaInfo.
            return new Dictionary<string, object>() { { "MetaInfo", processedMetaInfo } };
        }

        protected override void PostUpdateOperation(bool operationStatus, ITestcaseDA testcaseDa, TestsuiteInformation processedInformation)
        {
            if (!operationStatus)
            {
                return;
            }

            UpdateUtility.UpdateMetaInfo(processedInformation, testcaseDa);
        }
        #endregion
    }

}
