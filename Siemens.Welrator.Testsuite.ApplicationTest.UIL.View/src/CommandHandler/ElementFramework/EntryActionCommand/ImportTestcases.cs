/*
 * Runs the import-test-cases command: it asks the user to confirm overwriting existing test cases,
 * lets them pick files, runs the import workflow, and reports progress in a progress window and as
 * nested feedback messages. OnExecute sets m_FeedbackContext before anything else, because the
 * confirmation prompt and all later logging go through it. ExecuteImportWorkflow then builds the
 * message-cell parent, subscribes to the workflow's PublishStatus event and creates the progress
 * window before the workflow starts, since the status handlers use both. During the run, each
 * status event either adds file and testcase messages under a parent → file → testcase chain of
 * cells or, if the user cancelled, aborts the workflow. After the workflow returns, the handler
 * updates the test case collection, stores the chosen import directory in settings and maps the
 * workflow outcome to Success or Failed.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Goto;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.Data;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.ImportExport;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Res = Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.ElementFramework.EntryActionCommand
{
    /// <summary>
    /// Specifies Import test cases command handler class.
    /// </summary>
    internal class ImportTestcases : BaseCommandHandler, IDisposable
    {
        #region Members

        /// <summary>
        /// Command id of the import test cases command and workflow.
        /// </summary>
        private const string ImportTestcasesId = "Testsuite.ApplicationTest.ImportTestCase";

        /// <summary>
        /// Setting key of the import storage location.
        /// </summary>
        private const string ImportLocation = "General/Application/DataImportStorageLocation";

        /// <summary>
        /// Message cell type used for feedback messages.
        /// </summary>
        private const string FeedbackMessageCellType = "Testsuite.ApplicationTest.FeedbackMessage";

        /// <summary>
        /// Progress window for indicating the progress of workflow.
        /// </summary>
        private ProgressWindow m_ProgressWindow;

        /// <summary>
        /// Instance of workflow extension.
        /// </summary>
        private IWorkflowExtension m_WorkflowExtension;

        /// <summary>
        /// Instance of file message cell.
        /// </summary>
        private IMessageCell m_FileCell;

        /// <summary>
        /// Instance of testcase message cell.
        /// </summary>
        private IMessageCell m_TestcaseCell;

        /// <summary>
        /// Instance of application test location navigator.
        /// </summary>
        private ILocationNavigator m_ApplicationTestLocationNavigator;

        /// <summary>
        /// Instance of parent message cell.
        /// </summary>
        private IMessageCell m_ParentCell;

        /// <summary>
        /// Instance of feedback context.
        /// </summary>
        private IFeedbackContext m_FeedbackContext;

        /// <summary>
        /// Check whether instance have been disposed or not.
        /// </summary>
        private Boolean m_Dispose;

        #endregion Members

        #region ICommandHandler Members

        /// <summary>
        /// Test whether the command would be be interpreted by this command handler.
        /// </summary>
        /// <returns>True if the command should be interpreted by this command handler, false otherwise.</returns>
        /// <param name="command">Command object.</param>
        protected override bool OnIsResponsible(ICommand command)
        {
            // Responsibility is decided only by comparing CommandID, so null input is rejected
            // before that comparison.
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // A null CommandID raises ArgumentException here rather than just returning false.
            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Only the constant ImportTestcasesId matches; the same id is used to fetch the
            // workflow in ExecuteImportWorkflow.
            return command.CommandID == ImportTestcasesId;
        }

        /// <summary>
        /// Get description for Import test cases command.
        /// </summary>
        /// <param name="command">Undo entry action command.</param>
        /// <param name="simpleDescription">Simple description string.</param>
        /// <param name="detailedDescription">Detailed description string.</param>
        /// <param name="tooltipText">Tooltip text.</param>
        protected override void OnGetDescription(ICommand command,
                                              out MultiLanguageString simpleDescription,
                                              out MultiLanguageString detailedDescription,
                                              out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.Arguments.Count < 0)
            {
                throw new ArgumentException("Invalid command arguments.");
            }

            // All three descriptions share one resource-based string looked up under the key
            // "Undo_Import" in Res.Pnv.
            MultiLanguageString importDescription = new MultiLanguageString("Undo_Import", typeof(Res.Pnv));
            simpleDescription = detailedDescription = tooltipText = importDescription;
        }

        /// <summary>
        /// Update the menu item or command object UI for the Import test cases action.
        /// </summary>
        /// <param name="command">Undo entry action command.</param>
        /// <param name="updateUi">Command UI updater.</param>
        /// <returns>True if state could been updated, false otherwise.</returns>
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

            // Reuses OnIsResponsible, so the menu item is enabled exactly when the command id
            // matches and no other state is checked; it also rethrows for a null CommandID.
            updateUi.Enabled = OnIsResponsible(command);

            // Always reports that the UI state was updated, whether the item ends up enabled or
            // disabled.
            return true;
        }

        /// <summary>
        /// Execute Import test cases command.
        /// </summary>
        /// <param name="command">Undo entry action command.</param>
        /// <returns>Return code of the command.</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // ExecuteImportWorkflow reads CommandObjects[0] as the selected browsable, so a null
            // or empty collection is rejected up front.
            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects is NULL");
            }

            if (command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("CommandObjects count is 0");
            }

            // This result's return code is overwritten from the workflow outcome before it is
            // returned, so its initial default value is never seen by the caller.
            CommandResult commandResult = new CommandResult(default(CommandReturnCodes));
            // The session supplies the workflow manager and the test case collection used later in
            // ExecuteImportWorkflow.
            ISessionInformation session = ApplicationTestManager.GetSessionInstance(command.WorkingContext);
            var feedbackService = (IFeedbackService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            // Must be assigned before DisplayMessageBox, which logs through this context and
            // changes its title.
            m_FeedbackContext = feedbackService.DefaultContext;
            var settingService = (ISettingsService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");

            // Only an Ok confirmation starts the import; any other answer skips file selection
            // entirely.
            if (DisplayMessageBox() == ConfirmationResult.Ok)
            {
                return ExecuteImportWorkflow(command, settingService, session, feedbackService, commandResult);
            }
            // Declining the overwrite warning returns Success, while cancelling the file dialog
            // later returns Failed.
            return new CommandResult(CommandReturnCodes.Success);
        }

        #endregion ICommandHandler Members

        #region Private Methods

        /// <summary>
        /// Get ImportExportPayload, call workflow based on selection for import.
        /// </summary>
        /// <param name="command">Undo entry action command.</param>
        /// <param name="settingService">Instance of setting service.</param>
        /// <param name="session">Information of the session being executed.</param>
        /// <param name="feedbackService">Instance of feedback service.</param>
        /// <param name="commandResult">Instance of command result.</param>
        private CommandResult ExecuteImportWorkflow(ICommand command, ISettingsService settingService,
                                                    ISessionInformation session, IFeedbackService feedbackService, CommandResult commandResult)
        {
            var testcaseBrowsableUtility = new TestcaseBrowsableUtility();
            Dictionary<string, object> importArgumentsKeyValuePairs;
            var importExportUtility = new ImportExportUtility();
            // The payload starts from the directory stored under the ImportLocation setting key
            // and later receives the user's file selection.
            IImportExportPayload importExportPayload =
                importExportUtility.GetPayloadWithInitialSettings(ImportExportDialogModes.OpenFile, settingService, ImportLocation);
            var importExportDialog = new ImportExportDialog();
            // If the open-file dialog does not return true, the command ends as Failed before any
            // logging, subscription or progress window is set up.
            if (!importExportDialog.ShowOpenFileDialog(importExportPayload))
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }

            // Creates m_ParentCell and the location navigator; every file-level message is nested
            // under this cell, so it must exist before the workflow raises status events.
            InitializeGeneralTabLogging();

            // Only the first command object is used as the import target, even when several are
            // selected.
            var testcaseSelecetedBrowsable = (IBrowsable)command.CommandObjects[0];
            // Also fills importArgumentsKeyValuePairs, which is passed as the workflow arguments
            // below.
            var testcaseParentFolder = testcaseBrowsableUtility.InitializeParentFolder(testcaseSelecetedBrowsable, out importArgumentsKeyValuePairs);
            // Captured before the import so UpdateTestcaseCollection can compare it with the newly
            // created test cases.
            var testcaseCollection = testcaseBrowsableUtility.GetTestcaseCollection(session, testcaseSelecetedBrowsable);
            var platformWrapper = new PlatformWrapper(testcaseParentFolder);
            
            IWorkflow workflow = session.WorkflowManager.GetWorkflow(ImportTestcasesId);
            // The handler is attached to PublishStatus before the workflow runs, so status events
            // from the whole run reach WorkflowExtension_PublishStatus.
            m_WorkflowExtension = workflow as IWorkflowExtension;
            m_WorkflowExtension.PublishStatus += WorkflowExtension_PublishStatus;

            // Must happen before ExecuteWorkflow, since the status handler calls
            // m_ProgressWindow.ContinueProgress on every event.
            InitializeProgressService(feedbackService);
            m_ProgressWindow.StartProgress();

            var importTestcasesLogic = new ImportTestcasesLogic();
            Status status;
            List<ITestcaseDO> testcaseDoCollection;
            // Runs synchronously here; the returned bool becomes the command's return code,
            // testcaseDoCollection holds the imported data objects, and status tells whether the
            // run was aborted.
            var executeWorkflow = importTestcasesLogic.ExecuteWorkflow(importArgumentsKeyValuePairs,
                                                        importExportPayload,
                                                        workflow,
                                                        platformWrapper,
                                                        out testcaseDoCollection,
                                                        out status);
            // The progress window is ended whether the workflow succeeded, failed or was aborted,
            // and before the collection and settings are updated.
            m_ProgressWindow.EndProgress();

            // Runs even after an abort or failure, with whatever test case data objects the
            // workflow returned.
            importTestcasesLogic.UpdateTestcaseCollection(session, testcaseDoCollection,
                                                    testcaseBrowsableUtility, testcaseSelecetedBrowsable, testcaseCollection);

            // The directory of the first selected file, e.g. C:\Data for C:\Data\cases.xlsx, is
            // handed to UpdateExportLocation with the previous initial directory under the same
            // ImportLocation key that was read at the start.
            importExportUtility.UpdateExportLocation(settingService, ImportLocation, importExportPayload?.InitialDirectory,
                                                    System.IO.Path.GetDirectoryName(importExportPayload.FilePath.FirstOrDefault()));
            // On abort, an extra "FileImportAborted" message is nested under the most recent file
            // cell, m_FileCell.
            if (status == Status.Aborted)
            {
                m_FeedbackContext.Log(FeedbackMessageCellType,
                                     "FileImportAborted", DisplayStrategy.AddAndAutoRelease,
                                     new MessageCellParameters(null, string.Empty, false, string.Empty),
                                     null, m_FileCell);
            }
            // Only the workflow's bool decides the result; an aborted run can still report Success
            // if ExecuteWorkflow returned true.
            commandResult.ReturnCode = executeWorkflow ? CommandReturnCodes.Success : CommandReturnCodes.Failed;
            return commandResult;
        }

        /// <summary>
        /// Event fires when workflow extension publishes the status.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Instance of workflow event arguments.</param>
        private void WorkflowExtension_PublishStatus(object sender, WorkflowEventArgs e)
        {
            // Each status event advances the progress window and checks whether the user pressed
            // cancel, which is possible because the window is created with Interruptible set to
            // true.
            if (!ProgressWindow.IsCanceled(m_ProgressWindow.ContinueProgress()))
            {
                // The two type checks are independent, so an argument matching both types would be
                // handled by both branches.
                if (e is TestcaseImportEventArgs testcaseEventArgs)
                {
                    SetTestcaseImportStatus(testcaseEventArgs);
                }

                if (e is FileImportEventArgs fileEventArgs)
                {
                    SetFileImportStatus(fileEventArgs);
                }
            }
            else
            {
                // After cancellation, the event's status is not logged; the workflow is asked to
                // abort instead.
                m_WorkflowExtension?.Abort();
            }
        }

        /// <summary>
        /// Set file import status on progress window.
        /// </summary>
        /// <param name="fileEventArgs">Instance of file import arguments.</param>
        private void SetFileImportStatus(FileImportEventArgs fileEventArgs)
        {
            // A FileInformation status starts a new file; any other file status is a result
            // message for the current file.
            if (fileEventArgs.TestcaseImportStatus == BL.ImportExportHelper.FileImportStatus.FileInformation)
            {
                // Clearing m_TestcaseCell means a later testcase result that arrives without its
                // own information event falls back to the new file cell.
                m_FileCell = null;
                m_TestcaseCell = null;
                // The file cell is nested under m_ParentCell and carries the file name; later
                // testcase and file-status messages are nested under it.
                m_FileCell = m_FeedbackContext.Log(FeedbackMessageCellType,
                                     "Text_MessageCell", DisplayStrategy.AddAndAutoRelease,
                                     new MessageCellParameters(m_ApplicationTestLocationNavigator, string.Empty, false, fileEventArgs.FileName),
                                     null, m_ParentCell);
            }
            else
            {
                // The enum value's name is used directly as the message key, so every
                // FileImportStatus value other than FileInformation needs a matching feedback
                // message resource.
                m_FeedbackContext.Log(FeedbackMessageCellType,
                                     fileEventArgs.TestcaseImportStatus.ToString(), DisplayStrategy.AddAndAutoRelease,
                                     new MessageCellParameters(m_ApplicationTestLocationNavigator, string.Empty, false, string.Empty),
                                     null, m_FileCell);
            }
        }

        /// <summary>
        /// Set Testcase import status on progress window.
        /// </summary>
        /// <param name="testcaseEventArgs">Instance of Testcase import arguments.</param>
        private void SetTestcaseImportStatus(TestcaseImportEventArgs testcaseEventArgs)
        {
            // TestcaseInformation marks the start of one testcase; the next status for that
            // testcase logs its result under the cell created here.
            if (testcaseEventArgs.TestcaseImportStatus == BL.ImportExportHelper.TestcaseImportStatus.TestcaseInformation)
            {
                // The progress window shows the file name as core text and a formatted
                // "generating" line with the testcase name.
                m_ProgressWindow.ProgressCoreText = testcaseEventArgs.FileName;
                m_ProgressWindow.ProgressText = string.Format(Res.FeedbackWindow.Information_GeneratingTestcases, testcaseEventArgs.TestcaseName);
                // The new testcase cell is nested under the current file cell and is remembered
                // for the result message that follows.
                m_TestcaseCell = m_FeedbackContext.Log(FeedbackMessageCellType,
                                    "Information_GeneratingTestcases", DisplayStrategy.AddAndAutoRelease,
                                    new MessageCellParameters(m_ApplicationTestLocationNavigator, string.Empty, false, testcaseEventArgs.TestcaseName),
                                    new string[] { testcaseEventArgs.TestcaseName }, m_FileCell);
            }
            else
            {
                // If no information event came first, the result is logged directly under the file
                // cell.
                if (m_TestcaseCell == null)
                {
                    m_TestcaseCell = m_FileCell;
                }
                // An invalid testcase reports its line number instead of checking property
                // warnings.
                if (testcaseEventArgs.TestcaseImportStatus == BL.ImportExportHelper.TestcaseImportStatus.TestcaseInvalid)
                {
                    // The line number goes into the slot of MessageCellParameters that other calls
                    // fill with a file name or an empty string.
                    var lineNumber = testcaseEventArgs.TestcaseLineNumber;
                    m_FeedbackContext.Log(FeedbackMessageCellType,
                                     testcaseEventArgs.TestcaseImportStatus.ToString(), DisplayStrategy.AddAndAutoRelease,
                                     new MessageCellParameters(m_ApplicationTestLocationNavigator, string.Empty, false, lineNumber),
                                     new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
                }
                else
                {
                    // Property warnings are logged before the status message, all nested under the
                    // same testcase cell.
                    LogErrorsInTestcaseProperties(testcaseEventArgs);
                    m_FeedbackContext.Log(FeedbackMessageCellType,
                                         testcaseEventArgs.TestcaseImportStatus.ToString(), DisplayStrategy.AddAndAutoRelease,
                                         new MessageCellParameters(m_ApplicationTestLocationNavigator, string.Empty, false, string.Empty),
                                         new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
                }
                // Reset after every result, so the next testcase's result cannot be nested under
                // this testcase's cell.
                m_TestcaseCell = null;
            }
        }

        /// <summary>
        /// Display warning/error messages for the test cases if Author/Version/Scope is not valid.
        /// </summary>
        /// <param name="testcaseEventArgs">Event arguments for testcase model.</param>
        private void LogErrorsInTestcaseProperties(TestcaseImportEventArgs testcaseEventArgs)
        {
            // The three checks are independent: a testcase with several error codes gets one
            // warning per code, in the order Scope, Author, Version.
            if (testcaseEventArgs.DataErrorCode.Contains(BL.ImportExportHelper.DataValidationErrorCodes.ScopeErrorCode))
            {
                m_FeedbackContext.Log(FeedbackMessageCellType,
                                     "Warning_InvalidScope", DisplayStrategy.AddAndAutoRelease,
                                     new MessageCellParameters(m_ApplicationTestLocationNavigator, string.Empty, false, string.Empty),
                                     new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
            }
            if (testcaseEventArgs.DataErrorCode.Contains(BL.ImportExportHelper.DataValidationErrorCodes.AuthorErrorCode))
            {
                m_FeedbackContext.Log(FeedbackMessageCellType,
                                     "Warning_InvalidAuthor", DisplayStrategy.AddAndAutoRelease,
                                     new MessageCellParameters(m_ApplicationTestLocationNavigator, string.Empty, false, string.Empty),
                                     new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
            }
            if (testcaseEventArgs.DataErrorCode.Contains(BL.ImportExportHelper.DataValidationErrorCodes.VersionErrorCode))
            {
                m_FeedbackContext.Log(FeedbackMessageCellType,
                                     "Warning_InvalidVersion", DisplayStrategy.AddAndAutoRelease,
                                     new MessageCellParameters(m_ApplicationTestLocationNavigator, string.Empty, false, string.Empty),
                                     new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
            }
        }

        /// <summary>
        /// Initialize tab logging related objects for feedback window.
        /// </summary>
        private void InitializeGeneralTabLogging()
        {
            // Resource-based text for the location shown with feedback messages, taken from the
            // Res.FeedbackWindow type and its assembly's module name.
            var locationText = MultilingualTextFactory.CreateResourceBased("ApplicationTest",
                                                                           typeof(Res.FeedbackWindow).Assembly.ManifestModule.Name,
                                                                           typeof(Res.FeedbackWindow).ToString());

            // The navigator is attached to nearly every message this handler logs; it names the
            // "Application.EditObject" command with no arguments.
            m_ApplicationTestLocationNavigator = StandardLocationNavigator.Create(
                                       new StandardLocationNavigatorData
                                       {
                                           CommandId = "Application.EditObject",
                                           CommandArguments = null,
                                           LocationText = locationText
                                       });

            // The top-level cell has no parent (the final argument is null) and is recreated on
            // each import run.
            m_ParentCell = m_FeedbackContext.Log(FeedbackMessageCellType,
                                            "ApplicationTest", DisplayStrategy.AddAndAutoRelease,
                                            new MessageCellParameters(m_ApplicationTestLocationNavigator, string.Empty, false, string.Empty),
                                            null, null);
        }

        /// <summary>
        /// Initialize progress service when import flow start.
        /// </summary>
        /// <param name="feedbackService">Service of feedback window.</param>
        private void InitializeProgressService(IFeedbackService feedbackService)
        {
            // An indefinite progress bar over 0 to 100; Interruptible makes the cancel check in
            // WorkflowExtension_PublishStatus possible.
            m_ProgressWindow = new ProgressWindow(feedbackService)
            {
                IsFinite = false,
                Interruptible = true,
                Caption = Res.ImportExportResources.ImportMessageTitle,
                ProgressText = string.Empty,
                ProgressCoreText = string.Empty,
                MinProgressValue = 0,
                MaxProgressValue = 100,
                SuccessMessageDisplayed = false
            };
        }

        /// <summary>
        /// Display Warning Message to overwrite existing test cases.
        /// </summary>
        /// <returns>Message box result.</returns>
        private ConfirmationResult DisplayMessageBox()
        {
            // The context's current title is saved so it can be restored after the warning is
            // shown.
            var titleString = m_FeedbackContext.TitleMultiLanguageString;
            // The overwrite title applies only while the warning message is logged.
            m_FeedbackContext.TitleMultiLanguageString = new MultiLanguageString("Warning_Overwrite_TestcasesTitle", typeof(Res.FeedbackWindow));
            // Logged with AddAndWaitUntilReleased, and its ConfirmationResult is read straight
            // after, so the user's answer decides whether OnExecute continues.
            var warningCell =
            m_FeedbackContext.Log(FeedbackMessageCellType, "Warning_OverwriteTestcases",
                                  DisplayStrategy.AddAndWaitUntilReleased, null);

            // Restores the saved title so messages logged later through the same context are not
            // shown under the overwrite warning title.
            m_FeedbackContext.TitleMultiLanguageString = titleString;
            // OnExecute goes on with the import only when this value is ConfirmationResult.Ok.
            return warningCell.ConfirmationResult;
        }

        /// <summary>
        /// This method disposing the objects.
        /// </summary>  
        public void Dispose()
        {
            // Runs the managed cleanup path; the m_Dispose flag makes repeated calls do nothing.
            Dispose(true);
            // The object is already cleaned up, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This method disposing the objects.
        /// </summary>
        /// <param name="shouldDispose">bool</param>
        protected virtual void Dispose(bool shouldDispose)
        {
            // The guard ensures the progress window and feedback context are disposed at most
            // once.
            if (!m_Dispose)
            {
                // Disposed objects are touched only on the explicit Dispose path; with false, just
                // the flag is set.
                if (shouldDispose)
                {
                    m_ProgressWindow?.Dispose();
                    m_FeedbackContext?.Dispose();
                }
                m_Dispose = true;
            }
        }  
        #endregion
    }
}
