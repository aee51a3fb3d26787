/*
 * Adds imported testcase domain objects to the system-test browsable collection, looking up that
 * collection when the caller did not provide one.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers
{
    partial class ImportTestcasesLogic
    {
        internal void UpdateTestcaseCollection(ISessionInformation session, List<ISystemTestcaseDO> testcaseDoCollection, TestcaseBrowsableUtility testcaseUtility, IBrowsable selectedObject, SystemTestcaseCollection testcaseCollection)
        {
            // An empty import changes nothing; the folder and collection are not even looked up.
            if (testcaseDoCollection.Count > 0)
            {
                var systemTestFolder = testcaseUtility.GetSystemTestFolder(selectedObject);
                // A null collection is resolved from the system test folder of the selected
                // object. Only this local parameter is replaced; the caller's reference stays
                // null.
                if (testcaseCollection == null)
                {
                    testcaseCollection = testcaseUtility.GetTestcaseCollection(session, systemTestFolder);
                }
                testcaseCollection.Add(testcaseDoCollection, systemTestFolder, false);
            }
        }
    }
}
