using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.ApplicationTest.BL;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.UndoAction
{
    /// <summary>
    /// Delete Testcase command
    /// </summary>
    class DeleteTestcase : BaseCommandHandler
    {
        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="command">commnad instance</param>
        /// <returns>Shows the result of the command</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // An empty collection passes this check and reaches the delete workflow with an empty
            // list.
            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects is NULL");
            }

            var session = ApplicationTestManager.GetSessionInstance(command.WorkingContext);

            // Successful only when the delete workflow reports true, otherwise PartialSuccessful.
            return new CommandResult(Execute(command, session) ? CommandReturnCodes.Successful : CommandReturnCodes.PartialSuccessful);
        }

        /// <summary>
        /// This method is called during the command to execute the given command is responsible or not.
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>Returns true if command is responsible.</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException(@"CommandID is NULL");
            }

            // Claims the shared "Common.Delete" command, so this handler runs for delete on
            // whatever it is registered for.
            return "Common.Delete" == command.CommandID;
        }

        /// <summary>
        /// The method is called during context menu actions.
        /// </summary>
        /// <param name="command">The command for which the update of the UI has to be executed.</param>
        /// <param name="updateUi">The description object declares how the UI should be updated by UI components
        /// that are associated to a command ID.</param>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            updateUi.Enabled = true;

            return updateUi.Enabled;
        }

        /// <summary>
        /// Executes the command with testcase browsable list
        /// </summary>
        /// <param name="command">Command instance </param>
        /// <param name="session">Application session</param>
        /// <returns>Shows the status of the command.</returns>
        private bool Execute(ICommand command, ISessionInformation session)
        {
            var browsables = new List<IBrowsable>();
            // The foreach casts each object to IBrowsable, so a non-browsable command object
            // throws InvalidCastException.
            foreach (IBrowsable browsable in command.CommandObjects)
            {
                browsables.Add(browsable);
            }

            return new DeleteTestcaseLogic().ExecuteWorkflow(session, browsables);
        }
    }
}
