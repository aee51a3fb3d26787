/*
 * Exports the test cases selected in a command to a file the user chooses. OnExecute loads the
 * settings and feedback services from the working context's DLC manager. It builds an export
 * payload seeded with the stored export directory, then collects and name-sorts the selected test
 * cases. It shows a save dialog and hands the list to ExportTestcaseLogic. Messages go out through
 * PublishExportResults, which swaps the feedback title around the log call, and once the dialog is
 * accepted the chosen file's directory is written back to the settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.ImportExport;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Utility;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using ImportExportUtility = Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Utility.ImportExportUtility;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.NonUndoAction
{
    /// <summary>
    /// Handler for exporting of TestCase from the Testsuite
    /// </summary>
    #region ReSharperDoNotReformatSwitchter
    /// @cond DOCLEVEL_IMPL
    internal class ExportTestcases : BaseCommandHandler
    {
        /// <summary>
        /// Set at the start of each OnExecute from the command's working context, then passed to
        /// the test case lookup and to the export logic.
        /// </summary>
        private ISessionInformation m_Session;

        /// <summary>
        /// A null command or a null CommandID throws instead of returning false; only the single
        /// export command ID is accepted.
        /// </summary>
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

            return command.CommandID == "Testsuite.ApplicationTest.ExportTestcase";
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // Enabled exactly when this handler accepts the command; the method returns true
            // whatever the enabled state is.
            updateUi.Enabled = OnIsResponsible(command);

            return true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }


            //get settings and feedback services

            var settingService = (ISettingsService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");
            IFeedbackContext feedbackContext = ((IFeedbackService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService")).DefaultContext;

            m_Session = ApplicationTestManager.GetSessionInstance(command.WorkingContext);
            var importExportUtility = new ImportExportUtility();
            // The payload starts from the directory stored under the export-location settings key,
            // and the same key is updated at the end of OnExecute.
            IImportExportPayload payload = importExportUtility.GetPayloadWithInitialSettings(ImportExportDialogModes.Export, settingService, "General/Application/DataExportStorageLocation");


            IBrowsable testSuiteFolder;

            //Get the selected testcase List.
            List<IBrowsable> selectedTestcase = new TestcaseBrowsableUtility().GetTestcaseCollection(command.CommandObjects, m_Session, out testSuiteFolder);

            // With nothing selected the user gets a feedback message and the command still reports
            // OK. No dialog is shown and the settings are not touched.
            if (selectedTestcase.Count == 0)
            {
                PublishExportResults(feedbackContext,"Export_NoTestcaseToExport");
                return new CommandResult(CommandReturnCodes.OK);
            }

            //Sort TestCase by Name
            selectedTestcase = BrowsableUtility.Sort(selectedTestcase, "Name", SortDirection.Ascending);//Sort according to Name property

            //Creation of Export dialog
            var exportDialog = new ImportExportDialog();
            // Cancelling the save dialog returns Cancel before any export runs or any setting
            // changes.
            if (!exportDialog.ShowSaveDialog(payload))
            {
                return new CommandResult(CommandReturnCodes.Cancel);
            }

            // ExecuteWorkflow receives the sorted list, so test cases are exported in ascending
            // name order.
            bool result = new ExportTestcaseLogic().ExecuteWorkflow(selectedTestcase, payload, importExportUtility, m_Session);
            
            // Only a successful export is reported here; on failure this method publishes no
            // message.
            if(result)
                PublishExportResults(feedbackContext, "ExportedSuccessfully");

            // Runs whether or not the export succeeded. The new location is the directory of the
            // payload's first file path; FirstOrDefault yields null for an empty list, and
            // Path.GetDirectoryName(null) returns null.
            importExportUtility.UpdateExportLocation(settingService, "General/Application/DataExportStorageLocation", payload.InitialDirectory, Path.GetDirectoryName(payload.FilePath.FirstOrDefault()));
            // A failed export maps to Cancel rather than to a separate error code.
            return result ? new CommandResult(CommandReturnCodes.OK) : new CommandResult(CommandReturnCodes.Cancel);
        }

        /// <summary>
        /// Logs one message under the export title, then puts back whatever title the context had
        /// before. The message ID parameter carries both the success and the empty-selection
        /// messages, despite its name.
        /// </summary>
        private void PublishExportResults(IFeedbackContext feedbackContext, string errorMessageId) 
        {
            if (feedbackContext == null)
            {
                throw new ArgumentNullException("feedbackContext");
            }

            // The current title is kept so it can be restored once the message is logged.
            MultiLanguageString previousTitle = feedbackContext.TitleMultiLanguageString;
            MultiLanguageString exportTitle = new MultiLanguageString("ExportMessageTitle", typeof(ImportExportResources));
            feedbackContext.TitleMultiLanguageString = exportTitle;
            feedbackContext.Log("Testsuite.ApplicationTest.FeedbackMessage", errorMessageId, DisplayStrategy.ShowAlways);
            feedbackContext.TitleMultiLanguageString = previousTitle;
        }
    }
    /// @endcond
    #endregion ReSharperRestoreFormatSwithcher
}
