/*
 * Creates a testcase through the Testsuite.ApplicationTest.CreateTestcase workflow, then adds the
 * resulting domain objects to the browsable testcase collection. TestcaseBrowsableUtility supplies
 * the parent folder and a data dictionary. The dictionary is tagged as a CreateTestcase operation
 * and wrapped in a TestsuiteInformation with an undo description, and the workflow runs against
 * that folder. On success the returned ITestcaseDO list is added beneath the application test
 * folder.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.CodeCompletion;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic
{
    internal class CreateTestcaseLogic
    {
        /// <summary>
        /// Runs the workflow that creates a testcase and adds it to the testcase collection.
        /// </summary>
        /// <param name="selectedBrowsable"> Folder in which the testcase need to be added </param>
        /// <param name="session"> session object </param>
        /// <param name="testcaseBrowsables">Child testcase collection new test cases</param>
        /// <returns> true if execution is successful </returns>
        
        internal bool ExecuteWorkflow(ISessionInformation session, IBrowsable selectedBrowsable, out List<IBrowsable> testcaseBrowsables)
        {
            if (session == null)
                throw new ArgumentNullException("session");
            if (selectedBrowsable == null)
                throw new ArgumentNullException("selectedBrowsable");


            //prepare TestsuiteInformation
            Dictionary<String, Object> data;
            TestcaseBrowsableUtility testcaseBrowsableUtility = new TestcaseBrowsableUtility();

            // InitializeParentFolder also fills data, which must come back non-null and without an
            // OperationType key, because Dictionary.Add below throws on a duplicate key.
            IBrowsable parentFolder = testcaseBrowsableUtility.InitializeParentFolder(selectedBrowsable, out data);
            // Looked up before the workflow runs. If none is found, it is looked up again
            // afterwards under the application test folder.
            TestcaseCollection childTestcaseCollection = testcaseBrowsableUtility.GetTestcaseCollection(session, parentFolder);

            //invoke workflow
            IWorkflowManager workflowManager = session.WorkflowManager;
            var platformWrapper = new Welrator.Testsuite.Common.Entity.PlatformWrapper(parentFolder);
            var workflow = workflowManager.GetWorkflow("Testsuite.ApplicationTest.CreateTestcase");

            data.Add("OperationType", "CreateTestcase");
            // The undo text is the Undo_CreateTestcase resource from the assembly of the Pnv type,
            // with no format values.
            TestsuiteInformation testsuiteInfo = new TestsuiteInformation()
            {
                UndoDescription = new Welrator.Testsuite.Common.Entity.UndoDescription() { ResourceId = "Undo_CreateTestcase", ResourceAssembly = typeof(Pnv).Assembly.ManifestModule.Name, TypeName = typeof(Pnv).FullName, SupportedValues = new object[] { } },
                Data = data,
                CommandId = "Testsuite.Create"
            };
            
            var result = workflow.Execute(platformWrapper, new List<TestsuiteInformation> { testsuiteInfo }, false);

            //getting testcase folder and updating collection
            IBrowsable parent = testcaseBrowsableUtility.GetApplicationTestFolder(selectedBrowsable);
            if (childTestcaseCollection == null)
            {
                childTestcaseCollection = testcaseBrowsableUtility.GetTestcaseCollection(session, parent);
            }

            // On failure the out list is set to an empty list, not null, so callers can iterate it
            // either way.
            if (result.Status != Status.Success)
            {
                testcaseBrowsables = new List<IBrowsable>();
                return false;
            }
            
                
            // The workflow result must be a List<ITestcaseDO>, since this direct cast throws
            // InvalidCastException for any other type.
            var testcaseDoCollection = (List<ITestcaseDO>)result.Result;
            testcaseBrowsables = childTestcaseCollection.Add(testcaseDoCollection, parent, true);
            return true;
        }
    }
}
