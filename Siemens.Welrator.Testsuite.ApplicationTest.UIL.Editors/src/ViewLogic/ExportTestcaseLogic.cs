/*
 * Exports testcase browsables by running the export workflow on the parent of the first browsable.
 * Each browsable is turned into a workflow entry that carries the payload, and the method reports
 * whether the workflow succeeded.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Utility;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic
{
    /// <summary>
    /// Holds no state, so one instance can run several exports in turn.
    /// </summary>
    internal class ExportTestcaseLogic
    {
        /// <summary>
        /// testcaseBrowsables must be non-empty, because the first item's parent is the workflow
        /// context.
        /// </summary>
        internal bool ExecuteWorkflow(List<IBrowsable> testcaseBrowsables, IImportExportPayload payload, ImportExportUtility exportUtility, ISessionInformation session)
        {
            if (session == null)
                throw new ArgumentNullException("session");
            if (payload == null)
                throw new ArgumentNullException("payload");
            // Null is rejected here, but an empty list still fails at the index below with
            // ArgumentOutOfRangeException.
            if (testcaseBrowsables == null)
                throw new ArgumentNullException("testcaseBrowsables");

            var workflowManager = session.WorkflowManager;
            // Only the first item's parent becomes the workflow context. The parents of the other
            // items are not read.
            var entityObject = testcaseBrowsables[0].GetService<ParentBrowsable>().Parent;
            // The workflow is looked up by name on every call.
            var workflow = workflowManager.GetWorkflow("Testsuite.ApplicationTest.ExportTestcase");
            // Each browsable becomes a workflow entry built with the payload.
            var testsuiteInfoList = exportUtility.ConvertBrowsableToTestsuiteInformation(testcaseBrowsables, payload);
            var platformWrapper = new Welrator.Testsuite.Common.Entity.PlatformWrapper(entityObject);
            var result = workflow.Execute(platformWrapper, testsuiteInfoList, false);
            // Only the workflow status is reported. The tree is not changed.
            return result.Status == Base.BL.Workflow.Internal.Status.Success;
        }
    }
}
