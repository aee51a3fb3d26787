namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.CommandHandler
{
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.Testsuite.Base.BL.Workflow;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
    using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
    using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;

    /// <summary>
    /// The command to delete a Testcase.
    /// </summary>
    internal class DeleteTestcase : BaseCommandHandler
    {
        /// <summary>
        /// determines if this instance is responsible for the specified command
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>True, if this instance is responsible for the specified command</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when command is null.</exception>
        /// <exception cref="System.ArgumentException">Thrown when command id is null.</exception>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // A null ID throws instead of returning false, so callers must always supply an ID
            // before asking for responsibility.
            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Matches the shared "Common.Delete" ID with an exact, case-sensitive comparison, so
            // this handler claims every delete command routed to it.
            return "Common.Delete".Equals(command.CommandID);
        }

        /// <summary>
        /// Determines if the command is visible/active for the current command context
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="updateUi">The Ui update information (visible, active, icon, etc).</param>
        /// <returns>
        /// Returns true if the command could be updated without an error and false in the negative case.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when updateUi is null.
        /// </exception>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // Always enabled, whatever is selected. The command argument is never read here, so it
            // may be null.
            updateUi.Enabled = true;
            return true;
        }

        /// <summary>
        /// The command execution action method.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>A <see cref="CommandResult"/>the command execute result.</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            bool executeWorkflow = this.ExecuteWorkflow(command);
            // A workflow that returns false is reported as Cancel rather than as an error, so
            // callers cannot tell a declined delete from a failed one.
            return new CommandResult(executeWorkflow ? CommandReturnCodes.OK : CommandReturnCodes.Cancel);
        }

        /// <summary>
        /// Executes the delete workflow for the command objects.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>True, if the delete workflow succeeded</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when command is null.</exception>
        /// <exception cref="System.ArgumentException">Thrown when command objects list is null.</exception>
        private bool ExecuteWorkflow(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects is NULL");
            }

            // The session comes from the command's own working context, so the delete acts on that
            // context's session.
            ISessionInformation session = ApplicationTestManager.GetSessionInstance(command.WorkingContext);
            
            var cmdObjList = new List<IBrowsable>();

            // Each command object is cast to IBrowsable, so a non-browsable entry throws
            // InvalidCastException. An empty selection passes an empty list to the delete logic.
            foreach (IBrowsable obj in command.CommandObjects)
            {
                cmdObjList.Add(obj);
            }

            DeleteTestcaseLogic deleteTcLogic = new DeleteTestcaseLogic();
            return deleteTcLogic.ExecuteWorkflow(session, cmdObjList);
        }
    }
}
