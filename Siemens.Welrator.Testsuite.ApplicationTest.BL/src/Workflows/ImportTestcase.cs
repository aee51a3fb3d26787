/*
 * Imports testcases from the files named in the request, creating a stored testcase or updating
 * one whose name already exists in storage. Execute walks the files: it reads each one, resets the
 * per-file counters, runs the file-level name checks in HandleImportLoadOptions, then passes each
 * testcase to StartImportOperation, which validates it and calls CreateNewTestcase or
 * UpdateTestcase. Each classification through GetTestcaseImportStatus raises the shared failed or
 * warning counters, and GetTestcaseFileImportStatus turns them into the status event published
 * when each file ends. Abort only sets a flag, which is checked before each file, before each
 * testcase and before storage is accessed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.Data;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.Validators;
using ITestcaseDo = Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal.ITestcaseDO;
using Pnv = Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.Pnv;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows
{
    /// <summary>
    ///     Imports single or multiple testcases
    /// </summary>
    internal class ImportTestcase : IWorkflow, IWorkflowExtension
    {
        /// <summary>
        /// Exact, case-sensitive value of the "TCLoadOptions" entry that selects the stricter
        /// rejection list m_TestcaseInvalidScenariosWhenLoadOptionIsNone.
        /// </summary>
        private const string TCLoadOptionsNone = "None";
        /// <summary>
        /// Load option assumed when the first request entry has no "TCLoadOptions" key; any value
        /// other than exactly "None" behaves the same way.
        /// </summary>
        private const string TCLoadOptionsIgnoreInvalidData = "IgnoreInvalidObject";

        /// <summary>
        ///     The database manager.
        /// </summary>
        private readonly IDataAccessManager m_DalManager;

        // Counter field to store the number of testcases present in each file.
        private int m_TestcaseCountInOneFile;

        /// <summary>
        /// Testcases of the current file classified as completed with warnings; reset per file and
        /// read by GetTestcaseFileImportStatus.
        /// </summary>
        private int m_ImportedWithWarningCount;

        /// <summary>
        /// Testcases of the current file counted as failed; raised by GetTestcaseImportStatus and
        /// set to the whole file count when a file-level name conflict is found.
        /// </summary>
        private int m_ImportFailedCount;

        /// <summary>
        ///     The import/export utility.
        /// </summary>
        private readonly ImportExportUtility m_ImportUtility;


        /// <summary>
        ///     The domain object manager.
        /// </summary>
        private readonly IDomainObjectManager m_DomainManager;

        /// <summary>
        ///     The importtestcase Interface
        /// </summary>
        private readonly ApplicationTest.Common.Interfaces.IImportTestcase m_Importtestcase;

        /// <summary>
        ///     Aborted Flag
        /// </summary>
        private bool m_IsAborted;

        /// <summary>
        /// Passed to ImportExportUtility.GetScopeDetails when building the Scope value for create
        /// and update commands.
        /// </summary>
        private readonly ITargetBlDataProvider m_BlDataProvider;

        //Test case in valid scenarios.
        private readonly List<DataValidationErrorCodes> m_TestcaseInValidScenarios = new List<DataValidationErrorCodes>
        {
            DataValidationErrorCodes.InValidTestcaseName,
            DataValidationErrorCodes.MissingBeginTestCaseKeyword,
            DataValidationErrorCodes.MissingEndTestCaseKeyword,
            DataValidationErrorCodes.MissingTestcaseName
        };

        /// <summary>
        /// Superset of m_TestcaseInValidScenarios used with the "None" load option: version, author
        /// and scope problems and name conflicts also reject the testcase before anything is
        /// stored, instead of yielding a warning or a storage failure.
        /// </summary>
        private readonly List<DataValidationErrorCodes> m_TestcaseInvalidScenariosWhenLoadOptionIsNone = new List<DataValidationErrorCodes>
        {
            DataValidationErrorCodes.InValidTestcaseName,
            DataValidationErrorCodes.MissingBeginTestCaseKeyword,
            DataValidationErrorCodes.MissingEndTestCaseKeyword,
            DataValidationErrorCodes.MissingTestcaseName,
            DataValidationErrorCodes.InValidVersion,
            DataValidationErrorCodes.InvalidAuthorName,
            DataValidationErrorCodes.InvalidScope,
            DataValidationErrorCodes.TestcaseNameNotUniqueInFile,
            DataValidationErrorCodes.TestcaseNameNotUniqueInStorage
        };

        //Test case scenarios if definiton is incorrect
        private readonly List<DataValidationErrorCodes> m_IncorrectTestcaseDefiniton = new List<DataValidationErrorCodes>
        {
            DataValidationErrorCodes.MissingBeginTestCaseKeyword,
            DataValidationErrorCodes.MissingTestcaseName
        };

        /// <summary>
        /// Codes that GetTestcaseImportStatus classifies as a plain import failure, once the
        /// incorrect-definition codes have been ruled out.
        /// </summary>
        private readonly List<DataValidationErrorCodes> m_ImportFailed = new List<DataValidationErrorCodes>
        {
            DataValidationErrorCodes.InValidTestcaseName,
            DataValidationErrorCodes.MissingEndTestCaseKeyword,
            DataValidationErrorCodes.TestcaseNameNotUniqueInFile,
            DataValidationErrorCodes.TestcaseNameNotUniqueInStorage
        };

        /// <summary>
        /// Codes that make a testcase complete with warnings, but only when none of the failure
        /// codes is present as well.
        /// </summary>
        private readonly List<DataValidationErrorCodes> m_CompletedWithWarnings = new List<DataValidationErrorCodes>
        {
            DataValidationErrorCodes.InvalidAuthorName,
            DataValidationErrorCodes.InvalidScope,
            DataValidationErrorCodes.InValidVersion
        };

        /// <summary>
        ///     Initializes a new instance of the <see cref="ImportTestcase" /> class.
        /// </summary>
        /// <param name="dalManager">
        ///     The database manager.
        /// </param>
        /// <param name="doManager">
        ///     The domain manager.
        /// </param>
        /// <param name="blDataProvider"></param>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        internal ImportTestcase(IDataAccessManager dalManager, IDomainObjectManager doManager, ITargetBlDataProvider blDataProvider)
        {
            // Dependencies are checked in order, so a null dalManager is reported before a null
            // doManager or blDataProvider.
            m_DalManager = dalManager ?? throw new ArgumentNullException("dalManager");
            m_DomainManager = doManager ?? throw new ArgumentNullException("doManager");

            // The file reader and the import utility are created here rather than passed in, so
            // every instance has its own pair.
            m_Importtestcase = new ImportTestcaseFromFile();
            m_ImportUtility = new ImportExportUtility();
            // The text given here becomes the exception's parameter name, not its message.
            m_BlDataProvider = blDataProvider ?? throw new ArgumentNullException("Target-BL configuration not available");
        }

        #region IWorkflowExtension

        /// <summary>
        ///     Executes the specified platform wrapper.
        /// </summary>
        /// <param name="platformWrapper">The platform wrapper.</param>
        /// <param name="informationList">The information list.</param>
        /// <param name="isInteractive">Interactive execution flag.</param>
        /// <returns>
        ///     Workflow result.
        /// </returns>
        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList,
            bool isInteractive = false)
        {
            // Both arguments are checked before any event is raised or any file is read.
            if (platformWrapper == null)
            {
                throw new ArgumentNullException("platformWrapper");
            }
            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            // Shared by every file and testcase of this run; creates add domain objects and
            // updates add ids, and the same object is returned on completion, failure or abort.
            ImportResult result = new ImportResult()
            {
                CreatedTestcases = new List<ITestcaseDo>(),
                UpdatedTestcaseIds = new List<string>(),
            };
            // Clears an earlier abort so that an instance can run again after Abort was called.
            m_IsAborted = false;
            // Overall result flag: HandleImportLoadOptions overwrites it for each file that could
            // be read, and StartImportOperation then adjusts it by reference; a file that cannot
            // be read leaves the previous value.
            bool status = false;
            // The extension information is read once and passed to the reader for every file.
            bool isExtension = m_ImportUtility.GetExtensionInformation(informationList);
            foreach (string filePath in m_ImportUtility.GetFilePathFromTestSuiteInformation(informationList))
            {
                List<TestsuiteInformation> readTestcases;
                string fileName = Path.GetFileName(filePath);
                // The not-started event is raised before the abort check, so an aborted file still
                // gets this event but no final file status.
                PublishStatus?.Invoke(this,
                    new FileImportEventArgs()
                    {
                        FileName = fileName,
                        TestcaseImportStatus = FileImportStatus.FileImportNotStarted
                    });

                // An abort requested while the previous file was running stops here, before the
                // next file is read.
                if (m_IsAborted)
                {
                    return new WorkflowResult(GetType().Name)
                    {
                        Result = result,
                        Status = Status.Aborted
                    };
                }

                // The counters must be reset before the load option checks, because those checks
                // can already count a failure for this file; a file that cannot be read (its list
                // is empty) resets them too.
                bool fileRead = m_Importtestcase.ImportTestcases(filePath, isExtension, out readTestcases);
                // For an unreadable file the final event below sees a count of zero failed out of
                // zero testcases, which GetTestcaseFileImportStatus reports as FileImportFailed.
                ResetCounters(readTestcases);
                if (fileRead)
                {
                    // A false result (a duplicate name in the file or a name already in storage)
                    // skips every testcase of this file but still publishes the file status.
                    status = HandleImportLoadOptions(informationList, readTestcases, fileName);
                    if (status)
                    {
                        // Only the first request entry is consulted; a present value that is not a
                        // string becomes null here and is then treated like IgnoreInvalidObject.
                        string tcLoadOptions = informationList[0].Data.ContainsKey("TCLoadOptions") ? informationList[0].Data["TCLoadOptions"] as string
                            : TCLoadOptionsIgnoreInvalidData;

                        // Each testcase is processed in file order, and an abort between two
                        // testcases returns what has been imported so far.
                        foreach (TestsuiteInformation testcase in readTestcases)
                        {
                            if (m_IsAborted)
                            {
                                return new WorkflowResult(GetType().Name)
                                {
                                    Result = result,
                                    Status = Status.Aborted
                                };
                            }

                            // The name is trimmed in place on the read data, so validation and the
                            // storage lookup inside StartImportOperation see "Login" for " Login
                            // ".
                            if (testcase.Data.ContainsKey("Name"))
                            {
                                testcase.Data["Name"] = ((string)testcase.Data["Name"]).Trim();
                            }
                            
                            IWorkflowResult importExecute;
                            // A true return means stop the whole import, either because partial
                            // import is not allowed or because an abort was seen; the result is
                            // then always marked Aborted, even for a validation stop.
                            if (StartImportOperation(platformWrapper, informationList, testcase, fileName, result, tcLoadOptions, ref status, out importExecute))
                            {
                                importExecute.Status = Status.Aborted;
                                return importExecute;
                            }

                        }
                    }
                }
                // Published for every file, read or not, using the counters gathered while the
                // file was processed.
                PublishStatus?.Invoke(this,
                 new FileImportEventArgs()
                 {
                     FileName = fileName,
                     TestcaseImportStatus = GetTestcaseFileImportStatus()
                 });
            }

            // Completed or Failed depends only on the flag left by the last processed file and
            // testcase, not on all files together.
            return new WorkflowResult(GetType().Name)
            {
                Result = result,
                Status = status?Status.Completed:Status.Failed
            };
        }

        /// <summary>
        /// Validates one testcase and stores it, publishing in-progress and final status events.
        /// Returns true when the caller must end the import, with execute then holding the result
        /// to return; returns false to continue, and execute is then ignored. workflowStatus is
        /// ANDed with the storage outcome, or set to true when validation rejects the testcase.
        /// </summary>
        private bool StartImportOperation(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList,
            TestsuiteInformation testcase, string fileName, ImportResult importResult,string tcLoadOptions,
            ref bool workflowStatus, out IWorkflowResult execute)
        {
            // Default result returned when no abort happens; the caller does not use it on a false
            // return.
            execute = new WorkflowResult(GetType().Name)
            {
                Result = importResult
            };
            // Validate the information object.
            ImportExportDataValidator validator = new ImportExportDataValidator();
            // Name and ErrorMessage come from the reader's data; ErrorMessage holds an enum name
            // compared below, not display text.
            var testcaseName = m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "Name").Trim();
            var errorMessage = m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "ErrorMessage");

            // Check if testcase definiton is incorrect or not
            if (!(m_IncorrectTestcaseDefiniton.Any(s => s.ToString().Equals(errorMessage, StringComparison.InvariantCultureIgnoreCase))))
            {
                PublishStatus?.Invoke(this,
                    new TestcaseImportEventArgs()
                    {
                        FileName = fileName,
                        TestcaseName = testcaseName,
                        TestcaseImportStatus = TestcaseImportStatus.TestcaseImportInProgress,
                        DataErrorCode = new List<DataValidationErrorCodes>
                            {
                                DataValidationErrorCodes.None
                            }
                    });
            }

            // This list is also published in the events below and may be extended with the storage
            // error code further down.
            IList<DataValidationErrorCodes> errorsInFile = validator.ValidateImportedData(testcase);

            bool isNoneLoadOption = tcLoadOptions == TCLoadOptionsNone;
            // Example: errors {InvalidScope} reject the testcase only with the "None" option; with
            // IgnoreInvalidObject it is stored and later reported as completed with warnings.
            if ((isNoneLoadOption ? m_TestcaseInvalidScenariosWhenLoadOptionIsNone : m_TestcaseInValidScenarios)
                .Any(s => errorsInFile.Contains(s)))
            {
                // With "None" the testcase is always counted as TestcaseImportFailed; otherwise
                // GetTestcaseImportStatus classifies it by code, so {MissingTestcaseName} becomes
                // TestcaseImportFailedIncorrectDefinition.
                PublishStatus?.Invoke(this,
                    new TestcaseImportEventArgs()
                    {
                        FileName = fileName,
                        TestcaseName = testcaseName,
                        TestcaseLineNumber = m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "LineNumber").Trim(),
                        TestcaseImportStatus = isNoneLoadOption ? GetTestcaseImportStatus(false, errorsInFile)
                            : GetTestcaseImportStatus(true, errorsInFile),
                        DataErrorCode = errorsInFile
                    });
                // A rejected testcase sets the overall flag to true here, not false.
                workflowStatus = true;
                // Continues only when the first entry's PartialImportAllowed value reads exactly
                // "True" (bool.ToString); any other value makes the caller end the import.
                return m_ImportUtility.GetTestSuiteInformationAttributeValue(informationList.FirstOrDefault(), "PartialImportAllowed") != true.ToString();
            }

            // Abort is checked again just before storage is touched, so no create or update starts
            // after an abort.
            if (!m_IsAborted)
            {
                //Check if the testcase is already present or create a new testcase.
                var testcaseDataAccessCollection = m_DalManager.Execute(platformWrapper,
                    TestcaseOperation.SimilarTestcaseNamesFromStorage, new List<TestsuiteInformation> { testcase
                }) as List<ITestcaseDA>;


                DataValidationErrorCodes dataErrorCode;

                // An empty lookup creates a new testcase; otherwise only the first matching stored
                // testcase is updated. CreateCoreFolder is taken from the first request entry.
                var workflowExecutionStatus = testcaseDataAccessCollection.Count == 0
                    ? CreateNewTestcase(platformWrapper, testcase, importResult.CreatedTestcases, informationList.FirstOrDefault().Data, out dataErrorCode)
                    : UpdateTestcase(platformWrapper, testcase, importResult.UpdatedTestcaseIds, testcaseDataAccessCollection.First(), out dataErrorCode);

                // NullScope is deliberately kept out of the error list, so a testcase without
                // scope text is not reported with a warning; InvalidScope and other codes are
                // added and then steer the classification below.
                switch (dataErrorCode)
                {
                    case DataValidationErrorCodes.None:
                        break;
                    case DataValidationErrorCodes.NullScope:
                        break;
                    default:
                        errorsInFile.Add(dataErrorCode);
                        break;
                }

                // Final per-testcase status; a failed create or update makes
                // GetTestcaseImportStatus report TestcaseImportFailed whatever the codes.
                PublishStatus?.Invoke(this,
                    new TestcaseImportEventArgs()
                    {
                        FileName = fileName,
                        TestcaseName = testcaseName,
                        TestcaseImportStatus = GetTestcaseImportStatus(workflowExecutionStatus, errorsInFile),
                        DataErrorCode = errorsInFile
                    });

                // Once a create or update fails, the flag stays false for the rest of this file
                // unless a later rejected testcase sets it to true.
                workflowStatus = workflowStatus && workflowExecutionStatus;
            }
            else
            {
                // Abort was seen after validation, so nothing is stored and the caller returns
                // this result.
                execute = new WorkflowResult(GetType().Name)
                {
                    Result = importResult,
                    Status = Status.Aborted
                };
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates the new testcase.
        /// </summary>
        /// <param name="platformWrapper">The platform wrapper.</param>
        /// <param name="testcase">The testcase.</param>
        /// <param name="doCollection">The do collection.</param>
        /// <returns></returns>
        private bool CreateNewTestcase(IPlatformWrapper platformWrapper, TestsuiteInformation testcase,
            List<ITestcaseDo> doCollection,Dictionary<string,object> commandData,out DataValidationErrorCodes errorCode)
        {
            // Stays None unless a created testcase shows a scope problem; with several created
            // objects the last one decides.
            errorCode = DataValidationErrorCodes.None;

            // Builds a Testsuite.Create command with an import undo entry; MetaInfo starts from a
            // fixed template that SetMetaInformation fills from the testcase, and the name is
            // trimmed once more.
            TestsuiteInformation information = new TestsuiteInformation
            {
                CommandId = "Testsuite.Create",
                UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_Import",
                    ResourceAssembly = typeof(Pnv).Assembly.ManifestModule.Name,
                    TypeName = typeof(Pnv).FullName,
                    SupportedValues = new object[] { string.Empty }
                },
                Data = new Dictionary<string, object>
                {
                    {"MetaInfo", ConvertUtility.SetMetaInformation("<MetaInfo><Attribute key = \"SchemaVersion\" value=\"16.1.0\" /><Attribute key = \"Author\" value=\"\" /><Attribute key = \"Version\" value=\"0.1\" /><Attribute key = \"Comment\" value=\"\" /></MetaInfo>",testcase)},
                    {"ApplicationInternalInfo","<ApplicationInfo><Attribute key=\"FoldingInformation\" value=\"\"/></ApplicationInfo>"},
                    { "Subtype",ApplicationContext.TestcaseEditor.ToString()},
                    {"TestcaseData", m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "TestcaseData")},
                    {"Name", m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "Name").Trim() },                    
                    {"OperationType", "ImportTestcase" },
                    { "Scope", m_ImportUtility.GetScopeDetails(platformWrapper, testcase,m_BlDataProvider)}
                }
            };
            // CreateCoreFolder is only copied from the request when the key is present.
            if (commandData.ContainsKey("CreateCoreFolder"))
            {
                information.Data.Add("CreateCoreFolder", commandData["CreateCoreFolder"]);
            }
            // Each returned data-access object is wrapped in a domain object and added to the
            // shared created list.
            var testcaseDataAccessCollection = (List<ITestcaseDA>)m_DalManager.Execute(platformWrapper,
                    TestcaseOperation.CreateObject, new List<TestsuiteInformation> { information });

            foreach (var testcaseDa in testcaseDataAccessCollection)
            {
                var createdTestcase = (ITestcaseDo)m_DomainManager.Create(testcaseDa);
                doCollection.Add(createdTestcase);

                // Scope text that is missing or not a string counts as no scope and gives
                // NullScope.
                string scopeDetailsString = testcase.Data.ContainsKey("Scope")
                    ? testcase.Data["Scope"] as string
                    : null;

                // check if the scope details string is empty or null
                if (string.IsNullOrEmpty(scopeDetailsString))
                {
                    errorCode = DataValidationErrorCodes.NullScope;
                }
                else
                {
                    // check if the testcase.Scope.target link is empty or no target link found for imported scopes
                    if (createdTestcase.ExecutionScope == null || createdTestcase.ExecutionScope.Count == 0)
                    {
                        errorCode = DataValidationErrorCodes.InvalidScope;
                    }
                }
                
            }

            // Success means exactly one object was created; zero or several objects count as a
            // failed import, though any created objects stay in the result list.
            return testcaseDataAccessCollection.Count == 1;
        }

        /// <summary>
        /// Updates the testcase.
        /// </summary>
        /// <param name="platformWrapper">The platform wrapper.</param>
        /// <param name="testcase">The testcase.</param>
        /// <param name="doIds">The do ids.</param>
        /// <param name="testcaseDa">The testcase da.</param>
        /// <returns></returns>
        private bool UpdateTestcase(IPlatformWrapper platformWrapper, TestsuiteInformation testcase, List<string> doIds,
            ITestcaseDA testcaseDa, out DataValidationErrorCodes errorCode)
        {
            // Updates a stored testcase from the imported data, records its id in the shared list,
            // and returns the storage layer's boolean result, with errorCode set as in
            // CreateNewTestcase.
            errorCode = DataValidationErrorCodes.None;
            // Keeps ids unique when several imported testcases match the same stored testcase.
            if (!doIds.Contains(testcaseDa.Id))
            {
                doIds.Add(testcaseDa.Id);
            }

            // Comment and Version are trimmed here, while Name was already trimmed in Execute;
            // FoldingInformation is cleared to empty.
            TestsuiteInformation information = new TestsuiteInformation
            {
                Id = testcaseDa.Id,
                CommandId = "Testsuite.Update",
                UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_Import",
                    ResourceAssembly = typeof(Pnv).Assembly.ManifestModule.Name,
                    TypeName = typeof(Pnv).FullName,
                    SupportedValues = new object[] { string.Empty }
                },
                Data = new Dictionary<string, object>
                {
                    {"Name", m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "Name")},
                    {"Author", m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "Author")},
                    {"Comment", m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "Comment").Trim()},
                    {"TestcaseData", m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "TestcaseData")},
                    {"OperationType", "ImportTestcase"},
                    { "Scope", m_ImportUtility.GetScopeDetails(platformWrapper, testcase,m_BlDataProvider)},
                    { "Version", m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "Version").Trim()},
                    { "FoldingInformation",string.Empty}
                }
            };

            // The storage layer's result for UpdateObject is cast to bool, and that becomes the
            // testcase's success.
            bool status = (bool)m_DalManager.Execute(platformWrapper,
                TestcaseOperation.UpdateObject,
                new List<TestsuiteInformation> { information });

            string scopeDetailsString = testcase.Data.ContainsKey("Scope")
                ? testcase.Data["Scope"] as string
                : null;

            // check if the scope details string is empty or null
            if (string.IsNullOrEmpty(scopeDetailsString))
            {
                errorCode = DataValidationErrorCodes.NullScope;
            }
            else
            {
                // check if the testcase.Scope.target link is empty or no target link found for imported scopes
                if (testcaseDa.ExecutionScope.FirstOrDefault()?.TargetLink == null)
                {
                    errorCode = DataValidationErrorCodes.InvalidScope;
                }
            }
            return status;
        }

        /// <summary>
        /// Resets the counters.
        /// </summary>
        /// <param name="readTestcases">The read testcases.</param>
        private void ResetCounters(List<TestsuiteInformation> readTestcases)
        {
            // Sets the expected testcase count for the file and clears both counters, so the
            // statuses of one file never mix with another's.
            m_TestcaseCountInOneFile = readTestcases.Count;
            m_ImportFailedCount = 0;
            m_ImportedWithWarningCount = 0;
        }

        /// <summary>
        ///     Aborts this instance.
        /// </summary>
        /// <returns>
        ///     Always true.
        /// </returns>
        public object Abort()
        {
            // Only sets the flag; the running import notices it at its next check and returns an
            // Aborted result.
            m_IsAborted = true;
            return true;
        }

        #endregion

        /// <summary>
        ///     Occurs when [publish status].
        /// </summary>
        public event EventHandler<WorkflowEventArgs> PublishStatus;

        /// <summary>
        /// This function returns the TestcaseFileImportStatus depending upon the number of testcases present in the file
        /// and Testcase import status.
        /// </summary>
        /// <returns></returns>
        private FileImportStatus GetTestcaseFileImportStatus()
        {
            // Checked first, so a file with zero testcases (0 equals 0) is reported as failed.
            // Example: 3 testcases with 3 failed gives FileImportFailed, with 1 failed gives
            // FileImportCompletedWithError, and with 0 failed and 2 warnings gives
            // FileImportCompletedWithWarnings.
            if (m_TestcaseCountInOneFile.Equals(m_ImportFailedCount))
            {
                return FileImportStatus.FileImportFailed;
            }

            if (m_ImportFailedCount > 0)
            {
                return FileImportStatus.FileImportCompletedWithError;
            }

            if (m_ImportedWithWarningCount > 0 )
            {
                return FileImportStatus.FileImportCompletedWithWarnings;
            }

            return FileImportStatus.FileImportCompletedSuccessfully;
        }

        /// <summary>
        /// Gets the testcase import status on the basis of differnet tescase import condition.
        /// </summary>
        /// <param name="workflowExecutionStatus">if set to <c>true</c> [workflow execution status].</param>
        /// <param name="dataValidationErrorCodes">The data validation error codes.</param>
        /// <returns></returns>
        private TestcaseImportStatus GetTestcaseImportStatus(bool workflowExecutionStatus,
            IList<DataValidationErrorCodes> dataValidationErrorCodes)
        {
            // Besides returning a status, this method raises m_ImportFailedCount or
            // m_ImportedWithWarningCount, so each testcase may be classified only once for the
            // counters to be right. The checks run in order: storage failure, incorrect
            // definition, plain failure, then warnings.
            if (!workflowExecutionStatus)
            {
                m_ImportFailedCount++;
                return TestcaseImportStatus.TestcaseImportFailed;
            }

            // check if the testcase defintion is incorrect or not
            if (m_IncorrectTestcaseDefiniton.Any(dataValidationErrorCodes.Contains))
            {
                m_ImportFailedCount++;
                return TestcaseImportStatus.TestcaseImportFailedIncorrectDefinition;
            }

            // checks if the testcase has message to fail the testcase import
            if (m_ImportFailed.Any(dataValidationErrorCodes.Contains))
            {
                m_ImportFailedCount++;
                return TestcaseImportStatus.TestcaseImportFailed;
            }

            // check testcase has warning message to import with warnings
            if (m_CompletedWithWarnings.Any(dataValidationErrorCodes.Contains))
            {
                m_ImportedWithWarningCount++;
                return TestcaseImportStatus.TestcaseImportCompletedWithWarnings;
            }

            //successfully import the test case
            return TestcaseImportStatus.TestcaseImportCompletedSuccessfully;
        }

        /// <summary>
        /// Applies the FileImportOptions entry of the first request entry: "override" (ignoring
        /// case) accepts the file at once; any other value rejects the whole file when two of its
        /// testcases share a name or any name already exists in storage. Throws
        /// InvalidDataException when the option is missing, empty or not a string.
        /// </summary>
        private bool HandleImportLoadOptions(List<TestsuiteInformation> informationList, List<TestsuiteInformation> testcases, string fileName)
        {
            if (!informationList[0].Data.ContainsKey("FileImportOptions"))
            {
                throw new InvalidDataException($"File Import Option is not available");
            }

            string fileImportOption =
                informationList[0].Data["FileImportOptions"] as string;

            if (string.IsNullOrEmpty(fileImportOption))
            {
                throw new InvalidDataException($"File Import Option is invalid");
            }

            if (string.Equals(fileImportOption, "override",
                StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            ImportExportUtility importExportUtility = new ImportExportUtility();

            // Names are collected before Execute trims them, so " A" and "a" are not treated as
            // equal here.
            List<string> names = new List<string>();
            foreach (var testcase in testcases)
            {
                names.Add(importExportUtility.GetTestSuiteInformationAttributeValue(testcase, "Name")
                    .ToLower(CultureInfo.InvariantCulture));
            }
            // The names were lower-cased invariantly above, so "Login" and "login" count as
            // duplicates. Only one failure is published, and every testcase of the file counts as failed.
            if (!(names.Distinct().Count() == names.Count))
            {
                // GetTestcaseImportStatus(false, ...) counts one failure, and the assignment below
                // then raises the count to the whole file.
                PublishStatus?.Invoke(this, new TestcaseImportEventArgs()
                {
                    FileName = fileName,
                    TestcaseImportStatus = GetTestcaseImportStatus(false, new List<DataValidationErrorCodes>
                            {
                                DataValidationErrorCodes.TestcaseNameNotUniqueInFile
                            }),
                    DataErrorCode = new List<DataValidationErrorCodes>
                            {
                                DataValidationErrorCodes.TestcaseNameNotUniqueInFile
                            }
                });
                m_ImportFailedCount = m_TestcaseCountInOneFile;
                return false;
            }

            // The storage lookup here uses a new wrapper built with null, not the wrapper passed
            // to Execute.
            var platformWrapper = new PlatformWrapper(null);

            // Each lower-cased name is looked up with a bare information object that carries only
            // Name; the first name found in storage stops the loop.
            foreach (var name in names)
            {
                var testcaseDataAccessCollection = (List<ITestcaseDA>)m_DalManager.Execute(platformWrapper,
                    TestcaseOperation.SimilarTestcaseNamesFromStorage, new List<TestsuiteInformation> { new TestsuiteInformation
                    {
                        Data = new Dictionary<string, object>
                        {
                            { "Name" , name}
                        }
                    }});

                if (testcaseDataAccessCollection.Count > 0)
                {
                    // The event shows the name as stored, from the first match, not as written in
                    // the file.
                    PublishStatus?.Invoke(this, new TestcaseImportEventArgs()
                    {
                        FileName = fileName,
                        TestcaseName = testcaseDataAccessCollection[0].Name,
                        TestcaseImportStatus = GetTestcaseImportStatus(false, new List<DataValidationErrorCodes>
                            {
                                DataValidationErrorCodes.TestcaseNameNotUniqueInStorage
                            }),
                        DataErrorCode = new List<DataValidationErrorCodes>
                            {
                                DataValidationErrorCodes.TestcaseNameNotUniqueInStorage
                            }
                    });
                    m_ImportFailedCount = m_TestcaseCountInOneFile;
                    return false;
                }
            }

            // No duplicate in the file and no name in storage, so the testcases of this file may
            // be imported.
            return true;
        }
    }
}
