/*
 * Exports the ruleset behind the first selected object to a file chosen in a save dialog.
 * Execution gathers the session, the settings and feedback services, and builds an export payload
 * seeded with the last used location. It then shows the dialog and runs the export workflow with
 * the session's workflow manager. On success a completion message is logged through the feedback
 * context. The chosen directory is written back to the settings whether the export succeeded or
 * not, and the result is Ok only for Status.Success.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Interfaces;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.ImportExport;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
using SettingsService = Siemens.Automation.CommonServices.SettingsService;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// Registered in the dispatcher under "TestSuite.Ruleset.ExportRules" and matched with that
    /// exact casing.
    /// </summary>
    class ExportRules : BaseCommandHandler
    {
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
            if (null == command.CommandID)
            {
                throw new ArgumentException("CommandID");
            }
            return command.CommandID == "TestSuite.Ruleset.ExportRules";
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

            // Enabled exactly when the ID matches; when called through EditorDispatcher, a
            // read-only ruleset has already disabled this command before this method runs.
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

            if (null == command.CommandObjects)
            {
                throw new ArgumentException("CommandObjects");
            }

            /// Get Session info. It is contained in WorkingContext (every Session has own WorkingContext)
            var sessionInformation = StyleguideManager.GetSessionInstance(command.WorkingContext);

            /// Get settings service
            var settingsService = (ISettingsService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");

            /// Get feedback service
            var feedbackContext = ((IFeedbackService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService")).DefaultContext;

            /// Get IImportExportPayload
            var importExportUtility = new ImportExportUtility();
            // The payload starts from the directory stored under this settings key, and the same
            // key receives the new directory after the dialog, so consecutive exports open where
            // the last one ended.
            var importPayload = importExportUtility.GetPayloadWithInitialSettings(ImportExportDialogModes.RuleSetExport, settingsService, "General/Application/DataExportStorageLocation");

            //Get the rulesets from the command object
            var browsables = command.CommandObjects[0] as IBrowsable;
            /// convert down to RuleSet Browsable
            var rulesetObjectsList = new List<IBrowsable>() { browsables.GetRulesetBrowsable() };

            /// Call utility class to handle import/export. For this, we have to pass the rulesets (see above), the application filter ID and the payload which was retrieved above
            var importExportDialog = new ImportExportDialog();
            // Only the first command object is used, reduced to its ruleset browsable, giving a
            // one-element list. A cancelled dialog reports Failed, not Canceled, and skips both
            // the workflow and the settings update.
            if (importExportDialog.ShowSaveDialog(importPayload) == false)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }
            /// Get import/export statusInfo using RTU workflows
            var statusInfo = new ExportRulesetHandler().ExecuteExportRulesetWorkflow(rulesetObjectsList, importPayload, sessionInformation.WorkflowManager, false);
            // Only success is reported to the user; a failed status logs nothing here.
            if (statusInfo == Status.Success)
            {
                DisplayExportResult(feedbackContext);
            }
            /// Store last selected path to settings...
            var fileName = importPayload.FilePath.FirstOrDefault();
            // Runs regardless of the workflow status once the dialog was confirmed. If FilePath is
            // empty, FirstOrDefault yields null and Path.GetDirectoryName returns null, which is
            // passed on unchanged.
            importExportUtility.UpdatePathInSettings(settingsService, importPayload.InitialDirectory, Path.GetDirectoryName(fileName), "General/Application/DataExportStorageLocation");
            if (statusInfo != Status.Success)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }
            return new CommandResult(CommandReturnCodes.Ok);
        }

        /// <summary>
        /// Logs the export-completed message under a temporary title. The previous title of the
        /// shared default context is saved first and restored after Log, so later messages in that
        /// context keep their own title.
        /// </summary>
        private void DisplayExportResult(IFeedbackContext feedbackContext)
        {
            if (null == feedbackContext)
            {
                throw new ArgumentNullException("feedbackContext");
            }
            var previousFeedBackMessages = feedbackContext.TitleMultiLanguageString;
           
            feedbackContext.TitleMultiLanguageString = ExportImportResource.Export_Completed;
            feedbackContext.Log("FeedbackStyleguide", "ExportCompleted", DisplayStrategy.DisplayInErrorWindow);
            feedbackContext.TitleMultiLanguageString = previousFeedBackMessages;
        }
        #endregion
    }
}
