using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Utility;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.UndoAction
{
    /// <summary>
    /// DeleteTestcase Command
    /// </summary>
    class DeleteTestcase : BaseCommandHandler
    {
        /// <summary>
        /// Executes commands of "DeleteTestcase"
        /// </summary>
        /// <param name="command">command</param>
        /// <returns>Command Result</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            // The command is validated before its WorkingContext is used for the session lookup.
            TestcaseCommandUtility utility = new TestcaseCommandUtility();
            utility.ValidateInputCommand(command);
            ISessionInformation session = SessionManager.GetSessionMangerInstance.GetSessionInstance(command.WorkingContext);
            // Ok only when the delete workflow reports success, Fail otherwise.
            return new CommandResult(Execute(command, session) ? CommandReturnCodes.Ok : CommandReturnCodes.Fail);
        }

        /// <summary>
        /// OnIsResponsible function for Checking whether a command is responsible to handle or not.
        /// </summary>
        /// <param name="command">command</param>
        /// <returns>True or False </returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            // A null CommandID is rejected with an exception rather than reported as not
            // responsible.
            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            return "Common.Delete" == command.CommandID;
        }

        /// <summary>
        /// Update UI function used to Update UI.
        /// </summary>
        /// <param name="command">command</param>
        /// <param name="updateUi">updateUi</param>
        /// <returns>True / False</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }
            // The assignment yields true, so Delete is always enabled and this method always
            // returns true.
            return updateUi.Enabled = true;
        }

        /// <summary>
        /// This function executes the delete workflow
        /// </summary>
        /// <param name="session">This is the instance of Session which contains all the information of current working session.</param>
        /// <param name="command">command</param>
        /// <returns>True or false</returns>
        private bool Execute(ICommand command, ISessionInformation session)
        {
            // foreach casts each command object to IBrowsable, so a command object of any other
            // type throws InvalidCastException before the workflow runs.
            List<IBrowsable> listOfSelectedBrowsables = new List<IBrowsable>();

            foreach (IBrowsable selectedBrowsable in command.CommandObjects)
            {
                listOfSelectedBrowsables.Add(selectedBrowsable);
            }

            DeleteTestcaseLogic deleteTestcaseLogic = new DeleteTestcaseLogic();
            return deleteTestcaseLogic.ExecuteWorkflow(session, listOfSelectedBrowsables);
        }
    }
}
