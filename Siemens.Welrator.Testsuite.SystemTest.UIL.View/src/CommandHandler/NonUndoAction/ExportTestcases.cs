using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.ImportExport;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Utility;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.NonUndoAction
{
    /// <summary>
    /// Class implements the command to export testcases.
    /// </summary>
    internal class ExportTestcases : BaseCommandHandler
    {
        /// <summary>
        /// Checks whether this command is responsible for the given command object.
        /// </summary>
        /// <param name="command">command object</param>
        /// <exception cref="ArgumentNullException">If command is null</exception>
        /// <exception cref="ArgumentException">If command id is null</exception>
        /// <returns>true if responsible, false otherwise</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            return command.CommandID == "Testsuite.SystemTest.ExportTestcase";
        }

        /// <summary>
        /// Updates the commands UI
        /// </summary>
        /// <param name="command">The command object</param>
        /// <param name="updateUi">UIUpdate object</param>
        /// <exception cref="ArgumentNullException">If command is null</exception>
        /// <exception cref="ArgumentNullException">If updateUI is null</exception>
        /// <returns>True if commands UI could be updated</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            // Enable this command
            updateUi.Enabled = true;
            return true;
        }

        /// <summary>
        /// Returns the behavior of this command class if the command will be executed.
        /// </summary>
        /// <param name="command">command object</param>
        /// <returns>Undo behavior of the command</returns>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            // Command is not undo-able
            return TargetUndoBehavior.None;
        }

        /// <summary>
        /// Performs the command action
        /// </summary>
        /// <param name="command">ICommand</param>
        /// <exception cref="ArgumentNullException">command == null</exception>
        /// <returns>Command result</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            var testcaseBrowsableUtility = new TestcaseBrowsableUtility();

            // Fetched first, so a missing feedback service throws before any dialog is shown.
            var feedbackContext = GetFeedbackContext(command);

            // A direct cast throws InvalidCastException if the loaded object is not an
            // ISettingsService.
            var serviceSetting = (ISettingsService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");

            var sessionInformation = SessionManager.GetSessionMangerInstance.GetSessionInstance(command.WorkingContext);

            IBrowsable editedBrowsable;
            var testcaseCollection = testcaseBrowsableUtility.GetTestcaseCollection(command.CommandObjects, sessionInformation, out editedBrowsable);
            // An empty selection is reported to the user but still counts as Ok.
            if (!testcaseCollection.Any())
            {
                PublishExportResults(feedbackContext, "Export_NoTestcaseToExport");
                return new CommandResult(CommandReturnCodes.Ok);
            }
            var importExportUtility = new ImportExportUtility();
            // The save dialog starts in the directory stored under this settings key. The same key
            // is written back after the export.
            var exportPayload = importExportUtility.GetPayloadWithInitialSettings(ImportExportDialogModes.Export, serviceSetting, "General/Application/DataExportStorageLocation");

            var importExportDialog = new ImportExportDialog();
            // When the dialog is cancelled, the result is Failed with no message, and the stored
            // location is left unchanged.
            if (!importExportDialog.ShowSaveDialog(exportPayload))
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }

            var isSuccess = new ExportTestcaseLogic().ExecuteWorkflow(testcaseCollection, exportPayload, importExportUtility, sessionInformation);

            // Only success is published here. A failed export publishes nothing from this method.
            if (isSuccess)
            {
                PublishExportResults(feedbackContext, "Export_SuccessMessage");
            }

            // The chosen directory is stored whether or not the export succeeded, so the next
            // export starts there.
            importExportUtility.UpdateExportLocation(serviceSetting, "General/Application/DataExportStorageLocation", exportPayload.InitialDirectory, Path.GetDirectoryName(exportPayload.FilePath.FirstOrDefault()));

            return !isSuccess ? new CommandResult(CommandReturnCodes.Failed) : new CommandResult(CommandReturnCodes.Ok);
        }

        /// <summary>
        /// Handle the exception and publish the UI messages.
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>Feedback context</returns>
        private static IFeedbackContext GetFeedbackContext(ICommand command)
        {
            var feedbackService = command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService;
            if (feedbackService == null)
            {
                throw new NotSupportedException("Feedback service cannot be null");
            }
            return feedbackService.DefaultContext;
        }

        /// <summary>
        /// Publish the exported message or error message.
        /// </summary>
        /// <param name="feedbackContext">Feedback context</param>
        /// <param name="errorMessageId">error message id</param>
        private void PublishExportResults(IFeedbackContext feedbackContext, string errorMessageId)
        {
            if (feedbackContext == null)
            {
                throw new ArgumentNullException(nameof(feedbackContext));
            }
            // The shared default context gets the export title only for this one message. It is
            // restored afterwards so later messages on that context keep their own title.
            var previousTitleMLString = feedbackContext.TitleMultiLanguageString;
            MultiLanguageString newTitleMLString = new MultiLanguageString("ExportMessageTitle", typeof(StringResources.ImportExport));
            feedbackContext.TitleMultiLanguageString = newTitleMLString;
            feedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", errorMessageId);
            feedbackContext.TitleMultiLanguageString = previousTitleMLString;
        }
    }
}
