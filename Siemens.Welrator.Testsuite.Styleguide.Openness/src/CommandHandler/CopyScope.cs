/*
 * Handles the copy-scope command: it checks that the command carries one object and an action
 * named CopyScope whose parameters hold only targetRuleSet, then reads the target rule set
 * browsable from those parameters. It gets the current scope by running the GetScope handler on
 * the same command. It then passes the scope's browsables, the session's workflow manager and the
 * target to ScopeHandling.UpdateScope. The result is a Success CommandResult whose ReturnValue is
 * false when no scope collection was found and otherwise holds what UpdateScope returned; a
 * missing target rule set yields an Exception result instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Constants = Siemens.Welrator.Testsuite.Styleguide.Openness.Constants;


namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler
{
    internal class CopyScope : BaseCommandHandler
    {
        #region Constants

        /// <summary>
        /// Expected value of the ActionName argument; any other value makes
        /// PerformCommandValidation throw InvalidOperationException.
        /// </summary>
        private const string CopyScopeMethodName = "CopyScope";
        /// <summary>
        /// Key searched for in the action parameter list, both by the validation and by
        /// GetActionParameter.
        /// </summary>
        private const string TargetRulesetParameterName = "targetRuleSet";

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Matches by exact, case-sensitive string equality with CommandId.CopyScope; a null ID
        /// throws rather than returning false.
        /// </summary>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            return command.CommandID == Constants.CommandId.CopyScope;
        }

        /// <summary>
        /// Does not set Enabled on updateUi; the returned flag is just the responsibility check for
        /// the command.
        /// </summary>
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

            return OnIsResponsible(command);
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("CommandObjects");
            }

            // Validation must run before GetActionParameter, which casts and iterates the
            // parameter list without any null checks of its own.
            PerformCommandValidation(command);
            IBrowsable targetRulesetBrowsable;
            GetActionParameter(command, out targetRulesetBrowsable);

            // Reached when the targetRuleSet value is not an IBrowsable, or when the parameter
            // list was empty: validation accepts an empty list, and GetActionParameter then leaves
            // the out value null.
            if (targetRulesetBrowsable == null)
            {
                return new CommandResult(CommandReturnCodes.Exception) { Exception = new UserException("FeedbackStyleguide",
                    "Text_MessageCell",
                    "Target rule set cannot be NULL"
                    ) };
            }

            // call common get scope command method: GetScope
            var getScopeResult = new GetScope().Execute(command);
            // GetScope receives this same command with its objects and arguments unchanged; a
            // ReturnValue that is not an IBrowsableCollection is treated as having no scope.
            var scope = getScopeResult.ReturnValue as IBrowsableCollection;

            // Starts as Success with ReturnValue false, so the no-scope case reports success with
            // a false value rather than an error.
            var scopeResult = new CommandResult(CommandReturnCodes.Success){
                ReturnValue = false
            };

            if (scope == null)
            {
                return scopeResult;
            }

            // Cast throws InvalidCastException if an element of the scope is not an IBrowsable.
            var scopeBrowsables = scope.Cast<IBrowsable>().ToList();

            // The session, and with it the workflow manager handed to UpdateScope, is looked up
            // from the command's working context.
            SessionInformation sessionInformation = StyleguideManager.GetSessionInstance(command.WorkingContext);

            // call openness common scope handling
            var updateScopeResult = new ScopeHandling.UpdateScope().Update(scopeBrowsables, sessionInformation.WorkflowManager, targetRulesetBrowsable);

            scopeResult.ReturnValue = updateScopeResult;
            return scopeResult;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Throws on the first rule that fails. CommandObjects must be non-null with exactly one
        /// entry, and Arguments must be non-empty. ActionName must equal CopyScope, and Parameters
        /// must be a List&lt;KeyValuePair&lt;string, object&gt;&gt; whose keys are all
        /// targetRuleSet. An empty list passes that last rule, because All is true when there are
        /// no elements.
        /// </summary>
        private void PerformCommandValidation(ICommand command)
        {
            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects is NULL");
            }

            if (command.CommandObjects.Count != 1)
            {
                throw new ArgumentException("Command Objects count is not matching");
            }

            if (command.Arguments == null)
            {
                throw new ArgumentException("Arguments is NULL");
            }

            if (command.Arguments.Count == 0)
            {
                throw new ArgumentOutOfRangeException("Arguments are not available");
            }

            if (!command.Arguments.AllKeys.Contains(Constants.CommandArguments.ActionName))
            {
                throw new ArgumentException("ActionName is missing");
            }

            // The as-cast turns a value that is not a string into null, which fails the comparison
            // and is reported as an incorrect method call.
            if (command.Arguments[Constants.CommandArguments.ActionName] as string != CopyScopeMethodName)
            {
                throw new System.InvalidOperationException("Incorrect method call");
            }

            if (!command.Arguments.AllKeys.Contains(Constants.CommandArguments.ActionParameters))
            {
                throw new ArgumentException("Parameters are missing");
            }

            var actionParameters = command.Arguments[Constants.CommandArguments.ActionParameters] as List<KeyValuePair<string, object>>;

            if (actionParameters == null)
            {
                throw new InvalidDataException("Parameters are missing");
            }

            string[] mandatoryParameters = { TargetRulesetParameterName };

            if (!actionParameters.All(x => mandatoryParameters.Contains(x.Key)))
            {
                throw new InvalidDataException("Parameters are missing");
            }
        }

        /// <summary>
        /// Takes the value of the first targetRuleSet entry; a value that is not an IBrowsable
        /// gives null, and later entries with the same key are ignored.
        /// </summary>
        private void GetActionParameter(ICommand command, out IBrowsable targetRulesetBrowsable)
        {
            targetRulesetBrowsable = null;
            var actionParameters = command.Arguments[Constants.CommandArguments.ActionParameters] as List<KeyValuePair<string, object>>;

            foreach (var parameter in actionParameters)
            {
                if (parameter.Key.Equals(TargetRulesetParameterName))
                {
                    targetRulesetBrowsable = parameter.Value as IBrowsable;
                    break;
                }
            }
        }

        #endregion
    }
}
