/*
 * Handles the refresh command for selected test cases. It keeps only the command objects that
 * expose an ISystemTestcaseDO service and builds one ScopeData per test case from the first entry
 * of its execution scope. It then passes those browsables, the matching scope list and the current
 * session to the refresh workflow, whose boolean result decides Ok or Fail.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Utility;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.NonUndoAction
{
    /// <summary>
    /// "Testsuite.SystemTest.RefreshTestcase": reads the server interfaces of the selected test
    /// cases' scopes again and reports the outcome in the general tab.
    /// </summary>
    internal class RefreshTestcase : BaseCommandHandler
    {
        protected override bool OnIsResponsible(ICommand command)
        {
            // The null-conditional makes a null command simply not match, where ExportTestcases
            // throws instead.
            return command?.CommandID == "Testsuite.SystemTest.RefreshTestcase";
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            // Enabled without looking at the selection; objects that are not test cases are only
            // filtered out at execution.
            updateUi.Enabled = true;
            return true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            new TestcaseCommandUtility().ValidateInputCommand(command);
            List<IBrowsable> testcases = command.CommandObjects.OfType<IBrowsable>().Where(b => b.GetService<ISystemTestcaseDO>() != null).ToList();
            // Each test case yields exactly one record, in the same order as testcases. First()
            // throws InvalidOperationException when a test case has an empty ExecutionScope.
            List<ScopeData> scopes = testcases.Select(b => b.GetService<ISystemTestcaseDO>()).Select(t => (t, scope: t.ExecutionScope.First()))
                .Select(s => new ScopeData(s.t.Id, s.scope.OpcuaAddress, s.scope.TargetFolderPath, s.scope.ServerInterfaceType)).ToList();
            ISessionInformation session = SessionManager.GetSessionMangerInstance.GetSessionInstance(command.WorkingContext);
            // The workflow's boolean alone decides the return code.
            bool refreshed = new RefreshTestcaseLogic().ExecuteWorkflow(session, testcases, scopes);
            return new CommandResult(refreshed ? CommandReturnCodes.Ok : CommandReturnCodes.Fail);
        }
    }
}
