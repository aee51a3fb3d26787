/*
 * Runs the system-test export workflow for the selected testcases. It builds the per-testcase
 * records through ImportExportUtility, so every record carries the payload's first file path.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers
{
    internal class ExportTestcaseLogic
    {
        internal bool ExecuteWorkflow(ICollection<IBrowsable> testcaseBrowsables, IImportExportPayload payload, ImportExportUtility exportUtility, ISessionInformation session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }

            if (testcaseBrowsables == null)
            {
                throw new ArgumentNullException("testcaseBrowsables");
            }

            var workflowManager = session.WorkflowManager;

            // First() throws InvalidOperationException on an empty collection. The parent of the
            // first selected testcase is the context for the whole export.
            var parent = testcaseBrowsables.First()
                .GetService<Base.UIL.Component.Browsable.ParentBrowsable>()
                .Parent;

            var workflow = workflowManager.GetWorkflow("Testsuite.SystemTest.ExportTestcase");
            var testsuiteCollection = exportUtility.ConvertBrowsableToTestsuiteInformation(testcaseBrowsables, payload);
            // True only when the workflow reports Success.
            return workflow.Execute(new PlatformWrapper(parent), testsuiteCollection.ToList(), false).Status == Base.BL.Workflow.Internal.Status.Success;
        }
    }
}
