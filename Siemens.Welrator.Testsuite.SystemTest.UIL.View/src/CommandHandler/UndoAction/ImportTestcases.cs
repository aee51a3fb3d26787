/*
 * Handles the "Testsuite.SystemTest.ImportTestcase" command. It asks the user to confirm
 * overwriting existing testcases, lets them pick import files, and runs the system-test import
 * workflow into the folder resolved from the selected browsable. The workflow's PublishStatus
 * event drives private handlers that update a progress window and build a tree of feedback message
 * cells: one parent "Systemtest" cell, a cell per file, a cell per testcase and status messages
 * under those. The instance fields carry that shared state between event callbacks. They must be
 * set in order: the feedback context first in OnExecute, then the parent cell, then the
 * subscription and the progress window before the workflow runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DlcLifetimeManager;
using Siemens.Automation.Basics.Goto;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.SystemTest.BL.Data;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.ImportExport;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Utility;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Licensing;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.Navigation;
using Siemens.Automation.Basics.Reachability;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.ClipboardSupport;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Utility;
namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.UndoAction
{
    /// <summary>
    /// Undo-framework command handler that imports testcases from files and reports the progress of
    /// each file and each testcase while the workflow runs.
    /// </summary>
    internal class ImportTestcases : BaseCommandHandler
    {
        /// <summary>
        /// Created anew for each import in InitializeProgressService and read by the event handler
        /// to test for cancellation and to show the testcase being generated.
        /// </summary>
        private ProgressWindow m_ProgressWindow;
        /// <summary>
        /// The import workflow seen through its extension interface; it is the source of
        /// PublishStatus events and the target of Abort when the user cancels.
        /// </summary>
        private IWorkflowExtension m_WorkflowExtension;
        /// <summary>
        /// Cell of the file currently being imported; testcase cells and file-level status messages
        /// nest under it, and it is replaced when the next file starts.
        /// </summary>
        private IMessageCell m_FileCell;
        /// <summary>
        /// Cell of the testcase currently being generated; it is set on GeneratingTestcases and
        /// cleared after that testcase's final status is logged.
        /// </summary>
        private IMessageCell m_TestcaseCell;
        /// <summary>
        /// Navigator attached to every logged message; it targets the "Application.EditObject"
        /// command with the "Systemtest" location text.
        /// </summary>
        private ILocationNavigator m_SystemTestLocationNavigator;
        /// <summary>
        /// Top-level "Systemtest" cell; every file cell is logged as its child.
        /// </summary>
        private IMessageCell m_ParentCell;
        /// <summary>
        /// Default context of the feedback service, stored at the start of OnExecute; every logging
        /// method in this class writes through it.
        /// </summary>
        private IFeedbackContext m_FeedbackContext;

        /// <summary>
        /// Throws on a null command or a null CommandID; true only for an exact ordinal match of
        /// the import command ID.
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

            if (command.CommandID.Equals("Testsuite.SystemTest.ImportTestcase"))
            {
                return true;
            }
            return false;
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
            // Enabled mirrors OnIsResponsible, so this also throws when CommandID is null.
            updateUi.Enabled = OnIsResponsible(command);
            return true;
        }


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

            // All three outputs share the single "Undo_Import" resource text.
            MultiLanguageString description = new MultiLanguageString("Undo_Import", typeof(Pnv));
            simpleDescription = detailedDescription = tooltipText = description;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects is NULL");
            }

            if (command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("CommandObjects count is 0");
            }

            // Starts as Fail; only the workflow path sets it to another code.
            CommandResult commandResult = new CommandResult(CommandReturnCodes.Fail);
            ISessionInformation session = SessionManager.GetSessionMangerInstance.GetSessionInstance(command.WorkingContext);

            IFeedbackService feedbackService = (IFeedbackService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            // Must be assigned before DisplayMessageBox, which reads and changes this context.
            m_FeedbackContext = feedbackService.DefaultContext;

            // Passed on so the import can read and later update the stored import location.
            ISettingsService settingService = (ISettingsService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");
            ConfirmationResult ans = DisplayMessageBox();

            // Only Yes runs the import; any other answer returns OK without importing anything.
            if (ans == ConfirmationResult.Yes)
            {
                return ExecuteImportWorkflow(command, settingService, session, feedbackService, commandResult);
            }
            else
            {
                commandResult.ReturnCode = CommandReturnCodes.OK;
                return commandResult;
            }
        }

        /// <summary>
        /// Runs the import: file selection, parent cell, resolution of destination and collection,
        /// event subscription, the workflow inside the progress window, collection and location
        /// updates, then the final result code.
        /// </summary>
        private CommandResult ExecuteImportWorkflow(ICommand command, ISettingsService settingService, ISessionInformation session, IFeedbackService feedbackService, CommandResult commandResult)
        {
            TestcaseBrowsableUtility testcaseBrowsableUtility = new TestcaseBrowsableUtility();
            ImportExportUtility importExportUtility = new ImportExportUtility();
            // Payload starts from the directory stored under the DataImportStorageLocation
            // setting.
            IImportExportPayload payload = importExportUtility.GetPayloadWithInitialSettings(ImportExportDialogModes.Import, settingService, "General/Application/DataImportStorageLocation");
            ImportExportDialog importDlg = new ImportExportDialog();

            // A cancelled file dialog yields Disable rather than Fail.
            if (!importDlg.ShowOpenFileDialog(payload))
            {
                return new CommandResult(CommandReturnCodes.Disable);
            }

            // Logged before the workflow starts so that each file cell raised by events has
            // m_ParentCell as its parent.
            InitializeGeneralTabLogging();
            IBrowsable storageLocation = (IBrowsable)command.CommandObjects[0];
            // Resolves the destination folder from the selected object; the attributes it returns
            // are handed to the import logic for the new testcases.
            IBrowsable destination = testcaseBrowsableUtility.InitializeParentFolder(storageLocation, out Dictionary<string, object> testcaseAttributes);
            // The collection is captured before the import and receives the imported testcases
            // afterwards.
            SystemTestcaseCollection testcaseCollection = testcaseBrowsableUtility.GetTestcaseCollection(session, storageLocation);

            IPlatformWrapper platformWrapper = new PlatformWrapper(destination);
            IWorkflow systemTestImportworkflow = session.WorkflowManager.GetWorkflow("Testsuite.SystemTest.ImportTestcase");
            m_WorkflowExtension = (systemTestImportworkflow as IWorkflowExtension);
            // Subscribed before ExecuteWorkflow so that status events raised during the run reach
            // the handler.
            m_WorkflowExtension.PublishStatus += WorkflowExtension_PublishStatus;
            InitializeProgressService(feedbackService);

            // The window is indeterminate, so it only shows activity and text; the handler polls
            // it for cancellation.
            m_ProgressWindow.StartProgress();

            ImportTestcasesLogic importTestcasesLogic = new ImportTestcasesLogic();

            bool isImportSuccessful = importTestcasesLogic.ExecuteWorkflow(testcaseAttributes, payload, systemTestImportworkflow, platformWrapper,
                out List<ISystemTestcaseDO> importedTestcases, out Status workflowStatus);

            m_ProgressWindow.EndProgress();

            // Runs whether the import succeeded, failed or was aborted, using whatever testcases
            // the workflow returned.
            importTestcasesLogic.UpdateTestcaseCollection(session, importedTestcases, testcaseBrowsableUtility,
                storageLocation, testcaseCollection);
            // Saves the directory of the first selected file as the next default import location.
            importExportUtility.UpdateExportLocation(settingService,
                "General/Application/DataImportStorageLocation", payload.InitialDirectory,
                System.IO.Path.GetDirectoryName(payload.FilePath.FirstOrDefault()));

            // The abort notice is logged under the last file cell, which is null if no file had
            // started.
            if (workflowStatus == Status.Aborted)
            {
                m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", "FileImportAborted",
                    DisplayStrategy.AsynchronousMessageCell, new MessageCellParameters(null, string.Empty, false, string.Empty),
                    null, m_FileCell);
            }

            // A failed import returns Disable, not Fail.
            commandResult.ReturnCode = isImportSuccessful ? CommandReturnCodes.OK : CommandReturnCodes.Disable;
            return commandResult;
        }

        /// <summary>
        /// Swaps the feedback title for the overwrite-warning title, logs a synchronous
        /// confirmation dialog and returns the user's answer. The original title is restored right
        /// after the dialog so later messages keep it.
        /// </summary>
        private ConfirmationResult DisplayMessageBox()
        {
            MultiLanguageString feedbackWindowTitleMultiLanguageString = m_FeedbackContext.TitleMultiLanguageString;

            m_FeedbackContext.TitleMultiLanguageString = new MultiLanguageString("Warning_Overwrite_TestcasesTitle", typeof(FeedbackWindow));

            IMessageCell msgcell = m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage",
                "Warning_OverwriteTestcases", DisplayStrategy.SynchronousConfirmationDialog, null);

            m_FeedbackContext.TitleMultiLanguageString = feedbackWindowTitleMultiLanguageString;

            return msgcell.ConfirmationResult;
        }

        private void InitializeGeneralTabLogging()
        {
            // Resource-based text "Systemtest", resolved from the assembly and type of
            // FeedbackWindow.
            MultilingualText text = MultilingualTextFactory.CreateResourceBased("Systemtest", typeof(FeedbackWindow).Assembly.ManifestModule.Name, typeof(FeedbackWindow).ToString());

            m_SystemTestLocationNavigator = StandardLocationNavigator.Create(new StandardLocationNavigatorData()
            {
                CommandId = "Application.EditObject",
                CommandArguments = null,
                LocationText = text
            });
            // Logged with no parent cell, so it becomes the root for this import's messages.
            m_ParentCell = m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage",
                "Systemtest", DisplayStrategy.AsynchronousMessageCell, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, string.Empty),
                null, null);
        }

        /// <summary>
        /// Builds the progress window shown during the import. It is interruptible so the user can
        /// cancel, which WorkflowExtension_PublishStatus detects through ContinueProgress.
        /// </summary>
        private void InitializeProgressService(IFeedbackService feedbackService)
        {
            // IsFinite is false, so the 0–100 range gives no percentage; the window only shows
            // activity and text.
            m_ProgressWindow = new ProgressWindow(feedbackService)
            {
                IsFinite = false,
                Interruptible = true,
                Caption = Common.StringResources.ImportExport.ImportMessageTitle,
                ProgressText = string.Empty,
                ProgressCoreText = string.Empty,
                MinProgressValue = 0,
                MaxProgressValue = 100,
                SuccessMessageDisplayed = false
            };
        }

        /// <summary>
        /// Each event first calls ContinueProgress. If the user has cancelled, the workflow is
        /// aborted and the event is otherwise ignored. If not, the event is routed by its runtime
        /// type, and the two type checks are independent of each other.
        /// </summary>
        private void WorkflowExtension_PublishStatus(object sender, WorkflowEventArgs e)
        {
            if (!ProgressWindow.IsCanceled(m_ProgressWindow.ContinueProgress()))
            {
                if (e is TestcaseImportEventArgs testcaseImportEventArgs)
                {
                    SetTestcaseImportStatus(testcaseImportEventArgs);
                }
                if (e is FileImportEventArgs fileImportEventArgs)
                {
                    SetFileImportStatus(fileImportEventArgs);
                }
            }
            else
            {
                m_WorkflowExtension?.Abort();
            }
        }

        /// <summary>
        /// A File status opens a new file cell under the parent cell, with the file name as
        /// parameter. Any other status is logged by its enum name as a message under the current
        /// file cell.
        /// </summary>
        private void SetFileImportStatus(FileImportEventArgs fileEventArgs)
        {
            if (fileEventArgs.TestcaseImportStatus == Common.Enum.FileImportStatus.File)
            {
                // The testcase cell is reset too, so a testcase from the previous file cannot
                // receive messages for the new one.
                m_FileCell = null;
                m_TestcaseCell = null;
                m_FileCell = m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", "Text_MessageCell",
                    DisplayStrategy.AsynchronousMessageCell, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, fileEventArgs.FileName), null, m_ParentCell);
            }
            else
            {
                m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", fileEventArgs.TestcaseImportStatus.ToString(),
                    DisplayStrategy.AsynchronousMessageCell, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, string.Empty),
                    null, m_FileCell);
            }
        }

        /// <summary>
        /// GeneratingTestcases updates the progress texts and opens a testcase cell under the file
        /// cell. Every other status is that testcase's final result: it is logged under the
        /// testcase cell, which is then cleared.
        /// </summary>
        private void SetTestcaseImportStatus(TestcaseImportEventArgs testcaseEventArgs)
        {
            if (testcaseEventArgs.TestcaseImportStatus == Common.Enum.TestcaseImportStatus.GeneratingTestcases)
            {
                m_ProgressWindow.ProgressCoreText = testcaseEventArgs.FileName;
                m_ProgressWindow.ProgressText = string.Format(CultureInfo.CurrentCulture,
                                                                FeedbackWindow.Information_GeneratingTestcases,
                                                                testcaseEventArgs.TestcaseName);
                m_TestcaseCell = m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", "Information_GeneratingTestcases",
                    DisplayStrategy.AsynchronousMessageCell, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, testcaseEventArgs.TestcaseName),
                    new string[] { testcaseEventArgs.TestcaseName }, m_FileCell);
            }
            else
            {
                // When no GeneratingTestcases event preceded this result, its messages attach
                // directly to the file cell.
                if (m_TestcaseCell == null)
                {
                    m_TestcaseCell = m_FileCell;
                }
                // Warnings carry the testcase's line number as the message parameter.
                if (testcaseEventArgs.TestcaseImportStatus == Common.Enum.TestcaseImportStatus.TestcaseImportCompletedWithWarnings)
                {
                    string lineNumber = testcaseEventArgs.TestcaseLineNumber;
                    m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", testcaseEventArgs.TestcaseImportStatus.ToString(),
                        DisplayStrategy.AsynchronousMessageCell, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, lineNumber),
                        new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
                }
                else
                {
                    // Individual property errors are logged before the summary status message,
                    // under the same cell.
                    LogErrorsInTestcaseProperties(testcaseEventArgs);
                    m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", testcaseEventArgs.TestcaseImportStatus.ToString(),
                        DisplayStrategy.AsynchronousMessageCell, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, string.Empty),
                        new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
                }
                // Cleared so the next result without a GeneratingTestcases event falls back to the
                // file cell.
                m_TestcaseCell = null;
            }

        }

        /// <summary>
        /// Each error code found in DataErrorCode adds its own warning under the testcase cell.
        /// Several codes produce several messages, always in this order: author, version, OPC UA
        /// server address, folder path, server interface.
        /// </summary>
        private void LogErrorsInTestcaseProperties(TestcaseImportEventArgs testcaseEventArgs)
        {
            if (testcaseEventArgs.DataErrorCode.Contains(Common.Enum.DataValidationErrorCodes.InvalidAuthor))
            {
                m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", "Warning_InvalidAuthor",
                    DisplayStrategy.AsynchronousMessageCell, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, string.Empty),
                    new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
            }
            if (testcaseEventArgs.DataErrorCode.Contains(Common.Enum.DataValidationErrorCodes.InvalidVersion))
            {
                m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", "Warning_InvalidVersion",
                    DisplayStrategy.AsynchronousMessageCell, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, string.Empty),
                    new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
            }
            if (testcaseEventArgs.DataErrorCode.Contains(Common.Enum.DataValidationErrorCodes.InvalidOpcuaServerAddress))
            {
                m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", "Warning_InvalidOpcuaServerAddress",
                    DisplayStrategy.AsynchronousMessageCell, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, string.Empty),
                    new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
            }
            if (testcaseEventArgs.DataErrorCode.Contains(Common.Enum.DataValidationErrorCodes.InvalidFolderPath))
            {
                m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", "Warning_InvalidFolderPath",
                    DisplayStrategy.AsynchronousMessageCell, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, string.Empty),
                    new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
            }
            if (testcaseEventArgs.DataErrorCode.Contains(Common.Enum.DataValidationErrorCodes.InvalidServerInterface))
            {
                m_FeedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", "Warning_InvalidServerInterface",
                    DisplayStrategy.AsynchronousMessageCell, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, string.Empty),
                    new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
            }
        }
    }
}
