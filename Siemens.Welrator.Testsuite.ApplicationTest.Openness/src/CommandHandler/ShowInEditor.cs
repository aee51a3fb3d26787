namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.CommandHandler
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using System;
    using Testsuite.Common.PlatformEntity.Command;

    /// <summary>
    /// The show in editor commandHandler for openness.
    /// </summary>
    internal class ShowInEditor : BaseCommandHandler
    {
        /// <summary>
        /// When overridden in derived class, handles the available commands.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>True if this handler is responsible for the specified command, otherwise false.</returns>
        /// <exception cref="System.ArgumentNullException">command</exception>
        /// <exception cref="System.ArgumentException">CommandID is NULL</exception>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // A command without an ID throws instead of being reported as not handled.
            var commandId = command.CommandID ?? throw new ArgumentException("CommandID is NULL");

            return command.CommandID == "Testsuite.ApplicationTest.Openness.ShowInEditor";
        }

        /// <summary>
        /// Updates the UI.
        /// </summary>
        /// <param name="command">Executed command.</param>
        /// <param name="updateUi">UI update interface.</param>
        /// <returns>True if handled.</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            // The update always reports itself as handled. Only Enabled reflects whether this
            // handler owns the command.
            updateUi.Enabled = this.OnIsResponsible(command);
            return true;
        }

        /// <summary>
        /// Executes the active command.
        /// </summary>
        /// <param name="command">The command that has to be executed.</param>
        /// <returns>CommandResult.</returns>
        /// <exception cref="System.ArgumentNullException">command</exception>
        /// <exception cref="System.ArgumentException">
        /// WorkingContext
        /// or
        /// CommandObjects
        /// </exception>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.WorkingContext == null)
            {
                throw new ArgumentException(nameof(command.WorkingContext));
            }

            // Several objects may be passed, but only the first one is shown in the editor.
            if (command.CommandObjects == null || command.CommandObjects.Count == 0)
            {
                throw new ArgumentException(nameof(command.CommandObjects));
            }

            var commandProcessor = (ICommandProcessor)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var browsableObject = (IBrowsable)command.CommandObjects[0];

            // The incoming command is replaced by a platform ShowInEditor command, so the result
            // returned below is that command's result rather than this one's.
            command = commandProcessor.CreateCommand("Engineering.ShowInEditor", new IBrowsable[] { browsableObject });

            var commandResult = commandProcessor.Execute(command, CommandProcessingStrategy.HandlersOnly);

            return commandResult.CommandResult;
        }
    }
}
