/*
 * Runs the selected rulesets through the interactive workflow registered under the same command
 * ID. Each execute builds a fresh RunRulesetHandler, then goes through fixed stages in order:
 * license check, ruleset collection, message-cell setup, validation, scope refresh and online
 * check, workflow lookup, and execution inside a progress scope. Each failed stage returns early
 * with its own return code; a scope that is online ends the run with only a warning. The UI update
 * enables the command whenever the ID matches, so all checks of the selection happen at execute
 * time.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using Siemens.Welrator.Testsuite.Base.Services;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHanldingLogic;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.Base.UIL.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Common.Licensing;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// Command handler for running rulesets; it holds the target UI provider for its whole lifetime
    /// and builds a new execution helper on each run.
    /// </summary>
    internal class RunRuleset : BaseCommandHandler
    {
        #region declaration
        /// CR60040
        private readonly ITargetUiDataProvider m_SplUiProvider;   
        /// <summary>
        /// Replaced on every OnExecute with a new logger and a feedback provider bound to that
        /// command's working context, so no run state carries over to the next run.
        /// </summary>
        private RunRulesetHandler m_ExecutionHelper;
        #endregion

        public RunRuleset(ITargetUiDataProvider uiDataProvider)
        {
            // A missing provider fails construction, so the handler always has one when executing.
            m_SplUiProvider = uiDataProvider ?? throw new ArgumentNullException(@"Target-UI configuration not available");
        }

        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Ordinal, case-sensitive comparison; a null CommandID simply yields false.
            return "Application.Styleguide.RunRuleset".Equals(command.CommandID, StringComparison.Ordinal);
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            
            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // Enabling does not depend on the selection; an empty selection is rejected only later
            // in OnExecute.
            updateUi.Enabled = OnIsResponsible(command);

            return true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            // Null and empty selections are both reported as ArgumentNullException.
            if (command.CommandObjects == null || command.CommandObjects.Count == 0)
            {
                throw new ArgumentNullException("CommandObjects");
            }

            var workingContext = command.WorkingContext;                       
            m_ExecutionHelper = new RunRulesetHandler(new TestsuiteLogger(), new RulesetFeedbackProvider(workingContext), m_SplUiProvider); 
            // One progress step is added to the count of selected objects, so 3 selected objects
            // give pbarSteps = 4.
            const int progressbarSteps = 1;
            var resultCommand = new CommandResult(CommandReturnCodes.CommandFinishedWithErrors);

            // The license is checked before any ruleset work; without a valid license the command
            // ends with errors and shows no feedback.
            if (!((ILicenseChecker)workingContext.DlcManager.Load("Testsuite.LicenseChecker")).HasValidLicense())
            {
                return resultCommand;
            }
            
            IBrowsable selectedBrowsable;
            var pbarSteps = command.CommandObjects.Count + progressbarSteps;
            var rulesetBrowsableCol = m_ExecutionHelper.GetRulesetCollection(command.CommandObjects, command.WorkingContext);

            // If no rulesets are found in the selection, the first selected object anchors the
            // feedback; otherwise the parent of the first ruleset does.
            if (rulesetBrowsableCol.Count == 0)
            {
                selectedBrowsable = command.CommandObjects[0] as IBrowsable;
            }
            else
            {
                selectedBrowsable = rulesetBrowsableCol[0].GetService<ParentBrowsable>().Parent;
            }
            // The same anchor browsable is later passed to validation and execution.
            m_ExecutionHelper.SetupRootStyleguideMessageCell(selectedBrowsable);

            // A single invalid ruleset stops the whole run before any scope refresh or execution.
            var invalidScopeCount = m_ExecutionHelper.ValidateRuleSets(rulesetBrowsableCol , workingContext, selectedBrowsable).Count;
            if (invalidScopeCount > 0)
            {
                m_ExecutionHelper.SetPreConditionFinishedResults();
                resultCommand.ReturnCode = CommandReturnCodes.CommandFinishedWithErrors;
                return resultCommand;       
            }

            // The scope is refreshed before its online state is read, so the check sees current
            // data.
            m_ExecutionHelper.RefreshRulesetScope(rulesetBrowsableCol, workingContext);
            var scopeOnlineState = m_ExecutionHelper.CheckScopeOnlineState(rulesetBrowsableCol);
            // An online scope shows a warning and returns success, even though no ruleset ran.
            if (scopeOnlineState)
            {
                MessageBox.Show(RulesetFeedback.MsgExecutionAborted,
                RulesetFeedback.ScopeOnlineState, RulesetFeedback.MsgHeader,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                resultCommand.ReturnCode = CommandReturnCodes.CommandFinishedSuccessful;
                return resultCommand;

            }
            
            var executeWorkflow = GetExecuteWorkflow(workingContext);

            // Without a registered workflow, precondition results are finished and the command
            // ends with errors.
            if (executeWorkflow == null)
            {
                m_ExecutionHelper.SetPreConditionFinishedResults();
                resultCommand.ReturnCode = CommandReturnCodes.CommandFinishedWithErrors;
                return resultCommand;
            }

            var progressService = ProgressServiceAccess.GetFromWorkingContext(workingContext);

            var beginValue = 0;
            // The progress scope is disposed when the using block exits on either return.
            using (var progress = progressService.BeginProgress(m_ExecutionHelper.GetBeginProgressParameters(pbarSteps, true)))
            {

                // beginValue is passed by reference so that the initial feedback setup can move
                // the starting progress position that ExecuteRuleSet continues from.
                m_ExecutionHelper.InitialFeedBackWindowSetup(progress, ref beginValue);

                var isRulesetExecuted = m_ExecutionHelper.ExecuteRuleSet(rulesetBrowsableCol,
                    progress, beginValue, executeWorkflow, selectedBrowsable, workingContext);

                // Finished results are logged only after a successful execution.
                if (isRulesetExecuted)
                {
                    m_ExecutionHelper.LogExecutionFinishedResults();

                    resultCommand.ReturnCode = CommandReturnCodes.CommandFinishedSuccessful;
                    return resultCommand;
                }

                resultCommand.ReturnCode = CommandReturnCodes.CommandFinishedWithErrors;
                return resultCommand;
            }
        }

        private static IInteractiveWorkflow GetExecuteWorkflow(IWorkingContext workingContext)
        {
            var session = StyleguideManager.GetSessionInstance(workingContext);
            // The workflow is looked up under the same ID as the command this handler answers.
            return session.WorkflowManager.GetInteractiveWorkflow("Application.Styleguide.RunRuleset");
        }
    }
}
