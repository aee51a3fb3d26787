/*
 * Handles the ShowInEditor command by forwarding its first command object to the platform command
 * Engineering.ShowInEditor. That command is created and executed through the CommandProcessor
 * loaded from the working context, and its result is returned.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Constants = Siemens.Welrator.Testsuite.Styleguide.Openness.Constants;


namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler
{
    internal class ShowInEditor : BaseCommandHandler
    {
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

            return command.CommandID == Constants.CommandId.ShowInEditor;
        }

        /// <summary>
        /// Sets Enabled from the responsibility check and always returns true; a null command still
        /// throws, from OnIsResponsible.
        /// </summary>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            updateUi.Enabled = OnIsResponsible(command);
            return true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.WorkingContext == null)
            {
                throw new ArgumentException("WorkingContext");
            }

            if (command.CommandObjects == null || command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("CommandObjects");
            }

            var command_processor = (ICommandProcessor)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            // Only the first command object is forwarded; the cast throws InvalidCastException if
            // it is not an IBrowsable.
            var browsablesType = (IBrowsable)command.CommandObjects[0];

            // The incoming command variable is replaced by the new one, so the Execute call below
            // runs the platform command, not this one.
            command = command_processor.CreateCommand("Engineering.ShowInEditor", new IBrowsable[] { browsablesType });

            return command_processor.Execute(command, CommandProcessingStrategy.Recursive).CommandResult;
        }
    }
}
