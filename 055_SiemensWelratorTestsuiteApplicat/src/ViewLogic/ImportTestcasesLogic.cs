using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.CodeCompletion;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic
{
    internal class ImportTestcasesLogic
    {
        /// <summary>
        /// An empty collection does nothing. The collection itself must not be null, since its
        /// Count is read.
        /// </summary>
        internal void UpdateTestcaseCollection(ISessionInformation session, List<ITestcaseDO> testcaseDoCollection, TestcaseBrowsableUtility testcaseUtility, IBrowsable selectedObject, TestcaseCollection testcaseCollection)
        {
            if (testcaseDoCollection.Count <= 0)
            {
                return;
            }

            IBrowsable parent = testcaseUtility.GetApplicationTestFolder(selectedObject);
            // Without a given collection, the one of the selected object's application test folder
            // is used.
            if (testcaseCollection == null)
            {
                testcaseCollection = testcaseUtility.GetTestcaseCollection(session, parent);
            }

            testcaseCollection.Add(testcaseDoCollection, parent, false);
        }
    }
}
