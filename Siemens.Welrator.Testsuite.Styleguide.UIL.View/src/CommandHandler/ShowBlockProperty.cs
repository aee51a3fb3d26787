/*
 * Opens the platform properties dialog for the first selected browsable. It does not show anything
 * itself: it takes the NodeId and ControlId command arguments, wraps them in view-info parameters
 * with a focus flag, and sends a new "Application.ShowPropertiesDialog" command through the
 * command processor of the session's view working context. The UI update enables the command
 * whenever the ID matches, and execute reports success once the inner command has been run.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Automation.FrameApplication.PropertyEditor;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    internal class ShowBlockProperty : BaseCommandHandler
    {
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Ordinal, case-sensitive match on the command ID.
            return "Application.Styleguide.ShowBlockProperty".Equals(command.CommandID, StringComparison.Ordinal);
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

            // CR60123
            updateUi.Enabled = OnIsResponsible(command);

            // The return value tells the caller the UI state was handled; enabling depends only on
            // the ID.
            return true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

			// Null and empty selections are both rejected before any session access.
			if (command.CommandObjects == null || command.CommandObjects.Count == 0)
            {
                throw new ArgumentNullException("CommandObjects");
            }

            var resultCommand = new CommandResult(CommandReturnCodes.CommandFinishedWithErrors);
            // Only the first command object is forwarded; a non-IBrowsable gives null here.
            var browsable = command.CommandObjects[0] as IBrowsable;

            // CR60040 
            //just only call show property dialog command
            // CR60123 NOTE
            // Please don't remove the call to GetSessionInstance. This call configures the
            // working context with all dlc objects required by the workflow.
            var session = StyleguideManager.GetSessionInstance(browsable.GetService<IWorkingContextProvider>().WorkingContext);
            // The processor comes from the session's view working context, not from the command's
            // own context.
            var propertyCommandProcessor = session.ViewWorkingContext.DlcResolver.Get<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor");
            
            // Both arguments are read through ToString, so the command must carry NodeId and
            // ControlId.
            var propertyInfo = new ShowPropertyViewInfoParams
                {
                    NodeId = command.Arguments["NodeId"].ToString(), 
                    ControlId = command.Arguments["ControlId"].ToString()
                };

            var parameter = new NameObjectCollection
            {
                { "ShowPropertyViewInfo", PropertyViewInfoFactory.CreateShowPropertyViewInfo(propertyInfo) },
                { "SetFocus", true }
            };
            // The local command variable is replaced; from here on it refers to the
            // properties-dialog command built for the single browsable.
            command = propertyCommandProcessor.CreateCommand("Application.ShowPropertiesDialog", new IBrowsable[] { browsable }, parameter);

            propertyCommandProcessor.Execute(command);
            
            // Success is reported without looking at any result of the inner execution.
            resultCommand.ReturnCode = CommandReturnCodes.CommandFinishedSuccessful;

            return resultCommand;
        }
    }
}
