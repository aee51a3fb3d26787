/*
 * Runs one or more styleguide rulesets for the ruleset, ruleset list or styleguide folder given in
 * the command arguments. The license is checked first, then the parameters are collected, and
 * RunRulesetHandler resolves the rulesets to run. Execution stops with a recoverable error when
 * any ruleset has an invalid configuration or when a PLC in the refreshed scope is online;
 * otherwise the rulesets are run inside a progress scope. A new handler is created per execution
 * and stored in a field, so the field holds the state of the latest run. The returned wrapper
 * carries the feedback context, the root message cell's warning and error counts and the execution
 * status.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.Services;
using Siemens.Welrator.Testsuite.Base.Services.Public;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Internal;
using Siemens.Welrator.Testsuite.Common.Licensing;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Services;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using Siemens.Welrator.Testsuite.Openness;
using Siemens.Welrator.Testsuite.Openness.Model.Browsables;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.WorkflowHandler;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHanldingLogic;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.FeedbackManagement;

namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler
{
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;

    /// <summary>
    /// Handles styleguide runner.
    /// </summary>
    internal class RunRuleset : BaseCommandHandler
    {
        /// <summary>
        /// Name of ruleset in argument.
        /// </summary>
        private const string RulesetParameterName = "ruleset";

        /// <summary>
        /// Name of ruleset list in argument.
        /// </summary>
        private const string RulesetListParameterName = "rulesetList";

        /// <summary>
        /// Argument key whose value is appended to the parameter list, after any ruleset entries
        /// collected so far.
        /// </summary>
        private const string StyleGuideFolderParameterName = "styleGuideFolder";

        /// <summary>
        /// Reference of TargetUi-Configuration.
        /// </summary>
        private ITargetUiDataProvider m_SplUiProvider;

        /// <summary>
        /// Represents an Execution helper for Runset.
        /// </summary>
        private RunRulesetHandler m_ExecutionHelper;

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="RunRuleset"/> class.
        /// </summary>
        /// <param name="uiDataProvider">Instance of <see cref="ITargetUiDataProvider"/></param>
        public RunRuleset(ITargetUiDataProvider uiDataProvider)
        {
            // Construction fails at once with InvalidDataException when no target UI provider is
            // given, as every execution passes it to RunRulesetHandler.
            this.m_SplUiProvider = uiDataProvider ?? throw new InvalidDataException("Target-UI Configuration not available");
        }

        #endregion

        #region Protected Method

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="command">The command to execute</param>
        /// <returns>The command result that describes the exeucution status of the command</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // An empty object list is reported with ArgumentNullException as well, not only a null
            // one.
            if (command.CommandObjects == null || command.CommandObjects.Count == 0)
            {
                throw new ArgumentNullException(nameof(command.CommandObjects));
            }

            // The license is checked before any argument is read, so a missing license is reported
            // even when the parameters are wrong.
            if (!this.IsLicenseValid(command, out CommandResult validLicenseResult))
            {
                return validLicenseResult;
            }

            // Starts with the default return code; it is set to Ok only inside the progress block.
            CommandResult result = new CommandResult(default(CommandReturnCodes));
            IWorkingContext workingContext = command.WorkingContext;
            IWorkingContext viewWorkingContext = Utilities.ViewWorkingContext;

            // Ensure that the parameters are valid
            var parameterList = this.ExtractParameterDetails(command);
            if (!this.AreParametersValid(parameterList, out CommandResult commandResult))
            {
                return commandResult;
            }

            // Plus one to include the WorkflowMessageCell
            int feedBackStep = parameterList.Count + 1;

            // Feedback goes to the view working context when one exists, otherwise to the
            // command's context.
            ITestsuiteFeedbackProvider progressFeedbackProvider = new RulesetFeedbackProvider(viewWorkingContext ?? workingContext);

            // A new handler replaces the one from any earlier execution, so GetExecutionResult and
            // the logging below report only this run.
            this.m_ExecutionHelper = new RunRulesetHandler(new TestsuiteLogger(), progressFeedbackProvider, this.m_SplUiProvider);
            List<IBrowsable> executionRulesets = this.m_ExecutionHelper.GetRulesetCollection(parameterList, command.WorkingContext);

            // If no rulesets were resolved, the first parameter is treated as the styleguide
            // folder; otherwise the folder is the parent of the first ruleset only, found through
            // its ParentBrowsable service.
            IBrowsable styleGuideFolder = executionRulesets.Count == 0 ? parameterList[0] : executionRulesets[0].GetService<ParentBrowsable>().Parent;

            this.m_ExecutionHelper.SetupRootStyleguideMessageCell(styleGuideFolder);

            // The returned names can repeat, so they are made distinct before they are joined.
            var invalidRulesetNames = this.m_ExecutionHelper.ValidateRuleSets(executionRulesets, workingContext, styleGuideFolder);
            if (invalidRulesetNames.Count > 0)
            {
                // Joins the names with ", ", for example ["A", "B", "A"] gives "A, B" in the error
                // message.
                IList<string> distinctInvalidationNames = invalidRulesetNames.Distinct().ToList();
                StringBuilder invalidRuleSetNameMessage = new StringBuilder();
                foreach (string name in distinctInvalidationNames)
                {
                    if (invalidRuleSetNameMessage.Length != 0)
                    {
                        invalidRuleSetNameMessage.Append(", ");
                    }

                    invalidRuleSetNameMessage.Append(name);
                }

                return new CommandResult(CommandReturnCodes.RecoverableError) { Exception = new UserException("FeedbackStyleguide", "Text_MessageCell", new MultilingualText($"Rule set(s) execution precondition not met - {invalidRuleSetNameMessage} are with invalid rule configuration")) };
            }

            // The scope is refreshed before the online check, so the check sees the current scope
            // of each ruleset.
            this.m_ExecutionHelper.RefreshRulesetScope(executionRulesets, command.WorkingContext);
            // True means at least one PLC in the scope is online, which blocks the whole run.
            if (this.m_ExecutionHelper.CheckScopeOnlineState(executionRulesets))
            {
                return new CommandResult(CommandReturnCodes.RecoverableError) { Exception = new UserException("FeedbackStyleguide", "Text_MessageCell", new MultilingualText("Rule set(s) execution precondition not met - one or more selected PLCs are in online mode")) };
            }

            IInteractiveWorkflow executeWorkflow = GetExecuteWorkflow(workingContext);

            // The progress scope is closed by the using block even if execution throws.
            IProgressService progressService = ProgressServiceAccess.GetFromWorkingContext(workingContext);
            int feedbackStepToExecute = 0;

            using (var progress = progressService.BeginProgress(this.m_ExecutionHelper.GetBeginProgressParameters(feedBackStep, false)))
            {
                // Setup advances feedbackStepToExecute by reference; the updated value is the
                // starting step passed to ExecuteRuleSet.
                this.m_ExecutionHelper.InitialFeedBackWindowSetup(progress, ref feedbackStepToExecute);

                bool executionStatus = this.m_ExecutionHelper.ExecuteRuleSet(executionRulesets, progress, feedbackStepToExecute, executeWorkflow, styleGuideFolder, workingContext);
                this.m_ExecutionHelper.LogExecutionFinishedResults();
                // The return code is Ok even when executionStatus is false; the status is carried
                // inside the result wrapper instead.
                result.ReturnCode = CommandReturnCodes.Ok;
                result.ReturnValue = this.CreateTestResultWrapper(this.m_ExecutionHelper.GetExecutionResult(), progressFeedbackProvider.FeedbackContext, executionStatus);
            }

            return result;
        }

        /// <summary>
        /// Determines whether the command can be executed on the current target
        /// </summary>
        /// <param name="command">The command to execute</param>
        /// <returns>True, if the command can be executed; otherwise false</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Ordinal, case-sensitive comparison with the full command ID.
            return command.CommandID == "Testsuite.Styleguide.Openness.RunRuleset";
        }

        /// <summary>
        /// Determines when the command needs to be refreshed
        /// </summary>
        /// <param name="command">The command to check</param>
        /// <param name="updateUi">Determines when the command needs to be refreshed</param>
        /// <returns>True, if the command needs to be refreshed; otherwise false</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            // Only reports responsibility; updateUi is checked for null but never changed.
            return this.OnIsResponsible(command);
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Gets the workflow instance for the run ruleset
        /// </summary>
        /// <param name="workingContext">The reference to the working context</param>
        private static IInteractiveWorkflow GetExecuteWorkflow(IWorkingContext workingContext)
        {
            // The workflow is looked up by name in the workflow manager of this working context's
            // session.
            return StyleguideManager.GetSessionInstance(workingContext).WorkflowManager.GetInteractiveWorkflow("Application.Styleguide.RunRuleset");
        }

        /// <summary>
        /// Creates a result wrapper object
        /// </summary>
        /// <param name="messageCell">The reference of the message cell</param>
        /// <param name="feedbackContext">The feedback context object</param>
        /// <param name="executionStatus">Execution status</param>
        private TestResultWrapper CreateTestResultWrapper(IMessageCell messageCell, IFeedbackContext feedbackContext, bool executionStatus)
        {
            // The counts are read from the root message cell after execution has finished.
            return new TestResultWrapper(feedbackContext, messageCell.WarningCount, messageCell.ErrorCount, executionStatus);
        }

        /// <summary>
        /// Validates the license availability
        /// </summary>
        /// <param name="command">Contains the running command</param>
        /// <param name="commandResult">The result of the command</param>
        private bool IsLicenseValid(ICommand command, out CommandResult commandResult)
        {
            // The license checker is loaded by name from the DLC manager and cast to
            // ILicenseChecker.
            var licenseChecker = (ILicenseChecker)command.WorkingContext.DlcManager.Load("Testsuite.LicenseChecker");

            if (!licenseChecker.HasValidLicense())
            {
                commandResult = new CommandResult(CommandReturnCodes.RecoverableError)
                                    {
                                        Exception = new UserException(
                                            "FeedbackStyleguide",
                                            "Text_MessageCell",
                                            new MultilingualText(
                                                "Rule set(s) execution precondition not met - TIA Portal Test Suite Advanced license not found")),
                                    };

                return false;
            }

            // No result is produced when the license is valid; the caller reads the out value only
            // when false is returned.
            commandResult = default(CommandResult);

            return true;
        }

        /// <summary>
        /// Builds the list in argument order: each "ruleset" entry is appended, a "rulesetList"
        /// entry replaces everything gathered so far, and a "styleGuideFolder" entry is appended.
        /// For example [ruleset A, rulesetList {B, C}, styleGuideFolder F] yields [B, C, F].
        /// </summary>
        private List<IBrowsable> ExtractParameterDetails(ICommand command)
        {
            List<IBrowsable> result = new List<IBrowsable>();
            List<KeyValuePair<string, object>> parameterList = (List<KeyValuePair<string, object>>)command.Arguments["Parameters"];
            foreach (KeyValuePair<string, object> parameter in parameterList)
            {
                // Null ruleset values are skipped; a non-null value that is not an IBrowsable is
                // added as null and later rejected by AreParametersValid.
                if (parameter.Key.Equals(RulesetParameterName) && parameter.Value != null)
                {
                    result?.Add(parameter.Value as IBrowsable);
                }

                if (parameter.Key.Equals(RulesetListParameterName))
                {
                    // The value must be an IBrowsable array; the Select and ToList copy it into a
                    // new list so later appends do not touch the array.
                    IBrowsable[] executionTargetList = (IBrowsable[])parameter.Value;
                    List<IBrowsable> styleGuideRulesetCollection =
                        executionTargetList?.Select(
                                s => s).ToList();
                    result = styleGuideRulesetCollection;
                }

                if (parameter.Key.Equals(StyleGuideFolderParameterName))
                {
                    // The folder value is appended even when null, in which case
                    // AreParametersValid rejects the list.
                    IBrowsable styleGuideRulesetCollection = (IBrowsable)parameter.Value;
                    result?.Add(styleGuideRulesetCollection);
                }
            }

            return result;
        }

        private bool AreParametersValid(
            List<IBrowsable> parameterList,
            out CommandResult commandResult)
        {
            // An empty list or any null entry produces the recoverable error, so the later code
            // can use parameterList[0] and the entries without null checks.
            if (parameterList.Count == 0 || parameterList.Any(x => x == null))
            {
                commandResult = new CommandResult(CommandReturnCodes.RecoverableError)
                {
                    Exception = new UserException(
                        "FeedbackStyleguide",
                        "Text_MessageCell",
                        new MultilingualText(
                            "Object(s) reference not set to an instance of an object")),
                };
                return false;
            }

            commandResult = default(CommandResult);
            return true;
        }
        #endregion
    }
}
