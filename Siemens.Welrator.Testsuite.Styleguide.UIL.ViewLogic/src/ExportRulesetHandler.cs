/*
 * Starts the "Export" workflow for rulesets in two ways: for one ruleset written to a file path,
 * or for a list of ruleset browsables described by an import/export payload. Both methods build a
 * list of TestsuiteInformation entries, fetch the "Export" workflow from a workflow manager, and
 * execute it with a PlatformWrapper and false as the last argument. The single-ruleset method
 * reports success through an out flag and returns the workflow result as a dictionary. The list
 * method returns only the workflow status. The class has no fields, so the two calls share no
 * state and can run in any order.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic
{
    /// <summary>
    /// ExportRulesetHandler class
    /// </summary>
    internal class ExportRulesetHandler
    {
        /// <summary>
        /// method to Export rule as XML
        /// </summary>
        /// <param name="rulesetTobeExported">ruleset which needs to be exported</param>
        /// <param name="filePath">File path to store exported data</param>
        /// <param name="session">session information object</param>
        /// <param name="exportStatus">returns export status</param>
        /// <returns>returns the result of the export workflow as dictionary</returns>
        internal IDictionary<string, object> ExportRulesAsXml(IBrowsable rulesetTobeExported, string filePath, SessionInformation session, out bool exportStatus)
        {
            // The arguments are checked before any service lookup, so a missing input fails here
            // with an ArgumentNullException that names the parameter, instead of failing later
            // inside the workflow.
            if (rulesetTobeExported == null)
            {
                throw new ArgumentNullException("rulesetTobeExported");
            }
            if (rulesetTobeExported == null)
            {
                throw new ArgumentNullException("rulesetTobeExported");
            }
            // An empty path is rejected the same way as a null one, with the same exception type.
            if (String.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // The ruleset's domain object supplies the Id the workflow uses to find the ruleset.
            IRulesetDO ruleSetDO = rulesetTobeExported.GetService<IRulesetDO>();
            List<TestsuiteInformation> testSuiteInformationList = new List<TestsuiteInformation>();

            // The workflow input is two separate entries: the first holds only the ruleset id
            // under "Ruleset.DomainObjectID", and the second holds only the target path under
            // "FileName". The keys are not merged into one Data dictionary.
            TestsuiteInformation rulesetInformation = new TestsuiteInformation();
            rulesetInformation.Data.Add("Ruleset.DomainObjectID", ruleSetDO.Id);
            testSuiteInformationList.Add(rulesetInformation);

            TestsuiteInformation fileInformation = new TestsuiteInformation();
            fileInformation.Data.Add("FileName", filePath);
            testSuiteInformationList.Add(fileInformation);

            IWorkflow workflow = session.WorkflowManager.GetWorkflow("Export");
            // This platform wrapper is built from an empty string, while the list-based export
            // below wraps the rulesets' parent browsable.
            IPlatformWrapper platformWrapper = new PlatformWrapper("");
            IWorkflowResult result = workflow.Execute(platformWrapper, testSuiteInformationList, false);

            // Only Status.Success sets exportStatus to true, and any other status sets it to
            // false. The result is converted and returned in every case.
            exportStatus = result.Status == Status.Success ? true : false;
            return result.Result.As<IDictionary<string, object>>();
        }

        /// <summary>
        /// Method to Execute export ruleset workflow
        /// </summary>
        /// <param name="rulesetBrowsables">List of ruleset browsables to be exported</param>
        /// <param name="payload">ImportExport payload</param>
        /// <param name="workflowManager">Workflow manager</param>
        /// <param name="ignoreExtension">To ignore extension</param>
        /// <exception cref="System.ArgumentNullException">If one of the passed arguments are null or incorrect</exception>
        /// <returns>workflow execution status</returns>
        internal Status ExecuteExportRulesetWorkflow(
            List<IBrowsable> rulesetBrowsables, 
            IImportExportPayload payload, 
            IWorkflowManager workflowManager, bool ignoreExtension = false)
        {
            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }
            if (rulesetBrowsables == null)
            {
                throw new ArgumentNullException("rulesetBrowsables");
            }
            if (workflowManager == null)
            {
                throw new ArgumentNullException("workflowManager");
            }
            // Only the first element's parent is used as the workflow source, so the list must
            // hold at least one browsable. An empty list throws ArgumentOutOfRangeException here.
            var browsableSource = rulesetBrowsables[0].GetService<ParentBrowsable>().Parent;
            var dataConverter = new DataConverters();
            var workflow = workflowManager.GetWorkflow("Export");
            // DataConverters turns the browsables together with the payload into the entries the
            // workflow consumes.
            var testsuiteInformations = dataConverter.ConvertBrowsablesToTestsuiteInformations(rulesetBrowsables, payload);
            // When ignoreExtension is set, every converted entry gets "SupportAllExtensions" set
            // to true before the workflow runs.
            if (ignoreExtension)
            {
                testsuiteInformations.ForEach(s => s.Data.Add("SupportAllExtensions", true));
            }

            // Only the Status is passed back, and the workflow's Result is discarded.
            return workflow.Execute(
                        new PlatformWrapper(browsableSource),
                        testsuiteInformations, false).Status;
        }
    }
}
