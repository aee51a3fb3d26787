using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ProjectManager;
using Siemens.Welrator.Testsuite.ApplicationTest.BL;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Base.BL;
using Siemens.Welrator.Testsuite.Common.Licensing;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.ClipboardSupport;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.UndoAction
{
    /// <summary>
    /// Creates a testcase
    /// </summary>
    class CreateTestcase : BaseCommandHandler
    {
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

            return command.CommandID == "Testsuite.ApplicationTest.CreateTestcase";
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
        /// Executes the command and creates a testcase
        /// </summary>
        /// <param name="command">commnad instance</param>
        /// <returns>Shows the result of the command</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException(@"CommandObjects is NULL");
            }

            if (command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("CommandObjects count is 0");
            }

            // Starts as PartialSuccessful, so every early exit reports partial success without
            // creating anything.
            var returnCode = new CommandResult(CommandReturnCodes.PartialSuccessful);

            // Without a valid licence the command stops here. No testcase is created and no error
            // is raised.
            var licenseChecker = (ILicenseChecker)command.WorkingContext.DlcManager.Load("Testsuite.LicenseChecker");
            var hasvalidLicense = licenseChecker.HasValidLicense();
            if (!hasvalidLicense)
            {
                return returnCode;
            }

            // Only the first command object is used as the node to create under; any further
            // selected objects are ignored.
            var privateProjectTreeNode = (IBrowsable)command.CommandObjects[0];

            var session = ApplicationTestManager.GetSessionInstance(command.WorkingContext);
            List<IBrowsable> browsableObjects;
            var createTestcaseLogic = new CreateTestcaseLogic();
            var status = createTestcaseLogic.ExecuteWorkflow(session, privateProjectTreeNode, out browsableObjects);
            // The workflow's boolean decides the code: true gives Successful, false keeps
            // PartialSuccessful.
            returnCode.ReturnCode = status ? CommandReturnCodes.Successful : CommandReturnCodes.PartialSuccessful;

            return returnCode;
        }
    }
}
