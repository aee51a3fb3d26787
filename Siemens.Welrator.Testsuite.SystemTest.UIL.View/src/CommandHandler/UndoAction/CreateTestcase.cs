using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DlcLifetimeManager;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Utility;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;
using Siemens.Welrator.Testsuite.Common.Licensing;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.UndoAction
{
    /// <summary>
    /// Command Handler responsible to fire command specific to Any Testcase node.
    /// </summary>
    internal class CreateTestcase : BaseCommandHandler
    {
        /// <summary>
        /// Called by the framework to evaluate whether responsibility is present to handle a command.
        /// </summary>
        /// <param name="command">Command Id</param>
        /// <returns>true if the command is handled by this handler; otherwise, false.</returns>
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

            // Exact match on the create command ID.
            return command.CommandID == "Testsuite.SystemTest.CreateTestcase";
        }

        /// <summary>
        /// Called by the framework to evaluate and update the command status.
        /// </summary>
        /// <param name="command">Command to be evaluated.</param>
        /// <param name="updateUi">Holds a command status.</param>
        /// <returns>true if command is handled successfully; otherwise, false.</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // Always enabled; the license is checked only when the command runs.
            updateUi.Enabled = true;
            return true;
        }

        /// <summary>
        /// Called by the framework to execute the action specific to the command.
        /// </summary>
        /// <param name="command">Command to be executed.</param>
        /// <returns>command result indicatin the status of command execution.</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            TestcaseCommandUtility testcaseCommandUtility = new TestcaseCommandUtility();
            // Validates the command before CommandObjects[0] is read below.
            testcaseCommandUtility.ValidateInputCommand(command);
            CommandResult commandResult = new CommandResult(CommandReturnCodes.Fail);

            ILicenseChecker licenseChecker = (ILicenseChecker)command.WorkingContext.DlcManager.Load("Testsuite.LicenseChecker");
            // Without a valid license the command ends with Fail and nothing is created.
            if (!licenseChecker.HasValidLicense())
            {
                return commandResult;
            }

            // The first command object is passed to the workflow as its target.
            IBrowsable browsable = (IBrowsable)command.CommandObjects[0];
            ISessionInformation session = SessionManager.GetSessionMangerInstance.GetSessionInstance(command.WorkingContext);

            ViewLogic.WorkflowWrappers.CreateTestcase createTestcaseWorkflow = new ViewLogic.WorkflowWrappers.CreateTestcase();
            // The list of created browsables is discarded; only the success flag decides the
            // result.
            bool isOperationSuccessful = createTestcaseWorkflow.ExecuteWorkflow(session, browsable, out List<IBrowsable> _);
            commandResult.ReturnCode = isOperationSuccessful ? CommandReturnCodes.OK : CommandReturnCodes.Fail;
            return commandResult;
        }
    }
}
