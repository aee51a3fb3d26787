/*
 * Exports every ruleset that can be derived from the selected objects through the ruleset browsing
 * extension. Execution loads the settings and feedback services and the browsing extension, caches
 * the session, builds a payload from the stored export location, and collects the rulesets. An
 * empty collection only logs a notice and returns Ok. Otherwise the save dialog and export
 * workflow run, success is logged, the directory is stored back, and Failed is returned for any
 * other status. PublishExportResults wraps each message in a fixed export title.
 */
using System;
using System.IO;
using System.Linq;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.ImportExport;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
using SettingsService = Siemens.Automation.CommonServices.SettingsService;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// Handler to pass export command to Export ruleset command handler
    /// </summary>
    internal class ExportRuleset : BaseCommandHandler
    {
        #region Fields

        /// <summary>
        /// Session of the last executed command; overwritten on every OnExecute and only read
        /// within that same call.
        /// </summary>
        private SessionInformation m_Factory;
        #endregion

        #region Protected

        /// <summary>
        /// Check if Export rules command is responsible
        /// </summary>
        /// <param name="command"></param>
        /// <returns>true/false</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }
            // There is no null check on CommandID here; a null ID simply compares unequal.
            return (command.CommandID == "Testsuite.Styleguide.ExportRuleset");
        }

        /// <summary>
        /// update the command Ui
        /// </summary>
        /// <param name="command"></param>
        /// <param name="updateUi"></param>
        /// <returns></returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }
            if (null == updateUi)
            {
                throw new ArgumentNullException("updateUi");
            }

            // Enabled exactly when the ID is "Testsuite.Styleguide.ExportRuleset", which is not
            // one of the EditorDispatcher keys.
            updateUi.Enabled = OnIsResponsible(command);
            return true;
        }

        /// <summary>
        /// execute the command
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }

            var settingsService = (ISettingsService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");
            var feedbackContext = ((IFeedbackService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService")).DefaultContext;


            // The extension DLC is loaded by name and asked for its IBaseBrowsingExtension
            // service. GetRulesetCollection below takes the concrete RulesetBrowsingExtension, and
            // the as-cast passes null for any other type.
            var ruleSetBrowsingExtension = (IBaseBrowsingExtension)command.WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBaseBrowsingExtension>(); 

            /// Get Session info. It is contained in WorkingContext (every Session has own WorkingContext)
            m_Factory = StyleguideManager.GetSessionInstance(command.WorkingContext);
            /// Get IImportExportPayload
            var importExportUtility = new ImportExportUtility();
            var importPayload = importExportUtility.GetPayloadWithInitialSettings(ImportExportDialogModes.RuleSetExport, settingsService, "General/Application/DataExportStorageLocation");

            // All command objects are handed over here, so a multi-selection can yield several
            // rulesets.
            var rulesetObjectsList = importExportUtility.GetRulesetCollection(ruleSetBrowsingExtension as RulesetBrowsingExtension, command.CommandObjects);
            // Nothing to export counts as Ok, not Failed: the user gets the
            // Export_NoRulesetToExport message and no dialog is shown.
            if (!rulesetObjectsList.Any())
            {
                /// cancel the command execution if there isn't any exportable ruleset
                PublishExportResults(feedbackContext, "Export_NoRulesetToExport");
                return new CommandResult(CommandReturnCodes.Ok);
            }

            var importExportDialog = new ImportExportDialog();
            // Cancelling the save dialog returns Failed and leaves the stored location untouched.
            if (importExportDialog.ShowSaveDialog(importPayload) == false)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }

            /// Get import/export statusInfo using RTU workflows
            var statusInfo = new ExportRulesetHandler().ExecuteExportRulesetWorkflow(rulesetObjectsList, importPayload, m_Factory.WorkflowManager, false);
            if (statusInfo == Status.Success)
            {
                PublishExportResults(feedbackContext, "ExportCompleted");
            }

            /// Store last selected path to settings...
            var fileName = importPayload.FilePath.FirstOrDefault();
            // The directory is stored even when the workflow failed; with an empty FilePath the
            // directory passed is null.
            importExportUtility.UpdatePathInSettings(settingsService, importPayload.InitialDirectory, Path.GetDirectoryName(fileName), "General/Application/DataExportStorageLocation");

            if (statusInfo != Status.Success)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }
            return new CommandResult(CommandReturnCodes.Ok);
        }

        /// <summary>
        /// Logs one message ID from the FeedbackStyleguide category under the ExportMessageTitle
        /// resource title, then restores the context's previous title so the shared default context
        /// is left as it was. Example: PublishExportResults(ctx, "ExportCompleted") logs the
        /// completion text with that title in the error window.
        /// </summary>
        internal void PublishExportResults(IFeedbackContext feedbackContext, string errorMessageId)
        {
            if (null == feedbackContext)
            {
                throw new ArgumentNullException("feedbackContext");
            }
            var previousFeedBackMessages = feedbackContext.TitleMultiLanguageString;
            var exportMessageTitle = new Automation.Basics.MultiLanguageString("ExportMessageTitle", typeof(ExportImportResource));
            feedbackContext.TitleMultiLanguageString = exportMessageTitle;
            feedbackContext.Log("FeedbackStyleguide", errorMessageId, DisplayStrategy.DisplayInErrorWindow);
            feedbackContext.TitleMultiLanguageString = previousFeedBackMessages;
        }
        #endregion
    }
}
