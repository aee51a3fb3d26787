using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.ImportExport;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic.Import;
using FeedbackService = Siemens.Automation.CommonServices.FeedbackService;
using SettingsService = Siemens.Automation.CommonServices.SettingsService;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// Handles "Application.Styleguide.ImportRuleset". The user must confirm overwriting, then pick
    /// a file. The file is then imported into the first command object while a progress window is
    /// shown.
    /// </summary>
    class ImportRuleset: BaseCommandHandler
    {
        /// <summary>
        /// Is the given command supported by this command handler?
        /// </summary>
        /// <param name="command">The command to be handled.</param>
        /// <returns>True if the command handler can be applied to the command.</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            return command.CommandID == "Application.Styleguide.ImportRuleset";
        }

        /// <summary>
        /// Update the status of a command. Assumes this command handler is responsible for the command.
        /// </summary>
        /// <param name="command">The command to be handled.</param>
        /// <param name="updateUi">Changes in this parameter will be updated in the UI/</param>
        /// <returns>true The visilbility of the command in the UI will be changed. false No changes in the UI version of the command are performed.</returns>
        ///<exception cref= "ArgumentNullException">command, updateUi</exception>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (updateUi == null)
                throw new ArgumentNullException("updateUi");
            // Enabled is true exactly when the command ID matches. The method always returns true
            // so that the UI applies the new state.
            updateUi.Enabled = OnIsResponsible(command);
            return true;
        }

        /// <summary>
        ///   Executes a command. Assumes this command handler is responsible for the command.
        /// </summary>
        /// <param name="command">The command to be handled.</param>
        /// <returns>
        ///   The result of the command execution.
        /// </returns>
        /// <exception cref="ArgumentException">CommandObjects is NULL or CommandObjects count is 0.</exception>
        /// <statechart>
        /// <state name="ExecuteCreation">
        /// <description>
        ///  CommandObjects is not empty.
        ///  if the overriding has not been cancelled by the dialog and a file has been chosen then the import is started. 
        /// </description>
        /// </state>
        /// </statechart>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (command.CommandObjects == null)
                throw new ArgumentException("CommandObjects is NULL");
            if (command.CommandObjects.Count == 0)
                throw new ArgumentException("CommandObjects count is 0");

            var dialogService = (IFeedbackService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            IImportExportPayload payload;

            // The overwrite warning comes before the file dialog. Declining it cancels the command
            // without opening the dialog or writing the last-used directory to the settings.
            if (DisplayOverrideMessageBox(dialogService.DefaultContext) != FeedbackService.ConfirmationResult.Ok)
            {
                return new CommandResult(CommandReturnCodes.Canceled);
            }

            if (!DisplayOpenDialog(command.WorkingContext.DlcManager, out payload))
            {
                return new CommandResult(CommandReturnCodes.Canceled);
            }

            // A false import result becomes UserCanceled, which is kept apart from the Canceled
            // code returned by the two prompts above.
            return new CommandResult(ExecuteImportCommand(command, payload) ? CommandReturnCodes.OK : CommandReturnCodes.UserCanceled);
        }

        /// <summary>
        ///   Gets command description.
        /// </summary>
        /// <param name="command">The command to be handled.</param>
        /// <param name="simpleDescription">
        ///   Description text in standard format.
        /// </param>
        /// <param name="detailedDescription">
        ///   Description text in obstrusive format.
        /// </param>
        /// <param name="tooltipText">
        ///   Tooltip text.
        /// </param>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription,
                                                 out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // Simple, detailed and tooltip descriptions all share the one "Import_Ruleset_Undo"
            // resource string.
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString("Import_Ruleset_Undo",
                typeof(Common.ExportImportResource));
        }

        /// <summary>
        ///   Returns target undo behavior.
        /// </summary>
        /// <param name="command">The command to be handled.</param>
        /// <returns>
        ///   Enum value that defines target undo behavior.
        /// </returns>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.Log;
        }


        private FeedbackService.ConfirmationResult DisplayOverrideMessageBox(IFeedbackContext feedbackContext)
        {
            // The default feedback context is shared, so its title is saved before being replaced
            // for this warning. It is put back once Log returns.
            var titleString = feedbackContext.TitleMultiLanguageString;
            feedbackContext.TitleMultiLanguageString = new MultiLanguageString("RulesetImportWarningTitle",
                typeof(Common.RulesetFeedback));

            // The caller only goes on when this result is Ok. Every other answer to the Yes/No
            // prompt cancels the import.
            var messageCell = feedbackContext.Log("FeedbackStyleguide", "Warning_OverwriteRulesets",
                DisplayStrategy.Yes_No, null);

            feedbackContext.TitleMultiLanguageString = titleString;
            return messageCell.ConfirmationResult;
        }

        private bool DisplayOpenDialog(IDlcManager dlcManager, out IImportExportPayload importPayload)
        {
            var settingsService = (SettingsService.ISettingsService)dlcManager.Load("Siemens.Automation.CommonServices.SettingsService");
            var helper = new ImportExportUtility();
            //double typing of "General/Application/DataExportStorageLocation" required until settings key is moved to Common
            importPayload = helper.GetPayloadWithInitialSettings(ImportExportDialogModes.Import, settingsService,
                "General/Application/DataExportStorageLocation");
            var importDialog = new ImportExportDialog();
            // A false result means the user closed the dialog without choosing a file, and the
            // stored directory is left as it was.
            if (!importDialog.ShowOpenDialog(importPayload, true))
            {
                return false;
            }
            //Last directory is only stored if, directory is not identical to the one stored in settings
            helper.UpdatePathInSettings(settingsService, importPayload.InitialDirectory,
                System.IO.Path.GetDirectoryName(importPayload.FilePath.FirstOrDefault()),
                "General/Application/DataExportStorageLocation");
            //LastDirectory is updated after import is confirmed. Update cannot be rolled back if user cancels the process at a later step
            return true;
        }

        private ProgressWindow InitializeProgressService(IFeedbackService feedbackService)
        {
            // The window is not finite and can be interrupted, so the user can stop a long import.
            // The 0 to 100 range is set even though no finite progress is shown.
            return new ProgressWindow(feedbackService)
            {
                IsFinite = false,
                Interruptible = true,
                Caption = Common.ExportImportResource.ImportMessageTitle,
                ProgressText = string.Empty,
                ProgressCoreText = string.Empty,
                MinProgressValue = 0,
                MaxProgressValue = 100,
                SuccessMessageDisplayed = false,
            };
        }
        private bool ExecuteImportCommand(ICommand command, IImportExportPayload importPayload)
        {
            // The first command object is the import target. The as-cast gives null when that
            // object is not an IBrowsable.
            var browsable = command.CommandObjects[0] as IBrowsable;
            var factoryInstance = StyleguideManager.GetSessionInstance(command.WorkingContext);
            var feedbackService = (IFeedbackService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            var workerservice = InitializeProgressService(feedbackService);
            var importRulesetHandler = new PnvRulesetImport(factoryInstance, feedbackService, workerservice);
            List<IBrowsable> importedRulesets;
            var status = importRulesetHandler.ImportRuleset(importPayload.FilePath, browsable, true,
                out importedRulesets);
            // Both the import handler and the progress window are released only after
            // ImportRuleset has returned. The status is returned after that.
            importRulesetHandler.Dispose();
            workerservice.Dispose();
            return status;
        }
    }
}
