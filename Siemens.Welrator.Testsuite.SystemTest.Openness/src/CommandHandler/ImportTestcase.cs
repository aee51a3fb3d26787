namespace Siemens.Welrator.Testsuite.SystemTest.Openness.CommandHandler
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Automation.Basics.Goto;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.DataExchange;
    using Siemens.Automation.DataExchange.Import;
    using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
    using Siemens.Welrator.Testsuite.Common.Validators;
    using Siemens.Welrator.Testsuite.Openness.Model.Utility;
    using Siemens.Welrator.Testsuite.SystemTest.BL;
    using Siemens.Welrator.Testsuite.SystemTest.BL.Data;
    using Siemens.Welrator.Testsuite.SystemTest.BL.Workflows;
    using Siemens.Welrator.Testsuite.SystemTest.Openness.Constants;
    using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
    using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
    using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using IWorkflow = Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal.IWorkflow;

    /// <summary>
    /// Represents the import testcase openness command
    /// </summary>
    internal class ImportTestcase : BaseCommandHandler
    {
        #region Private Fields

        /// <summary>
        /// Workflow extension
        /// </summary>
        private IWorkflowExtension m_WorkflowExtension;

        /// <summary>
        /// Systemtest location navigator
        /// </summary>
        private ILocationNavigator m_SystemTestLocationNavigator;

        /// <summary>
        /// Message parent cell
        /// </summary>
        private IMessageCell m_ParentCell;

        /// <summary>
        /// Feedback context
        /// </summary>
        private IFeedbackContext m_FeedbackContext;

        /// <summary>
        /// Message cell for File line
        /// </summary>
        private IMessageCell m_FileCell;

        /// <summary>
        /// Message cell for Testcase line
        /// </summary>
        private IMessageCell m_TestcaseCell;

        /// <summary>
        /// Exception message to be show to user, if workflow fail.
        /// </summary>
        private string m_UserExceptionMessage;

        /// <summary>
        /// To reject import of TC with issue in references.
        /// </summary>
        private TCLoadOptions m_TcLoadOptions;

        #endregion

        #region Constants

        /// <summary>
        /// Command method name
        /// </summary>
        private const string ImportMethodName = "LoadFromFile";

        /// <summary>
        /// Parameter name for file
        /// </summary>
        private const string FileInfo = "filePath";

        /// <summary>
        /// Parameter name for file
        /// </summary>
        private const string FileLoadOptions = "loadOptions";

        /// <summary>
        /// Parameter name for test case
        /// </summary>
        private const string TestcaseLoadOptions = "tcLoadOptions";  

        /// <summary>
        /// Command identifier of the import testcase command
        /// </summary>
        private const string ImportTestcaseCommandId = "Testsuite.SystemTest.Openness.ImportTestcase";

        /// <summary>
        /// Resource name of the feedback messages
        /// </summary>
        private const string FeedbackResourceName = "Testsuite.SystemTest.FeedbackMessage";
        #endregion

        #region Protected Methods
        /// <summary>
        /// Indicates whether this handler is reponsible for the command.
        /// </summary>
        /// <param name="command">Command for which is to be checked that this handler is responsible or not</param>
        /// <returns>True if this handler is responsible else false</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (null == command)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (null == command.CommandID)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Ordinal comparison, so the identifier must match exactly, including case.
            return string.Equals(command.CommandID, ImportTestcaseCommandId, StringComparison.Ordinal);
        }

        /// <summary>
        /// Updates the UI based on the application state.
        /// </summary>
        /// <param name="command">Command to execute</param>
        /// <param name="updateUi">Updatable part of the command information</param>
        /// <returns>True if succeed else false</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (null == command)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (null == command.CommandID)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            if (null == updateUi)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            // Enabled mirrors the same identifier test used for responsibility, and that value is
            // returned.
            return updateUi.Enabled = string.Equals(command.CommandID, ImportTestcaseCommandId, StringComparison.Ordinal);
        }

        /// <summary>
        /// Executes the command and returns result
        /// </summary>
        /// <param name="command">Command to execute</param>
        /// <returns>Result of the executed command</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (null == command)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // The command is validated against the method name and the three parameter names
            // before its arguments are read.
            new TemplateValidation().Validate(command, ImportMethodName, FileInfo, FileLoadOptions, TestcaseLoadOptions);

            var (fileInfo, loadOption, tcLoadOptions) = GetLoadFromFileApiParameter(command);
            // Kept in a field because the status handlers read it while the workflow runs.
            m_TcLoadOptions = tcLoadOptions;

            if (fileInfo == null)
            {
                // Only a missing path parameter throws; an unusable file is reported through a
                // failed command result below.
                throw new InvalidDataException("File path is not available");
            }

            var isValid = FileInfoValidation(fileInfo);

            // An empty string means the file passed validation; any text is the reason shown to
            // the user.
            if (!string.IsNullOrEmpty(isValid))
            {
                return new CommandResult(CommandReturnCodes.Failure)
                {
                    Exception = new UserException(
                        FeedbackResourceName,
                        "Error_Text_MessageCell",
                        (MultilingualText)isValid),
                };
            }

            return ExecuteImportWorkflow(command, fileInfo, loadOption, tcLoadOptions);
        }

        /// <summary>
        /// Returns the target undo behavior.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>The target undo behavior.</returns>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            // An import cannot be undone through the command framework.
            return TargetUndoBehavior.UndoIsNotPossible;
        }

        /// <summary>
        /// Returns the simple description, the detailed description and the tooltip for the command.
        /// </summary>
        /// <param name="command">Command used to get the description for</param>
        /// <param name="simpleDescription">Simple description of the command</param>
        /// <param name="detailedDescription">Detailed description of the command</param>
        /// <param name="tooltipText">Tooltip of the command</param>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // One resource text serves as simple description, detailed description and tooltip.
            var importTestcaseDescription = new MultiLanguageString("Undo_Import", typeof(Common.StringResources.Pnv));
            simpleDescription = detailedDescription = tooltipText = importTestcaseDescription;
        }        
        #endregion

        #region Private Methods

        /// <summary>
        /// Retrieves the parameters for the command file import 
        /// </summary>
        /// <param name="command">Command for executing import</param>
        /// <returns>Import testcase command parameters</returns>
        private (System.IO.FileInfo FileInfo, ImportOptions LoadOption, TCLoadOptions tcLoadOptions) GetLoadFromFileApiParameter(ICommand command)
        {
            System.IO.FileInfo fileInfo = null;
            // A missing loadOptions parameter stays at the zero value of ImportOptions, and a
            // missing tcLoadOptions stays None.
            var loadOption = default(ImportOptions);
            var tcLoadOptions = TCLoadOptions.None;
            // Keys not listed are ignored and a repeated key keeps its last value. A value of the
            // wrong type makes the cast throw InvalidCastException.
            foreach (var item in (List<KeyValuePair<string, object>>)command.Arguments["Parameters"])
            {
                switch (item.Key)
                {
                    case FileInfo:
                        fileInfo = (System.IO.FileInfo)item.Value;
                        break;

                    case FileLoadOptions:
                        loadOption = (ImportOptions)item.Value;
                        break;

                    case TestcaseLoadOptions:
                        tcLoadOptions = (TCLoadOptions)item.Value;
                        break;
                }
            }

            return (fileInfo, loadOption, tcLoadOptions);
        }

        /// <summary>
        /// Does validation of the selected file
        /// </summary>
        /// <param name="fileInfo">Contains the full path of the file to import</param>
        /// <returns>Validation results</returns>
        private string FileInfoValidation(System.IO.FileInfo fileInfo)
        {
            var fullName = fileInfo.FullName;
            var fileInfoValidationResult = new FileInfoValidator().Validate(fileInfo);

            switch (fileInfoValidationResult)
            {
                case FileInfoValidationResult.Valid:
                    return string.Empty;

                case FileInfoValidationResult.AuthorizationError:
                    return $"Cannot read file '{fullName}'.";

                case FileInfoValidationResult.FileNameMissingError:
                    return "Cannot import because file name was not provided.";

                case FileInfoValidationResult.DirectoryTooLong:
                // Too long path and too long name share one message.
                case FileInfoValidationResult.FilePathTooLong:
                    return "The specified path, file name, or both are too long.";

                // Every other validation result is reported as a file that does not exist.
                default:
                    return $"The specified file '{fullName}' does not exist.";
            }
        }

        /// <summary>
        /// Executes the import workflow based on error and displays result in command feedback logging
        /// </summary>
        /// <param name="command">Command data to execute</param>
        /// <param name="fileInfo">File info for import</param>
        /// <param name="loadOption">File import options</param>
        /// <param name="tcLoadOptions">To reject import of TC with issue in references. TCLoadOptions.RejectOnError : reject import if refernces or missing or has issue, TCLoadOptions.IgnoreInvalidObject: Import TC by ignoring refernces or missing or has issue</param>
        /// <returns>Command result</returns>
        private CommandResult ExecuteImportWorkflow(ICommand command, System.IO.FileInfo fileInfo, ImportOptions loadOption, TCLoadOptions tcLoadOptions)
        {
            Dictionary<string, object> data;
            var testcaseBrowsableUtility = new TestcaseBrowsableUtility();
            var selectedBrowsable = (IBrowsable)command.CommandObjects[0];
            // If the selection lies inside a system-test folder, that folder is the target;
            // otherwise the selection itself is used.
            selectedBrowsable = testcaseBrowsableUtility.GetSystemTestFolder(selectedBrowsable) ?? selectedBrowsable;
            var parentFolder = testcaseBrowsableUtility.InitializeParentFolder(selectedBrowsable, out data);

            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(command.WorkingContext);
            // The returned collection is not used here. After the import the collection is fetched
            // again to resolve the created and updated test cases.
            testcaseBrowsableUtility.GetTestcaseCollection(session, parentFolder);

            var feedbackService = (IFeedbackService)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            m_FeedbackContext = feedbackService.DefaultContext;

            var importWorkflow = session.WorkflowManager.GetWorkflow("Testsuite.SystemTest.ImportTestcase");
            // The workflow must implement IWorkflowExtension, or the next line throws. The handler
            // is attached before Execute so status events raised during the run reach it.
            m_WorkflowExtension = importWorkflow as IWorkflowExtension;
            m_WorkflowExtension.PublishStatus += WorkflowExtension_PublishStatus;

            var testsuiteInformation = CreateTestsuiteInformationForImportTestcase(fileInfo, loadOption, tcLoadOptions, data);

            var platformWrapper = new PlatformWrapper(parentFolder);

            // The parent cell must exist before the workflow starts, because every file cell is
            // logged under it.
            InitializeGeneralTabLogging();
            // Cleared before each run so a message left from an earlier execution of this handler
            // does not fail this one.
            m_UserExceptionMessage = string.Empty;

            var workflowResult = importWorkflow.Execute(platformWrapper, new List<TestsuiteInformation> { testsuiteInformation }, false);

            // A non-empty message set by the status handlers fails the command even when the
            // workflow did not fault. That is how rejected or schema-invalid test cases surface to
            // the caller.
            if (workflowResult.Status == Status.Failure || !string.IsNullOrEmpty(m_UserExceptionMessage))
            {
                return new CommandResult(CommandReturnCodes.Failure)
                {
                    Exception = new UserException(
                        FeedbackResourceName,
                        "Error_Text_MessageCell",
                        (MultilingualText)m_UserExceptionMessage),
                };
            }

            var returnValue = ProcessWorkflowResultAndGetReturnValue(testcaseBrowsableUtility, selectedBrowsable, workflowResult, session);

            return new CommandResult()
            {
                ReturnCode = workflowResult.Status == Status.Success ? CommandReturnCodes.Success : CommandReturnCodes.Failure,
                ReturnValue = returnValue,
            };
        }

        /// <summary>
        /// Creates the testsuite information for the import testcase workflow
        /// </summary>
        /// <param name="fileInfo">File info for import</param>
        /// <param name="loadOption">File import options</param>
        /// <param name="tcLoadOptions">Testcase load options</param>
        /// <param name="commandData">Data of the parent folder</param>
        /// <returns>Testsuite information for the workflow</returns>
        private TestsuiteInformation CreateTestsuiteInformationForImportTestcase(System.IO.FileInfo fileInfo, ImportOptions loadOption, TCLoadOptions tcLoadOptions, Dictionary<string, object> commandData)
        {
            var testsuiteInformation = new TestsuiteInformation();
            // This mutates the caller's dictionary, which becomes the workflow data. Add throws
            // ArgumentException if any of these keys is already present.
            commandData.Add("FilePath", new List<string> { fileInfo.FullName });
            testsuiteInformation.Data = commandData;

            // This is the same dictionary as commandData, so these entries sit alongside FilePath.
            var informationData = testsuiteInformation.Data;
            // The options are passed as enum names, for example "None". PartialImportAllowed is
            // stored as the string "False", while ExtensionCheckSupport stays a bool.
            informationData.Add("FileImportOptions", loadOption.ToString());
            informationData.Add("ExtensionCheckSupport", false);
            informationData.Add("TCLoadOptions", tcLoadOptions.ToString());
            informationData.Add("PartialImportAllowed", false.ToString());

            return testsuiteInformation;
        }

        /// <summary>
        /// Processes the workflow result and returns the return value to be set in command result
        /// </summary>
        /// <param name="testcaseBrowsableUtility">Testcase browsable utilities</param>
        /// <param name="selectedBrowsable">Selected browsable</param>
        /// <param name="workflowResult">Import result</param>
        /// <param name="session">User session</param>
        /// <returns>Created and updated testcase browsables</returns>
        private IBrowsableCollection ProcessWorkflowResultAndGetReturnValue(TestcaseBrowsableUtility testcaseBrowsableUtility, IBrowsable selectedBrowsable, IWorkflowResult workflowResult, ISessionInformation session)
        {
            var systemTestFolder = testcaseBrowsableUtility.GetSystemTestFolder(selectedBrowsable);
            var importResult = (ImportResult)workflowResult.Result;
            var testcaseCollection = testcaseBrowsableUtility.GetTestcaseCollection(session, systemTestFolder);
            // Created test cases are added first, then updated ones. Distinct drops a test case
            // reported in both, and the final sort by Name makes this order irrelevant to the
            // result.
            var browsableList = GetCreatedBrowsables(testcaseCollection, importResult, systemTestFolder);
            browsableList.AddRange(GetUpdatedBrowsables(importResult, testcaseCollection));
            return ConvertToBrowsableCollection(browsableList.Distinct().ToList());
        }

        /// <summary>
        /// Gets Created browsables from the import result
        /// </summary>
        /// <param name="testcaseCollection">Colloction of existing browsable systemtest cases</param>
        /// <param name="importResult">Import result</param>
        /// <param name="systemTestFolder">system test folder</param>
        /// <returns>List of created browsables or empty browsable</returns>
        private List<IBrowsable> GetCreatedBrowsables(SystemTestcaseCollection testcaseCollection, ImportResult importResult, IBrowsable systemTestFolder)
        {
            var createdTestcases = importResult.CreatedTestcases;

            // With nothing created or no collection, an empty list is returned so AddRange can
            // still append the updated ones.
            if (createdTestcases.Count > 0 && testcaseCollection != null)
            {
                return testcaseCollection.Add(createdTestcases, systemTestFolder, false);
            }

            return new List<IBrowsable>();
        }

        /// <summary>
        /// Gets updated testcases
        /// </summary>
        /// <param name="importResult">Import result</param>
        /// <param name="testcaseCollection">Testcase collection</param>
        /// <returns>List of updated testcases</returns>
        private IEnumerable<IBrowsable> GetUpdatedBrowsables(ImportResult importResult, IEnumerable testcaseCollection)
        {
            // Updated test cases are matched by domain object Id, so every entry of the collection
            // must provide an IDomainObject service.
            return testcaseCollection.Cast<IBrowsable>().ToList().Where(existingTestcase =>
                    importResult.UpdatedTestcaseIds.Contains(existingTestcase.GetService<IDomainObject>().Id)).ToList();
        }

        /// <summary>
        /// Converts to browsablecollection
        /// </summary>
        /// <param name="browsables">IBrowsableCollection</param>
        /// <returns>IBrowsableCollection</returns>
        private IBrowsableCollection ConvertToBrowsableCollection(IReadOnlyCollection<IBrowsable> browsables)
        {
            // The sort by Name gives the caller a stable order regardless of how the list was
            // built.
            var browsableCollection = BrowsableUtility.ConvertTo(browsables, BrowsableCollectionBehavior.ReferenceAllTarget);
            BrowsableUtility.Sort(browsableCollection, "Name", SortDirection.Ascending);
            return browsableCollection;
        }

        /// <summary>
        /// Initializes logging for the General tab.
        /// </summary>
        private void InitializeGeneralTabLogging()
        {
            var locationText = MultilingualTextFactory.CreateResourceBased(
            "Systemtest",
            typeof(Common.StringResources.FeedbackWindow).Assembly.ManifestModule.Name,
            typeof(Common.StringResources.FeedbackWindow).ToString());

            var systemTestLocationNavigatorData = new StandardLocationNavigatorData()
            {
                CommandId = "Application.EditObject",
                CommandArguments = null,
                LocationText = locationText,
            };

            m_SystemTestLocationNavigator = StandardLocationNavigator.Create(systemTestLocationNavigatorData);
            m_ParentCell = m_FeedbackContext.Log(FeedbackResourceName, "Systemtest", DisplayStrategy.Text, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, string.Empty), null, null);
        }

        /// <summary>
        /// Handle publish status from workflow
        /// </summary>
        /// <param name="sender">Sender workflow</param>
        /// <param name="workflowEventArgs">Workflow events</param>
        private void WorkflowExtension_PublishStatus(object sender, WorkflowEventArgs workflowEventArgs)
        {
            // The two event types are checked independently; other event types are ignored.
            if (workflowEventArgs is TestcaseImportEventArgs testcaseImportEventArgs)
            {
                SetTestcaseImportStatus(testcaseImportEventArgs);
            }

            if (workflowEventArgs is FileImportEventArgs fileImportEventArgs)
            {
                SetFileImportStatus(fileImportEventArgs);
            }
        }

        /// <summary>
        /// Sets Testcase import status.
        /// </summary>
        /// <param name="testcaseEventArgs">Testcase event arguments</param>
        private void SetTestcaseImportStatus(TestcaseImportEventArgs testcaseEventArgs)
        {
            if (testcaseEventArgs.TestcaseImportStatus == Common.Enum.TestcaseImportStatus.StartImport)
            {
                // The test case cell nests under the current file cell. Later statuses for this
                // test case are logged beneath it.
                m_TestcaseCell = m_FeedbackContext.Log(FeedbackResourceName, "Information_GeneratingTestcases", DisplayStrategy.Text, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, testcaseEventArgs.TestcaseName), new string[] { testcaseEventArgs.TestcaseName }, m_FileCell);
            }
            else
            {
                // No StartImport was seen for this test case, so its entries are logged directly
                // under the file cell.
                if (m_TestcaseCell == null)
                {
                    m_TestcaseCell = m_FileCell;
                }

                bool isRejectTC = false;
                // The schema check runs for every non-start status, including Failure, and before
                // the property check. When both apply, a property message set later overwrites the
                // schema message.
                var isInvalidSchema = SetUserMessageForSchemaErrors(testcaseEventArgs);
                if (testcaseEventArgs.TestcaseImportStatus == Common.Enum.TestcaseImportStatus.TestcaseImportFailed)
                {
                    var lineNumberToLog = testcaseEventArgs.TestcaseLineNumber;
                    // For a failure the test case line number is passed into the message cell
                    // instead of an empty string.
                    m_FeedbackContext.Log(FeedbackResourceName, testcaseEventArgs.TestcaseImportStatus.ToString(), DisplayStrategy.Text, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, lineNumberToLog), new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
                }
                else
                {
                    isRejectTC = SetUserMessageAndLogForPropertyErrors(testcaseEventArgs);
                    m_FeedbackContext.Log(FeedbackResourceName, testcaseEventArgs.TestcaseImportStatus.ToString(), DisplayStrategy.Text, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, string.Empty), new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
                }

                // Aborting only stops the workflow. The command is failed by ExecuteImportWorkflow
                // because m_UserExceptionMessage is now non-empty, even if the workflow does not
                // report Faulted.
                if (isRejectTC || isInvalidSchema)
                {
                    m_WorkflowExtension.Abort();
                }

                // Reset so the next test case starts without a cell and falls back to the file
                // cell unless it sends its own StartImport.
                m_TestcaseCell = null;
            }
        }

        /// <summary>
        /// Sets user message for schema error in import file.
        /// </summary>
        /// <param name="testcaseEventArgs">Testcase event arguments</param>
        /// <returns>True if invalid schema else false.</returns>
        private bool SetUserMessageForSchemaErrors(TestcaseImportEventArgs testcaseEventArgs)
        {
            // Only these six codes count as schema errors. Any other code returns false and leaves
            // m_UserExceptionMessage as it was.
            if (!new List<Common.Enum.DataValidationErrorCodes>
                {
                    Common.Enum.DataValidationErrorCodes.InvalidEnumValue,
                    Common.Enum.DataValidationErrorCodes.MissingRequiredProperty,
                    Common.Enum.DataValidationErrorCodes.InvalidPropertyDataType,
                    Common.Enum.DataValidationErrorCodes.InvalidXSDSchema,
                    Common.Enum.DataValidationErrorCodes.DuplicateObjectwithSameName,
                    Common.Enum.DataValidationErrorCodes.ObjectAlreadyExists,
                }.Any(s => testcaseEventArgs.DataErrorCode.Contains(s)))
            {
                return false;
            }

            // Message priority is duplicate name in the file, then name already in the
            // composition, then a generic message with the line number, for example for
            // InvalidXSDSchema alone.
            if (testcaseEventArgs.DataErrorCode.Contains(Common.Enum.DataValidationErrorCodes.DuplicateObjectwithSameName))
            {
                m_UserExceptionMessage = "The test case file contains a object with the same name multiple times.";
            }
            else if (testcaseEventArgs.DataErrorCode.Contains(Common.Enum.DataValidationErrorCodes.ObjectAlreadyExists))
            {
                m_UserExceptionMessage = "The composition already contains an object with the same name.";
            }
            else
            {
                var formattedText = string.Format("Import of '{0}' failed. An error occurred at line:{1} during test case generation.", testcaseEventArgs.FileName, testcaseEventArgs.TestcaseLineNumber);
                m_UserExceptionMessage = formattedText;
            }

            return true;
        }

        /// <summary>
        /// Sets user message for property error in import file.
        /// </summary>
        /// <param name="testcaseEventArgs">Testcase event arguments</param>
        /// <returns>True if TC to reject else false.</returns>
        private bool SetUserMessageAndLogForPropertyErrors(TestcaseImportEventArgs testcaseEventArgs)
        {
            bool isRejectTC = false;

            // With IgnoreInvalidObject, property errors log no warning, set no message and reject
            // nothing. The default None still runs every check below.
            if (m_TcLoadOptions == TCLoadOptions.IgnoreInvalidObject)
            {
                return false;
            }

            // Author is invalid: add "Warning_InvalidAuthor"
            if (testcaseEventArgs.DataErrorCode.Contains(Common.Enum.DataValidationErrorCodes.InvalidAuthorProperty))
            {
                LogMessage(testcaseEventArgs, "Warning_InvalidAuthor");
                m_UserExceptionMessage = "Import of test case with invalid 'Author' is not possible.";
                isRejectTC = true;
            }

            // Version is invalid: add "Warning_InvalidVersion"
            if (testcaseEventArgs.DataErrorCode.Contains(Common.Enum.DataValidationErrorCodes.InvalidVersionProperty))
            {
                LogMessage(testcaseEventArgs, "Warning_InvalidVersion");
                m_UserExceptionMessage = "Import of test case with invalid 'Version' is not possible.";
                isRejectTC = true;
            }

            // OPC UA server address is missing
            if (testcaseEventArgs.DataErrorCode.Contains(Common.Enum.DataValidationErrorCodes.MissingOpcuaServerAddressProperty))
            {
                m_UserExceptionMessage = "Import of test case with missing 'OPC UA server address' is not possible.";
                isRejectTC = true;
            }

            // OPC UA server address is inValid: add "Warning_InvalidOpcuaServerAddress"
            if (testcaseEventArgs.DataErrorCode.Contains(Common.Enum.DataValidationErrorCodes.InvalidOpcuaServerAddressProperty))
            {
                LogMessage(testcaseEventArgs, "Warning_InvalidOpcuaServerAddress");
                m_UserExceptionMessage = "Import of test case with invalid 'OPC UA server address' is not possible.";
                isRejectTC = true;
            }

            // FolderPath is inValid
            if (testcaseEventArgs.DataErrorCode.Contains(Common.Enum.DataValidationErrorCodes.InvalidFolderPath))
            {
                LogMessage(testcaseEventArgs, "Warning_InvalidFolderPath");
            }

            // Interface_selected is inValid
            if (testcaseEventArgs.DataErrorCode.Contains(Common.Enum.DataValidationErrorCodes.InvalidServerInterfaceReference))
            {
                LogMessage(testcaseEventArgs, "Warning_InvalidServerInterface");
                m_UserExceptionMessage = "Import of test case with invalid 'Interface_selected' is not possible.";
                isRejectTC = true;
            }

            return isRejectTC;
        }

        /// <summary>
        /// Log feedback service message.
        /// </summary>
        /// <param name="testcaseEventArgs">Testcase event arguments</param>
        /// <param name="messageId">Message identifier</param>
        private void LogMessage(TestcaseImportEventArgs testcaseEventArgs, string messageId)
        {
            m_FeedbackContext.Log(FeedbackResourceName, messageId, DisplayStrategy.Text, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, string.Empty), new string[] { testcaseEventArgs.TestcaseName }, m_TestcaseCell);
        }

        /// <summary>
        /// Sets File import status.
        /// </summary>
        /// <param name="fileEventArgs">File event arguments</param>
        private void SetFileImportStatus(FileImportEventArgs fileEventArgs)
        {
            if (fileEventArgs.TestcaseImportStatus == Common.Enum.FileImportStatus.StartImport)
            {
                // A new file drops both cells, so no test case entry of the previous file is
                // nested under the new one.
                m_FileCell = null;
                m_TestcaseCell = null;
                m_FileCell = m_FeedbackContext.Log(FeedbackResourceName, "Text_MessageCell", DisplayStrategy.Text, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, fileEventArgs.FileName), null, m_ParentCell);
            }
            else
            {
                // Completion statuses use the enum name as the message key and are logged under
                // the current file cell.
                m_FeedbackContext.Log(FeedbackResourceName, fileEventArgs.TestcaseImportStatus.ToString(), DisplayStrategy.Text, new MessageCellParameters(m_SystemTestLocationNavigator, string.Empty, false, string.Empty), null, m_FileCell);
            }
        }
        #endregion
    }
}
