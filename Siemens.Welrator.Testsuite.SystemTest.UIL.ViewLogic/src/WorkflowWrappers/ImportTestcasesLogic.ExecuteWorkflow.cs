using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.BL.Workflows;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers
{
    partial class ImportTestcasesLogic
    {
        /// <summary>
        /// Runs the import workflow on the files the dialog chose, with the target folder's
        /// attributes, test cases of the same name overwritten (the user confirmed it); hands out the test cases it
        /// created and the workflow's status.
        /// </summary>
        internal bool ExecuteWorkflow(Dictionary<string, object> testcaseAttributes, IImportExportPayload payload, IWorkflow workflow, IPlatformWrapper platformWrapper, out List<ISystemTestcaseDO> importedTestcases, out Status workflowStatus)
        {
            testcaseAttributes["FilePath"] = payload.FilePath;
            testcaseAttributes["FileImportOptions"] = "Override";
            var result = workflow.Execute(platformWrapper, new List<TestsuiteInformation> { new TestsuiteInformation { Data = testcaseAttributes } }, true);
            workflowStatus = result.Status;
            importedTestcases = (result.Result as ImportResult?)?.CreatedTestcases ?? new List<ISystemTestcaseDO>();
            return workflowStatus == Status.Success;
        }
    }
}
