/*
 * Offers renaming of DCC charts by forwarding to the generic "Application.Rename" command.
 * UpdateCommandUI enables the entry only for a chart that is not know-how protected. Execute
 * builds a copy of the incoming command aimed at the focused component, runs it through the
 * command processor and returns the forwarded command's result.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Multiuser;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    class ChartRenameExecutor : NoTamperCommandExecutor
    {
        /// <summary>
        /// Check whether a command can be perfomed on the selected object or not.
        /// </summary>
        /// <param name="command">The command to check.</param>
        /// <param name="updateUI">UI formation for the selected command.</param>
        /// <param name="domainObject"></param>
        /// <returns>Always true</returns>
        protected override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI, IDomainObject domainObject)
        {
            Argument.VerifyNotNull(command, "command");
            Argument.VerifyNotNull(updateUI, "updateUI");

            bool result = false;
            if (domainObject != null && UChart.IsChart(domainObject))
            {
                UChart chart = new UChart(domainObject);
                // A protected chart keeps the entry disabled, as does a null object or one that is
                // not a chart.
                result = !chart.IsChartKnowHowProtected;
            }
            updateUI.Enabled = result;
            // Always reports the update as handled, also when the entry is disabled.
            return true;
        }

        /// <summary>
        /// Rename
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <returns>Execution result.</returns>
        public override CommandResult Execute(ICommand command)
        {
            var commandProcessor = Utilities.LoadCommandProcessor(command.WorkingContext);
            ICommand forwardableCommand = PrepareForwardableCommand(commandProcessor, command);
            // Without a forwardable command, the incoming command's unchanged result is returned.
            if (forwardableCommand != null)
            {
                var renameCommandResult = commandProcessor.Execute(forwardableCommand);
                return renameCommandResult.CommandResult;
            }
            return command.CommandResult;
        }

        private ICommand PrepareForwardableCommand(ICommandProcessor commandProcessor, ICommand command)
        {
            // The target is whichever component has focus when the command runs; if that component
            // is not an ICommandTarget, the cast yields null and the forwarded command gets a null
            // target.
            ICommandRouter commandRouter = (ICommandRouter)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandRouter");
            ICommandTarget target = commandRouter.FocusedComponent as ICommandTarget;
            ICommand forwardableCommand = commandProcessor.CreateCommand("Application.Rename");
            // Selection, arguments, context object and the existing result object are passed on
            // unchanged, so the rename acts on the same objects as the original command.
            forwardableCommand.CommandObjects = command.CommandObjects;
            forwardableCommand.CommandTarget = target;
            forwardableCommand.CommandResult = command.CommandResult;
            forwardableCommand.Arguments = command.Arguments;
            forwardableCommand.ContextObject = command.ContextObject;
            return forwardableCommand;
        }
    }
}
