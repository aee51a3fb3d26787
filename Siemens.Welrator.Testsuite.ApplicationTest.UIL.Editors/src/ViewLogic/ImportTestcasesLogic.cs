/*
 * Imports testcases from a file through a workflow that the caller supplies, then adds the created
 * testcases to the browsable collection. ExecuteWorkflow returns the created ITestcaseDO list and
 * the status, and the caller passes the list on to UpdateTestcaseCollection, which places the
 * testcases beneath the application test folder.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.CodeCompletion;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic
{
    internal class ImportTestcasesLogic
    {
        /// <summary>
        /// Runs the import workflow on the files chosen in the dialog, beneath the folder the
        /// arguments name; test cases of the same name are overwritten, as the user confirmed. Gives the created test cases.
        /// </summary>
        internal bool ExecuteWorkflow(Dictionary<string, object> importArguments, IImportExportPayload payload, IWorkflow workflow,
            IPlatformWrapper platformWrapper, out List<ITestcaseDO> testcaseDoCollection, out Status status)
        {
            // Copying importArguments keeps the caller's dictionary free of the keys set next.
            var information = new TestsuiteInformation { Data = new Dictionary<string, object>(importArguments) };
            information.Data["FilePath"] = payload.FilePath;
            // The load option is fixed to override, replacing any value the arguments held.
            information.Data[CommandArgumentConstants.FileImportOptions] = CommandArgumentConstants.LoadOptionOverride;
            IWorkflowResult result = workflow.Execute(platformWrapper, new List<TestsuiteInformation> { information }, true);
            status = result.Status;
            // The out list is never null: a result that is not an ImportResult, or one with no
            // created testcases, gives an empty list.
            testcaseDoCollection = result.Result is ImportResult importResult && importResult.CreatedTestcases != null
                ? importResult.CreatedTestcases
                : new List<ITestcaseDO>();
            return status == Status.Success;
        }

        internal void UpdateTestcaseCollection(ISessionInformation session, List<ITestcaseDO> testcaseDoCollection, TestcaseBrowsableUtility testcaseUtility, IBrowsable selectedObject, TestcaseCollection testcaseCollection)
        {
            // An empty list leaves nothing to add, so the collection lookup is skipped as well.
            if (testcaseDoCollection.Count <= 0)
            {
                return;
            }

            IBrowsable parent = testcaseUtility.GetApplicationTestFolder(selectedObject);
            // A null collection is replaced by the one found under the application test folder.
            if (testcaseCollection == null)
            {
                testcaseCollection = testcaseUtility.GetTestcaseCollection(session, parent);
            }

            testcaseCollection.Add(testcaseDoCollection, parent, false);
        }
    }
}
