namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.CommandHandler
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.DataExchange;
    using Siemens.Automation.DataExchange.Import;
    using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Base.BL.Workflow;
    using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.Entity.Internal;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
    using Siemens.Welrator.Testsuite.Common.Validators;
    using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
    using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
    using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
    using Siemens.Welrator.Testsuite.Openness.Model.Utility;
    using BL.Data;
    using BL.ImportExportHelper;
    using BL.Workflows;
    using Common.Resources;
    using Constants;

    /// <summary>
    /// The command to import a test case.
    /// </summary>
    internal class ImportTestcase : BaseCommandHandler
    {
        /// <summary>
        /// The import method name
        /// </summary>
        private const string ImportMethodName = "LoadFromFile";

        /// <summary>
        /// The file information parameter
        /// </summary>
        private const string FileInfoParameter = "filePath";

        /// <summary>
        /// The file load options
        /// </summary>
        private const string FileLoadOptions = "loadOptions";

        /// <summary>
        /// The test case load options
        /// </summary>
        private const string TestcaseLoadOptions = "tcLoadOptions";

        /// <summary>
        /// The instance of <see cref="IWorkflowExtension"/>.
        /// </summary>
        private IWorkflowExtension m_WorkflowExtension;

        /// <summary>
        /// The captured exception.
        /// </summary>
        private string m_UserException;

        /// <summary>
        /// The instance of <see cref="TestcaseBrowsableUtility"/>
        /// </summary>
        private TestcaseBrowsableUtility m_TestcaseUtility;

        /// <summary>
        /// The instance of file information.
        /// </summary>
        private FileInfo m_FileInfo;

        /// <summary>
        /// The instance of the import options.
        /// </summary>
        private ImportOptions m_LoadOption;

        /// <summary>
        /// The instance of the test case load options.
        /// </summary>
        private TCLoadOptions m_TCLoadOptions;

        /// <summary>
        /// determines if this instance is responsible for the specified command
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>True, if this instance is responsible for the specified command</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when command is null.</exception>
        /// <exception cref="System.ArgumentException">Thrown when command id is null.</exception>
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

            // The same literal is used in OnUpdateCommandUi, so both must change together.
            return command.CommandID == "Testsuite.ApplicationTest.Openness.ImportTestcase";
        }

        /// <summary>
        /// Determines if the command is visible/active for the current command context
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="updateUi">The Ui update information (visible, active, icon, etc).</param>
        /// <returns>
        /// Returns true if the command is enabled and false in the negative case.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when command is null.
        /// Thrown when updateUi is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">Thrown when command id is null.</exception>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            
            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            bool isEnabled = command.CommandID == "Testsuite.ApplicationTest.Openness.ImportTestcase";
            updateUi.Enabled = isEnabled;
            return isEnabled;
        }

        /// <summary>
        /// The command execution action method.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>A <see cref="CommandResult"/>the command execute result.</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            this.m_TestcaseUtility = new TestcaseBrowsableUtility();

            // validate template
            TemplateValidation validateTemplate = new TemplateValidation();

            // These three names are the same keys GetActionParameter switches on, so renaming a
            // constant changes both the template check and the lookup.
            validateTemplate.Validate(command, ImportMethodName, new string[] { FileInfoParameter, FileLoadOptions, TestcaseLoadOptions });

            // The values are kept in fields because the workflow status handlers read
            // m_TCLoadOptions during the import.
            this.GetActionParameter(command, out this.m_FileInfo, out this.m_LoadOption, out this.m_TCLoadOptions);

            // A missing path throws. A path that fails validation below instead returns Invalid
            // with a user message.
            if (this.m_FileInfo == null)
            {
                throw new InvalidDataException("File path is not available");
            }
          
            // An empty string means valid. Any other text becomes the user message, and the import
            // workflow is not started.
            string fileInfoValidationResult = FileInfoValidation(this.m_FileInfo);
            if (!string.IsNullOrEmpty(fileInfoValidationResult))
            {
                return new CommandResult(CommandReturnCodes.Invalid) { Exception = new UserException("Testsuite.ApplicationTest.FeedbackMessage", "Error_Text_MessageCell", new MultilingualText(fileInfoValidationResult)) };
            }
            
            return this.ExecuteImportWorkflow(command);
        }

        /// <summary>
        /// Gets the undo behavior.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>The indicator to denote whether undo functionality is supported.</returns>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            ////Currently does not support undo behavior in this version.
            return TargetUndoBehavior.Unsupported;
        }

        /// <summary>
        /// Gets the short, detailed, and tooltip descriptions provided by the command handler to the command.
        /// </summary>
        /// <param name="command">The command associated with the handler.</param>
        /// <param name="simpleDescription">The short description.</param>
        /// <param name="detailedDescription">The detailed description.</param>
        /// <param name="tooltipText">The tool tip text.</param>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            MultiLanguageString description = new MultiLanguageString("Undo_Import", typeof(Pnv));

            simpleDescription = detailedDescription = tooltipText = description;
        }

        /// <summary>
        /// Gets the user parameter.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="fileInfo">The file information.</param>
        /// <param name="loadOption">The load option.</param>
        /// <param name="tcLoadOptions">The test case load options.</param>
        private void GetActionParameter(ICommand command, out FileInfo fileInfo, out ImportOptions loadOption, out TCLoadOptions tcLoadOptions)
        {
            // These defaults apply when a key is absent: no file, option 0, and None. The caller
            // rejects a missing file.
            fileInfo = null;
            loadOption = 0;
            tcLoadOptions = TCLoadOptions.None;

            // obtain action parameters
            foreach (KeyValuePair<string, object> parameter in (List<KeyValuePair<string, object>>)command.Arguments["Parameters"])
            {
                // "Parameters" must be a List<KeyValuePair<string, object>> and each value must be
                // of the expected type, otherwise a cast throws. If a key repeats, the last value
                // wins. Unknown keys are ignored.
                switch (parameter.Key)
                {
                    case FileInfoParameter:
                        fileInfo = (FileInfo)parameter.Value;
                        break;
                    case FileLoadOptions:
                        loadOption = (ImportOptions)parameter.Value;
                        break;
                    case TestcaseLoadOptions:
                        tcLoadOptions = (TCLoadOptions)parameter.Value;
                        break;
                    default:
                        // nothing here
                        break;
                }
            }
        }

        /// <summary>
        /// Executes the import workflow.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>
        /// The command result.
        /// </returns>
        private CommandResult ExecuteImportWorkflow(ICommand command)
        {
            // The first command object is the import target. If it lies within an application test
            // folder, that folder is used; otherwise the object itself is used.
            IBrowsable applicationTestFolder = (IBrowsable)command.CommandObjects[0];
            applicationTestFolder = this.m_TestcaseUtility.GetApplicationTestFolder(applicationTestFolder) ?? applicationTestFolder;

            Dictionary<string, object> data;
            // data is created here and becomes the workflow input. The keys added below must not
            // already be in it, because Dictionary.Add throws on a duplicate key.
            IBrowsable containerFolder = this.m_TestcaseUtility.InitializeParentFolder(applicationTestFolder, out data);

            IPlatformWrapper platformWrapper = new PlatformWrapper(containerFolder);
            ISessionInformation session = ApplicationTestManager.GetSessionInstance(command.WorkingContext);
            
            // Pre population of all testcase availble in memory
            this.m_TestcaseUtility.GetTestcaseCollection(session, containerFolder);

            IWorkflow workflow = session.WorkflowManager.GetWorkflow("Testsuite.ApplicationTest.ImportTestCase");

            this.m_WorkflowExtension = workflow as IWorkflowExtension;
            // The handler is subscribed before Execute, so status events raised during the run can
            // record a message and abort the workflow.
            this.m_WorkflowExtension.PublishStatus += this.WorkflowExtension_PublishStatus;
            TestsuiteInformation information = new TestsuiteInformation();

            // FilePath is a list even though this command imports a single file.
            data.Add("FilePath", new List<string> { this.m_FileInfo.FullName });
            information.Data = data;

            // The options are passed as their enum names. PartialImportAllowed is the string
            // "False", while ExtensionCheckSupport is a bool.
            information.Data.Add("FileImportOptions", this.m_LoadOption.ToString());
            information.Data.Add("ExtensionCheckSupport", false);
            information.Data.Add("TCLoadOptions", this.m_TCLoadOptions.ToString());
            information.Data.Add("PartialImportAllowed", false.ToString());

            // The message is cleared before each run, so text left from an earlier execution of
            // this instance cannot fail this one.
            this.m_UserException = string.Empty;
            IWorkflowResult workflowResult = workflow.Execute(platformWrapper, new List<TestsuiteInformation> { information }, false);

            // Either a halted workflow or any message recorded by the status handlers fails the
            // command with Invalid. A halted run that recorded no message reports an empty text.
            if (workflowResult.Status == Status.Halted || !string.IsNullOrEmpty(this.m_UserException))
            {
                return new CommandResult(CommandReturnCodes.Invalid) { Exception = new UserException("Testsuite.ApplicationTest.FeedbackMessage", "Error_Text_MessageCell", new MultilingualText(this.m_UserException)) };
            }

            // The folder is resolved again after the import, and this time there is no fallback to
            // the selected object. The collection below is read from this folder, not from the
            // container used before the import.
            applicationTestFolder = this.m_TestcaseUtility.GetApplicationTestFolder(applicationTestFolder);
            // The workflow registered under this ID must return an ImportResult, or this cast
            // throws.
            ImportResult executionResult = (ImportResult)workflowResult.Result;

            // Give the Update call on previously loaded testcaseCollection
            TestcaseCollection testcaseCollection = this.m_TestcaseUtility.GetTestcaseCollection(session, applicationTestFolder);

            ////  Get new browbles here, so that add action on createdBrowsables will not throw any exception.
            List<IBrowsable> createdBrowsables = GetCreatedBrowsables(testcaseCollection, executionResult, applicationTestFolder);
            // Updated test cases are appended to the created ones. Distinct below drops an entry
            // that appears in both lists.
            createdBrowsables.AddRange(GetUpdatedBrowsables(executionResult, testcaseCollection));

            CommandResult cmdResult = new CommandResult()
            {
                ReturnCode = workflowResult.Status == Status.Ok ? CommandReturnCodes.OK : CommandReturnCodes.Invalid,
                ReturnValue = this.ConvertCollection(createdBrowsables.Distinct().ToList())              
            };

            return cmdResult;
        }

        /// <summary>
        /// Invoked whenever the workflow extension send a notification.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="e">The instance of <see cref="WorkflowEventArgs"/></param>
        private void WorkflowExtension_PublishStatus(object sender, WorkflowEventArgs e)
        {
            if (e is TestcaseImportEventArgs testcaseEventArgs)
            {
                this.SetTestcaseImportStatus(testcaseEventArgs);
            }
        }

        /// <summary>
        /// Sets the test case import status.
        /// </summary>
        /// <param name="testcaseEventArgs">The test case event arguments.</param>
        private void SetTestcaseImportStatus(TestcaseImportEventArgs testcaseEventArgs)
        {
            // Default and Valid carry no error. Returning early leaves any earlier message in
            // place.
            if (testcaseEventArgs.TestcaseImportStatus == TestcaseImportStatus.Default || testcaseEventArgs.TestcaseImportStatus == TestcaseImportStatus.Valid)
            {
                return;
            }

            bool isAborted = false;
            // Both checks always run. The property check runs second, so when both kinds of codes
            // are present its message replaces the schema message, unless IgnoreInvalidObject
            // makes it skip.
            this.SetUserMessgaeForTestcaseSchemaErrors(testcaseEventArgs, ref isAborted);
            this.SetUserMessageForPropertyErrors(testcaseEventArgs, ref isAborted);

            if (isAborted)
            {
                // Abort is requested only after both checks, so the final message is already set
                // when the workflow stops.
                this.m_WorkflowExtension.Abort();
            }
        }

        /// <summary>
        /// Sets the user messgae for test case schema errors.
        /// </summary>
        /// <param name="testcaseEventArgs">The test case event arguments.</param>
        /// <param name="isAborted">if set to <c>true</c> [is aborted].</param>
        private void SetUserMessgaeForTestcaseSchemaErrors(TestcaseImportEventArgs testcaseEventArgs, ref bool isAborted)
        {
            string reason = string.Format("Import of '{0}' failed. An error occurred at line:{1} during test case generation.", testcaseEventArgs.FileName, testcaseEventArgs.TestcaseLineNumber);
            var dataValidationError = new List<DataValidationErrorCodes>()
            {
                DataValidationErrorCodes.InvalidTestcase,
                DataValidationErrorCodes.InvalidXmlSchema,
                DataValidationErrorCodes.InvalidCommand,
                DataValidationErrorCodes.InvalidEncoding,
                DataValidationErrorCodes.DuplicateObjects,
                DataValidationErrorCodes.TestcaseAlreadyPresent
            };

            // DataErrorCode may hold several codes. Precedence is DuplicateObjects, then
            // TestcaseAlreadyPresent, then the generic line message for the other listed codes.
            if (dataValidationError.Any(s => testcaseEventArgs.DataErrorCode.Contains(s)))
            {
                if (testcaseEventArgs.DataErrorCode.Contains(DataValidationErrorCodes.DuplicateObjects))
                {
                    this.m_UserException = "The test case file contains a object with the same name multiple times.";
                }
                else if (testcaseEventArgs.DataErrorCode.Contains(DataValidationErrorCodes.TestcaseAlreadyPresent))
                {
                    this.m_UserException = "The composition already contains an object with the same name.";
                }
                else
                {
                    this.m_UserException = reason;
                }

                isAborted = true;
            }
        }

        /// <summary>
        /// Handles scope, author and version errors. Under IgnoreInvalidObject these set no message
        /// and cause no abort, so the import continues.
        /// </summary>
        private void SetUserMessageForPropertyErrors(TestcaseImportEventArgs testcaseEventArgs, ref bool isAborted)
        {
            var dataValidationError = new List<DataValidationErrorCodes>()
            {
                DataValidationErrorCodes.InvalidScope,
                DataValidationErrorCodes.InvalidAuthor,
                DataValidationErrorCodes.InvalidVersion
            };

            if (dataValidationError.Any(s => testcaseEventArgs.DataErrorCode.Contains(s)))
            {
                if (this.m_TCLoadOptions == TCLoadOptions.IgnoreInvalidObject)
                {
                    return;
                }

                // Precedence is scope, then author, then version. Version is the fallback because
                // one of the three is known to be present.
                if (testcaseEventArgs.DataErrorCode.Contains(DataValidationErrorCodes.InvalidScope))
                {
                    this.m_UserException = "The TIA project does not contains the 'Scope' mentioned";
                }
                else if (testcaseEventArgs.DataErrorCode.Contains(DataValidationErrorCodes.InvalidAuthor))
                {
                    this.m_UserException = "Import of test case with invalid 'Author' is not possible";
                }
                else
                {
                    this.m_UserException = "Import of test case with invalid 'Version' is not possible";
                }

                isAborted = true;
            }
        }

        /// <summary>
        /// Gets the created browsales.
        /// </summary>
        /// <param name="testcaseCollection">The iollection of testcases.</param>
        /// <param name="importResult">The import result.</param>
        /// <param name="applicationTestFolder">The application test folder.</param>
        /// <returns>List of created Testcase.</returns>
        private List<IBrowsable> GetCreatedBrowsables(TestcaseCollection testcaseCollection, ImportResult importResult, IBrowsable applicationTestFolder)
        {
            List<ITestcaseDO> createdTestcase = importResult.CreatedTestcases;
            // With no collection or nothing created, an empty list is returned, never null, so the
            // caller's AddRange is always valid.
            if (createdTestcase.Count > 0 && testcaseCollection != null)
            {
               return testcaseCollection.Add(createdTestcase, applicationTestFolder, false);
            }

            return new List<IBrowsable>();
        }

        /// <summary>
        /// Gets the updated testcase browsables.
        /// </summary>
        /// <param name="importResult">The import result.</param>
        /// <param name="testcaseCollection">The instance of testcase Collection.</param>
        /// <returns>List of updated Testcase.</returns>
        private List<IBrowsable> GetUpdatedBrowsables(ImportResult importResult, System.Collections.IEnumerable testcaseCollection)
        {
            // Every collection entry must be IBrowsable, or Cast throws. Each entry must also
            // offer IDomainObject so its Id can be matched against the updated IDs.
            var dataUpdated = testcaseCollection.Cast<IBrowsable>().ToList();

            List<IBrowsable> updatedTestcases = new List<IBrowsable>();

            foreach (IBrowsable originalTestcase in dataUpdated)
            {
                if (importResult.UpdatedTestcaseIds.Contains(originalTestcase.GetService<IDomainObject>().Id))
                {
                    updatedTestcases.Add(originalTestcase);
                }
            }

            return updatedTestcases;
        }

        /// <summary>
        /// Converts the browsale to IBrowsable collection
        /// </summary>
        /// <param name="browsables">The Instance of Browsable</param>
        /// <returns>A collection of Browsable.</returns>
        private IBrowsableCollection ConvertCollection(List<IBrowsable> browsables)
        {
            var browsableCollection = browsables.ConvertTo();

            // Results are sorted by Name, ascending, so callers get a stable order regardless of
            // import order.
            browsableCollection.Sort("Name", SortDirection.Ascending);
            return browsableCollection;
        }

        /// <summary>
        /// Validates the file information.
        /// </summary>
        /// <param name="fileInfo">The file information.</param>
        /// <returns>Validation message.</returns>
        private string FileInfoValidation(FileInfo fileInfo)
        {
            string fullName = fileInfo.FullName;

            // Any validator result other than the three named cases falls through to the "does not
            // exist" message.
            switch (new FileInfoValidator().Validate(fileInfo))
            {
                case FileInfoValidationResult.Valid:
                    return string.Empty;
                case FileInfoValidationResult.NotReadable:
                    return string.Format("Cannot read file '{0}'", fullName);
                case FileInfoValidationResult.Empty:
                    return "Cannot import because file name was not provided";
                default:
                    return string.Format("The specified file '{0}' does not exist", fullName);
            }
        }
    }
}
