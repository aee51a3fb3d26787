/*
 * Handles the execute-test-case command. It checks that objects are selected and that a licence is
 * available, then clears the result tab and resolves the selection into test cases. A dynamically
 * loaded resolver builds an ApplicationTestLogic for each test case, and the logics run under an
 * indeterminate, non-cancelable progress. The target data provider given at construction supplies
 * UI data to the execution logic and is passed to the resolver for every logic. The command
 * reports Ok only when both the selection and the run report Valid; otherwise it reports
 * ExecutionError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement.Tab;
using Siemens.Welrator.Testsuite.Base.UIL.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using ExecuteTestcaseLogic = Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.ExecuteTestcase;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.NonUndoAction
{
    /// <summary>
    /// Executes the selected test cases (or the test cases of a selected folder) and reports the
    /// results in the test result tab.
    /// </summary>
    internal class ExecuteTestcase : BaseCommandHandler
    {
        private readonly ITargetDataProvider m_TargetDataProvider;

        internal ExecuteTestcase(ITargetDataProvider targetDataProvider)
        {
            // A null provider fails at construction, so the later calls use the field without
            // checks.
            m_TargetDataProvider = targetDataProvider ?? throw new ArgumentNullException("Target configuration not available");
        }

        protected override bool OnIsResponsible(ICommand command)
        {
            return command?.CommandID == "Testsuite.ApplicationTest.ExecuteTestcase";
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            // At least one command object enables the command; a null command disables it instead
            // of throwing. Returning true marks the UI update as handled.
            updateUi.Enabled = command?.CommandObjects != null && command.CommandObjects.Count > 0;
            return true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            // Repeats the enable rule, but here a missing or empty selection throws instead of
            // returning an error code.
            if (command?.CommandObjects == null || command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("Invalid object associated");
            }

            ISessionInformation session = ApplicationTestManager.GetSessionInstance(command.WorkingContext);
            // Prefers the view context registered in the session and falls back to the command's
            // own context. The result tab and the resolver both come from this context.
            IWorkingContext viewContext = session.ViewWorkingContext ?? command.WorkingContext;
            var executeTestcase = new ExecuteTestcaseLogic(command.WorkingContext, m_TargetDataProvider.GetUIDataProvider());
            // Without a licence nothing runs (the licence checker logs its message) and the result is still Ok.
            if (!executeTestcase.IsLicenseAvailable)
            {
                return new CommandResult(CommandReturnCodes.Ok);
            }
            var testResultTab = new TestResultTabHandler(viewContext);
            // The tab is reset before the selection is validated, so an invalid selection still
            // leaves it cleared.
            executeTestcase.ResetTestResultTabData(testResultTab);

            List<IBrowsable> testcases = executeTestcase.GetSelectedTestcase(command.CommandObjects, session, out TestcaseExecutionStatus status);
            if (status != TestcaseExecutionStatus.Valid)
            {
                return new CommandResult(CommandReturnCodes.ExecutionError);
            }

            // Start receives this progress by reference, so it can replace the instance.
            IProgress progress = ProgressServiceAccess.GetFromWorkingContext(command.WorkingContext).BeginProgress(new BeginProgressParameters
            {
                Cancelable = false,
                Caption = Editor.Progress_Caption,
                Text = Editor.Progress_ConsistencyCheck,
                ProgressType = ProgressType.Indeterminate
            });

            var logicResolver = (ILogicResolver)viewContext.DlcManager.Load("Testsuite.ApplicationTest.LogicResolverSupport");
            // The as-cast and the filter drop every resolver result that is not an
            // ApplicationTestLogic. For example, three test cases with one unresolvable give two
            // logics.
            List<ApplicationTestLogic> logics = testcases
                .Select(testcase => logicResolver.GetLogicResolverInstances(testcase, testResultTab.FeedbackContext, m_TargetDataProvider) as ApplicationTestLogic)
                .Where(logic => logic != null).ToList();
            // The resolver is unloaded as soon as the logics are built, before execution starts.
            viewContext.DlcManager.Unload((IDlc)logicResolver);

            status = executeTestcase.Start(logics, session, ref progress);
            // The run's status replaces the earlier selection status.
            return new CommandResult(status == TestcaseExecutionStatus.Valid ? CommandReturnCodes.Ok : CommandReturnCodes.ExecutionError);
        }

        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            // Running test cases is not recorded for undo.
            return TargetUndoBehavior.Disabled;
        }

        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = Editor.UndoRedo_ExecuteTestcase;
        }
    }
}
