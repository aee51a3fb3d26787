/*
 * Imports testcases from the files named in the information list, creating each testcase that does
 * not exist yet and updating the one that does, while publishing a status event per file and per
 * testcase. Execute reads each file, resets the per-file counters, lets HandleImportLoadOptions
 * accept or reject the whole file, then passes every testcase through StartImportOperation.
 * StartImportOperation validates the testcase, looks it up by name and calls CreateNewTestcase or
 * UpdateTestcase. The three counters are shared: GetTestcaseImportStatus raises them and
 * GetTestcaseFileImportStatus reads them, so ResetCounters must run before a file's testcases are
 * reported. Abort only sets a flag, which is checked between files, between testcases and after
 * validation.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;

using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.BL.Data;
using Siemens.Welrator.Testsuite.SystemTest.BL.ImportExportHelper;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Common.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.BL.Workflows
{
    /// <summary>
    ///     Import Testcase
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules",
        "SA1401:FieldsMustBePrivate",
        Justification = "Member Data cannot be private as it is used in the binding of the output window list view.")]
    internal class ImportTestcase : IWorkflow, IWorkflowExtension
    {
        /// <summary>
        /// Load option value that selects the wider invalid-scenario list in StartImportOperation
        /// and reports every matching testcase as failed.
        /// </summary>
        private const string TCLoadOptionsNone = "None";

        /// <summary>
        /// Load option assumed by Execute when the first information entry has no TCLoadOptions
        /// key.
        /// </summary>
        private const string TCLoadOptionsIgnoreInvalidData = "IgnoreInvalidObject";

        /// <summary>
        /// Number of testcases read from the current file; compared with m_ImportFailedCount to
        /// detect a file where everything failed.
        /// </summary>
        private int m_TestcaseCountInOneFile;
        /// <summary>
        /// Incremented only by GetTestcaseImportStatus when a warning code is found; reset per
        /// file.
        /// </summary>
        private int m_ImportedWithWarningCount;
        /// <summary>
        /// Incremented by GetTestcaseImportStatus and overwritten by HandleImportLoadOptions when a
        /// whole file is rejected; reset per file.
        /// </summary>
        private int m_ImportFailedCount;

        /// <summary>
        ///     Dalmanager reference
        /// </summary>
        private readonly IDataAccessManager m_DalManager;

        /// <summary>
        ///     Domain manager reference
        /// </summary>
        private readonly IDomainObjectManager m_DomainManager;

        /// <summary>
        ///     The global abort flag
        /// </summary>
        private bool m_IsAborted;

        /// <summary>
        /// Reads attribute values from TestsuiteInformation entries, lists file paths and builds
        /// scope details for create and update.
        /// </summary>
        private readonly ImportExportUtility m_ImportUtility;
        /// <summary>
        /// Reads one file into a list of TestsuiteInformation entries, one per testcase.
        /// </summary>
        private readonly IImportTestcase m_Importtestcase;
        /// <summary>
        /// Codes meaning the testcase definition itself is broken; they suppress the InProgress
        /// event and map to TestcaseImportFailedIncorrectDefinition, which is checked before any
        /// other list.
        /// </summary>
        private readonly List<DataValidationErrorCodes> m_IncorrectTestcaseDefiniton = new List<DataValidationErrorCodes>()
        {
            DataValidationErrorCodes.TestcaseIsEmpty,
            DataValidationErrorCodes.TestcaseContentNodeIsEmpty
        };

        /// <summary>
        /// Codes that make GetTestcaseImportStatus report TestcaseImportFailed when no
        /// incorrect-definition code is present.
        /// </summary>
        private readonly List<DataValidationErrorCodes> m_ImportFailed = new List<DataValidationErrorCodes>()
                        {
                            DataValidationErrorCodes.TestcaseNameIsNull,
                            DataValidationErrorCodes.DataNotValid,
                            DataValidationErrorCodes.DuplicateTestcaseNameInSameFile,
                            DataValidationErrorCodes.TestcaseAlreadyPresenet
                        };

        /// <summary>
        /// Codes that produce TestcaseImportCompletedWithWarnings, but only when no code from the
        /// two failure lists is also present.
        /// </summary>
        private readonly List<DataValidationErrorCodes> m_CompletedWithWarnings
                = new List<DataValidationErrorCodes>()
                      {
                          DataValidationErrorCodes.TestcaseCallingAnotherTestcaseFromWithInItself,
                          DataValidationErrorCodes.UndefinedTestBenchUsedInTestcase,
                          DataValidationErrorCodes.GlobalErrorCodesNotInUse,
                          DataValidationErrorCodes.TestBenchContainsMultipleSameNameTestdevice,
                          DataValidationErrorCodes.TestdeviceInTestbenchIsNotDefined,
                          DataValidationErrorCodes.TestcasesContainsUndefinedTestdevicesorTestbenches
                      };

        /// <summary>
        /// Codes that stop a testcase from being imported when the load option is not None; every
        /// entry is also in m_IncorrectTestcaseDefiniton or m_ImportFailed, so such a testcase is
        /// always counted as failed.
        /// </summary>
        private readonly List<DataValidationErrorCodes> m_TestcaseInValidScenarios = new List<DataValidationErrorCodes>()
        {
             DataValidationErrorCodes.TestcaseNameIsNull,
             DataValidationErrorCodes.TestcaseIsEmpty,
             DataValidationErrorCodes.DataNotValid,
             DataValidationErrorCodes.TestcaseContentNodeIsEmpty
        };

        /// <summary>
        /// Wider list used when the load option is None: warning-level codes such as
        /// GlobalErrorCodesNotInUse also block the import here.
        /// </summary>
        private readonly List<DataValidationErrorCodes> m_TestcaseInvalidScenariosWhenLoadOptionIsNone = new List<DataValidationErrorCodes>()
        {
             DataValidationErrorCodes.TestcaseNameIsNull,
             DataValidationErrorCodes.TestcaseIsEmpty,
             DataValidationErrorCodes.DataNotValid,
             DataValidationErrorCodes.TestcaseContentNodeIsEmpty,
             DataValidationErrorCodes.GlobalErrorCodesNotInUse,
             DataValidationErrorCodes.TestcaseCallingAnotherTestcaseFromWithInItself,
             DataValidationErrorCodes.TestBenchContainsMultipleSameNameTestdevice,
             DataValidationErrorCodes.TestcasesContainsUndefinedTestdevicesorTestbenches,
             DataValidationErrorCodes.XMLSchemaNotFound,
             DataValidationErrorCodes.DuplicateTestcaseNameInSameFile,
             DataValidationErrorCodes.TestcaseAlreadyPresenet
        };

        /// <summary>
        ///     Initializes a new instance of the <see cref="ImportTestcase" /> class.
        /// </summary>
        /// <param name="dalManager">The dalmanager</param>
        /// <param name="domainManager">The domainmanager</param>
        public ImportTestcase(IDataAccessManager dalManager, IDomainObjectManager domainManager)
        {
            // Both managers are required because every find, create and update goes through them.
            m_DalManager = dalManager ?? throw new System.ArgumentNullException("dalManager");
            m_DomainManager = domainManager ?? throw new System.ArgumentNullException("domainManager");
            // Each instance creates its own helper and file reader; neither is shared.
            m_ImportUtility = new ImportExportUtility();
            m_Importtestcase = new ImportTestcaseFromFile();
        }

        /// <summary>
        ///     Publish status event
        /// </summary>
        public event System.EventHandler<WorkflowEventArgs> PublishStatus;

        /// <summary>
        ///     Execute workflow
        /// </summary>
        /// <param name="platformWrapper">Platform wrapper</param>
        /// <param name="informationList">Testsuite information</param>
        /// <param name="isInteractive">Indicates if the call is in interactive mode</param>
        /// <returns>Workflow result</returns>
        public IWorkflowResult Execute(
            IPlatformWrapper platformWrapper,
            List<TestsuiteInformation> informationList,
            bool isInteractive = false)
        {
            // Both arguments are checked before any state is reset or any event is published.
            if (platformWrapper == null)
            {
                throw new System.ArgumentNullException("platformWrapper");
            }

            if (informationList == null)
            {
                throw new System.ArgumentNullException("informationList");
            }

            // Both result lists are created up front because CreateNewTestcase and UpdateTestcase
            // append to them directly.
            var importResult = new ImportResult();
            importResult.CreatedTestcases = new List<ISystemTestcaseDO>();
            importResult.UpdatedTestcaseIds = new List<string>();

            // Cleared on each run so that an Abort from an earlier run does not stop this one.
            m_IsAborted = false;
            // Stays false when there are no files or no file can be read, so the workflow then
            // reports Failure.
            var executionStatus = false;
            // Extension flag derived once from the whole information list and passed to the reader
            // for every file.
            var commonScopeFlag = m_ImportUtility.GetExtensionInformation(informationList);
            foreach (var filePath in this.m_ImportUtility.GetFilePathFromTestSuiteInformation(informationList))
            {
                var fileName = System.IO.Path.GetFileName(filePath);
                // ReadInProgress is published before the abort check, so an aborted run still
                // announces the file it stopped at.
                this.PublishStatus?.Invoke(this, new FileImportEventArgs
                {
                    FileName = fileName,
                    TestcaseImportStatus = FileImportStatus.ReadInProgress
                });
                // An abort returns the results gathered so far; no file status event is published
                // for this file.
                if (this.m_IsAborted)
                {
                    return new WorkflowResult(this.GetType().Name, "")
                    {
                        Result = importResult,
                        Status = Status.Aborted
                    };
                }
                // A file that cannot be read is skipped without changing executionStatus.
                // The counters are reset for every file, also one that cannot be read (its list
                // is empty).
                bool fileRead = this.m_Importtestcase.ImportTestcases(filePath, commonScopeFlag, out var readTestcases);
                this.ResetCounters(readTestcases);
                if (fileRead)
                {
                    // executionStatus is assigned here rather than combined, so the final Status
                    // depends only on the last file that was read. For example, a rejected first
                    // file followed by a fully imported second file still gives Success.
                    executionStatus = this.HandleImportLoadOptions(informationList, readTestcases, fileName);
                    if (executionStatus)
                    {
                        // Only the first information entry is consulted. A value that is not a
                        // string becomes null, which does not equal None and so behaves like
                        // IgnoreInvalidObject.
                        var tcLoadOptions = informationList[0].Data.ContainsKey("TCLoadOptions") ? informationList[0].Data["TCLoadOptions"] as string : TCLoadOptionsIgnoreInvalidData;

                        foreach (var testcase in readTestcases)
                        {
                            if (this.m_IsAborted)
                            {
                                return new WorkflowResult(this.GetType().Name, "")
                                {
                                    Result = importResult,
                                    Status = Status.Aborted
                                };
                            }
                            // The stored name is trimmed before import, so the find and create
                            // steps see the same name that is reported.
                            if (testcase.Data.ContainsKey("Name"))
                            {
                                testcase.Data["Name"] = ((string)testcase.Data["Name"]).Trim();
                            }
                            // A true return means the workflow must stop. The returned result
                            // already holds importResult and is only marked Aborted here.
                            if (this.StartImportOperation(platformWrapper, informationList, testcase, fileName, importResult, tcLoadOptions, ref executionStatus, out var execute))
                            {
                                execute.Status = Status.Aborted;
                                return execute;
                            }
                        }                        
                    }
                }
                // Runs for every file that was not aborted, including unreadable or rejected ones.
                // An unreadable file has a count of 0 and 0 failures, so it reports
                // FileImportFailed.
                this.PublishStatus?.Invoke(this, new FileImportEventArgs
                {
                    FileName = fileName,
                    TestcaseImportStatus = this.GetTestcaseFileImportStatus()
                });
            }

            // importResult is returned on every path, so testcases created before a failure still
            // appear in the result.
            return new WorkflowResult(this.GetType().Name, "")
            {
                Result = importResult,

                // workflow execution should be failed In case whenever testcase import validation status is 'error'
                Status = executionStatus == true ? Status.Success : Status.Failure
            };
        }

        /// <summary>
        ///     Aborts the import command
        /// </summary>
        /// <returns>True on successful abort</returns>
        public object Abort()
        {
            // The flag is only polled, so an operation already in progress in the data access
            // layer is not interrupted.
            m_IsAborted = true;
            return true;
        }

        /// <summary>
        /// Returns true when Execute must stop at once, and false to continue with the next
        /// testcase. workflowStatus is combined with the outcome of the create or update.
        /// </summary>
        private bool StartImportOperation(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, TestsuiteInformation testcase, string fileName, ImportResult importResult, string tcLoadOptions, ref bool workflowStatus, out IWorkflowResult execute)
        {
            // Preset so the caller always receives a result that carries importResult, even when
            // validation ends the run.
            execute = new WorkflowResult(this.GetType().Name, "")
            {
                Result = importResult
            };
            var importExportDataValidator = new ImportExportDataValidator();
            // The name is trimmed again because the event and the report read it from the
            // attribute, not from the trimmed Data entry.
            var testcaseName = this.m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "Name").Trim();
            var errorMessage = this.m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "ErrorMessage");
            // ErrorMessage is matched against the enum names, ignoring case. A testcase whose
            // message names an incorrect-definition code gets no InProgress event, only the final
            // status.
            if (!this.m_IncorrectTestcaseDefiniton.Any(s => s.ToString().Equals(errorMessage, System.StringComparison.InvariantCultureIgnoreCase)))
            {
                this.PublishStatus?.Invoke(this, new TestcaseImportEventArgs
                {
                    FileName = fileName,
                    TestcaseName = testcaseName,
                    TestcaseImportStatus = TestcaseImportStatus.InProgress,
                    DataErrorCode = new List<DataValidationErrorCodes>() { DataValidationErrorCodes.DefaultValue }
                });
            }
            // Validate the testsuite Element
            var errorsInFile = importExportDataValidator.ValidateImportedData(testcase);
            // isSkipped is true only for an exact, case-sensitive match with None.
            var isSkipped = tcLoadOptions == TCLoadOptionsNone;
            // Blocks the testcase if any code from the chosen list is among the validator's
            // errors. With None, a duplicate name in the same file is enough.
            if ((isSkipped ? this.m_TestcaseInvalidScenariosWhenLoadOptionIsNone : this.m_TestcaseInValidScenarios).Any(s => errorsInFile.Contains(s)))
            {
                this.PublishStatus?.Invoke(this, new TestcaseImportEventArgs
                {
                    FileName = fileName,
                    TestcaseName = testcaseName,
                    TestcaseLineNumber = this.m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "LineNumber").Trim(),
                    TestcaseImportStatus = isSkipped ? this.GetTestcaseImportStatus(false, errorsInFile) : this.GetTestcaseImportStatus(true, errorsInFile),
                    DataErrorCode = errorsInFile
                });
                // A testcase that fails validation sets the flag to true instead of false, so it
                // does not by itself make the workflow fail.
                workflowStatus = true;
                // The run stops unless the first entry's PartialImportAllowed is exactly "True".
                // The comparison is case-sensitive, so a value of "true" still stops the run.
                return !string.Equals(this.m_ImportUtility.GetTestSuiteInformationAttributeValue(informationList.FirstOrDefault(), "PartialImportAllowed"), true.ToString())
                    ? true
                    : false;
            }
            // The abort check comes after validation because the lookup and the create or update
            // change stored data.
            if (!this.m_IsAborted)
            {                               
                // check if the testcase is exists in any of the core folders
                var testcaseList = this.m_DalManager.Execute(platformWrapper, TestcaseOperation.FindTestcase, new List<TestsuiteInformation> { testcase }) as
                                       List<ISystemTestcaseDA>;
                bool isExecutionSuccess;
                DataValidationErrorCodes corasErrorCodes;
                // No match by name leads to a create. Otherwise the first match is updated, even
                // when several are found.
                if (testcaseList.Count == 0)
                {                    
                    // The first information entry's Data serves as the command data, which can
                    // carry CreateCoreFolder.
                    isExecutionSuccess = this.CreateNewTestcase(platformWrapper, testcase, importResult.CreatedTestcases, informationList.FirstOrDefault().Data, out corasErrorCodes);
                }
                else
                {
                    isExecutionSuccess = this.UpdateTestcase(platformWrapper, testcase, importResult.UpdatedTestcaseIds, testcaseList.First(), out corasErrorCodes);                                                  
                }

                // Neither method currently sets anything other than DefaultValue here. The switch
                // still keeps DefaultValue and TestdeviceIsNotUsedorNotavailable out of the
                // reported codes.
                switch (corasErrorCodes)
                {
                    case DataValidationErrorCodes.DefaultValue:
                    case DataValidationErrorCodes.TestdeviceIsNotUsedorNotavailable:
                        break;
                    default:
                        errorsInFile.Add(corasErrorCodes);
                        break;
                }                

                // Published after the create or update, and raises a counter through
                // GetTestcaseImportStatus.
                this.PublishStatus?.Invoke(this, new TestcaseImportEventArgs
                {
                    FileName = fileName,
                    TestcaseName = testcaseName,
                    TestcaseImportStatus = this.GetTestcaseImportStatus(isExecutionSuccess, errorsInFile),
                    DataErrorCode = errorsInFile
                });

                // One failed create or update makes the flag false for the rest of the current
                // file.
                workflowStatus = workflowStatus && isExecutionSuccess;
            }
            else
            {
                // Reached only when Abort was called during validation. The result is replaced
                // with one already marked Aborted.
                execute = new WorkflowResult(this.GetType().Name, "")
                {
                    Result = importResult,
                    Status = Status.Aborted
                };
                return true;
            }
            // Returning false lets Execute go on to the next testcase, even after this one failed.
            return false;
        }

        /// <summary>
        ///     Create new testcase
        /// </summary>
        /// <param name="platformWrapper">Reference of IPlatformWrapper</param>
        /// <param name="testcase">TestcaseInformation instance</param>
        /// <param name="doCollection">Domain object collection</param>
        /// <param name="commandData">Command Line arguments</param>
        /// <param name="errorCode">Reference of ImportExportDataValidationErrorCodes</param>
        /// <returns>
        ///     Execution status of the workflow
        /// </returns>
        private bool CreateNewTestcase(IPlatformWrapper platformWrapper, TestsuiteInformation testcase, List<ISystemTestcaseDO> doCollection, Dictionary<string, object> commandData, out DataValidationErrorCodes errorCode)
        {
            // Always stays DefaultValue; this method never reports a specific code.
            errorCode = DataValidationErrorCodes.DefaultValue;
            var convertUtility = new ConvertUtility();
            // Builds a Testsuite.Create command with an undo entry. Its MetaInfo is produced from
            // a fixed template together with the testcase, and its Subtype is set to the GUI
            // context.
            var testsuiteInformation = new TestsuiteInformation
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
                    {
                        "MetaInfo",
                        convertUtility.SetMetaInformation("<MetaInfo><Attribute key = \"SchemaVersion\" value=\"16.1.0\" /><Attribute key = \"Author\" value=\"\" /><Attribute key = \"Version\" value=\"0.1\" /><Attribute key = \"Comment\" value=\"\" /></MetaInfo>", testcase)
                    },
                    {
                        "ApplicationInternalInfo",
                        "<ApplicationInfo><Attribute key=\"FoldingInformation\" value=\"\"/></ApplicationInfo>"
                    },
                    {
                        "Subtype",
                        ApplicationContext.GUI.ToString()
                    },
                    {
                        "TestcaseData",
                        this.m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "TestcaseData")
                    },
                    {
                        "Name",
                        this.m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "Name").Trim()
                    },
                    {
                        "OperationType",
                        "ImportTestcase"
                    },
                    {
                        "ExecutionInfo",
                        this.m_ImportUtility.GetScopeDetails(platformWrapper, testcase)
                    }
                }
            };
            
            // CreateCoreFolder is forwarded only when the caller supplied it, so that key is
            // absent from the command otherwise.
            if (commandData.ContainsKey("CreateCoreFolder"))
            {
                testsuiteInformation.Data.Add("CreateCoreFolder", commandData["CreateCoreFolder"]);
            }
            
            // The direct cast throws if the data access layer returns anything other than a list
            // of ISystemTestcaseDA.
            var createdTestcaseList = (List<ISystemTestcaseDA>)this.m_DalManager.Execute(
                                              platformWrapper,
                                              TestcaseOperation.CreateTestcaseWithImportedValues,
                                              new List<TestsuiteInformation> { testsuiteInformation });
            
            // Every created data object is wrapped as a domain object and added to
            // importResult.CreatedTestcases, even when more than one comes back.
            foreach (var testcaseDataObject in createdTestcaseList)
            {
                var testcaseDomainObject = (ISystemTestcaseDO)this.m_DomainManager.Create(testcaseDataObject);
                doCollection.Add(testcaseDomainObject);
            }

            // Success needs exactly one created testcase. For example, 0 or 2 give false, and the
            // testcase is reported as TestcaseImportFailed.
            return createdTestcaseList.Count == 1;
        }

        /// <summary>
        ///     Update the existing testcase
        /// </summary>
        /// <param name="platformWrapper">Reference of IPlatformWrapper</param>
        /// <param name="testcase">TestsuiteInformation instance</param>
        /// <param name="doIds">Collection of Ids of DataObjects</param>
        /// <param name="testcaseDa">Reference of ISystemTestcaseDA</param>
        /// <param name="errorCode">Reference of ImportExportDataValidationErrorCodes</param>
        /// <returns>
        ///     Boolean
        /// </returns>
        private bool UpdateTestcase(IPlatformWrapper platformWrapper, TestsuiteInformation testcase, List<string> doIds, ISystemTestcaseDA testcaseDa, out DataValidationErrorCodes errorCode)
        {
            // Always stays DefaultValue; this method never reports a specific code.
            errorCode = DataValidationErrorCodes.DefaultValue;
            // Each existing testcase's id is recorded once, even if several imported testcases map
            // to it. It is added before the update, so it is listed even when the update returns
            // false.
            if (!doIds.Contains(testcaseDa.Id))
            {
                doIds.Add(testcaseDa.Id);
            }

            // Builds a Testsuite.Update command for the found id. Comment and Version are trimmed
            // but Name and Author are not, and FoldingInformation is cleared to an empty string.
            var testsuiteInformation = new TestsuiteInformation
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
                    {
                        "Name",
                        this.m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "Name")
                    },
                    {
                        "Author",
                        this.m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "Author")
                    },
                    {
                        "Comment",
                        this.m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "Comment").Trim()
                    },
                    {
                        "TestcaseData",
                        this.m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "TestcaseData")
                    },
                    {
                        "OperationType",
                        "ImportTestcase"
                    },
                    {
                        "ExecutionInfo",
                        this.m_ImportUtility.GetScopeDetails(platformWrapper, testcase)
                    },
                    {
                        "Version",
                        this.m_ImportUtility.GetTestSuiteInformationAttributeValue(testcase, "Version").Trim()
                    },                    
                    {
                        "FoldingInformation", string.Empty
                    }
                }
            };

            // The update call returns an object that is unboxed to bool; any other type would
            // throw.
            var testcaseUpdateList = this.m_DalManager.Execute(
                                             platformWrapper,
                                             TestcaseOperation.UpdateTestcaseWithImportedValues,
                                             new List<TestsuiteInformation> { testsuiteInformation });
            return (bool)testcaseUpdateList;
        }

        /// <summary>
        /// Called for every file, even an unreadable one whose list is empty, so counts never carry
        /// over between files.
        /// </summary>
        private void ResetCounters(List<TestsuiteInformation> readTestcases)
        {
            this.m_TestcaseCountInOneFile = readTestcases.Count;
            this.m_ImportFailedCount = 0;
            this.m_ImportedWithWarningCount = 0;
        }

        /// <summary>
        /// Checks run from worst to best. With 3 testcases and 3 failures the file fails; 3
        /// testcases with 1 failure and 2 warnings gives CompletedWithError; 0 testcases gives 0 ==
        /// 0 and so FileImportFailed.
        /// </summary>
        private FileImportStatus GetTestcaseFileImportStatus()
        {
            if (m_TestcaseCountInOneFile.Equals(this.m_ImportFailedCount))
            {
                return FileImportStatus.FileImportFailed;
            }
            if (this.m_ImportFailedCount > 0)
            {
                return FileImportStatus.FileImportCompletedWithError;
            }
            if (this.m_ImportedWithWarningCount > 0)
            {
                return FileImportStatus.FileImportCompletedWithWarnings;
            }
            return FileImportStatus.FileImportCompletedSuccessfully;
        }

        /// <summary>
        /// Raises one counter as a side effect, so it must be called exactly once per reported
        /// testcase. Any false input counts as failed whatever the codes are.
        /// </summary>
        private TestcaseImportStatus GetTestcaseImportStatus(bool workflowExecutionStatus, IList<DataValidationErrorCodes> dataValidationErrorCodes)
        {
            if (!workflowExecutionStatus)
            {
                this.m_ImportFailedCount++;
                return TestcaseImportStatus.TestcaseImportFailed;
            }
            // Incorrect-definition codes take priority. For example, {TestcaseIsEmpty,
            // DataNotValid} gives TestcaseImportFailedIncorrectDefinition rather than
            // TestcaseImportFailed.
            if (this.m_IncorrectTestcaseDefiniton.Any(dataValidationErrorCodes.Contains))
            {
                this.m_ImportFailedCount++;
                return TestcaseImportStatus.TestcaseImportFailedIncorrectDefinition;
            }
            if (this.m_ImportFailed.Any(dataValidationErrorCodes.Contains))
            {
                this.m_ImportFailedCount++;
                return TestcaseImportStatus.TestcaseImportFailed;
            }
            // Reached only when no failure code is present. For example,
            // {UndefinedTestBenchUsedInTestcase} alone gives warnings, while adding DataNotValid
            // makes it fail.
            if (this.m_CompletedWithWarnings.Any(dataValidationErrorCodes.Contains))
            {
                m_ImportedWithWarningCount++;
                return TestcaseImportStatus.TestcaseImportCompletedWithWarnings;
            }

            return TestcaseImportStatus.TestcaseImportCompletedSuccessfully;
        }

        /// <summary>
        /// Decides whether a file's testcases may be imported at all; returns false to reject the
        /// file. It throws when FileImportOptions is missing or empty, and that exception leaves
        /// Execute.
        /// </summary>
        private bool HandleImportLoadOptions(List<TestsuiteInformation> informationList, List<TestsuiteInformation> testcases, string fileName)
        {
            if (!informationList[0].Data.ContainsKey("FileImportOptions"))
            {
                throw new System.IO.InvalidDataException("File Import Option is not available");
            }

            var fileImportOption = informationList[0].Data["FileImportOptions"] as string;

            if (string.IsNullOrEmpty(fileImportOption))
            {
                throw new System.IO.InvalidDataException("File Import Option is invalid");
            }

            // With override, duplicates and existing names are not checked here, and existing
            // testcases are later updated by StartImportOperation.
            if (string.Equals(fileImportOption, "override", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            var helper = new ImportExportUtility();
            var testcaseNameList = new List<string>();
            foreach (var testcase in testcases)
            {
                // Names are lower-cased before the duplicate check and before the lookup; a
                // missing name is not guarded against here.
                testcaseNameList.Add(helper.GetTestSuiteInformationAttributeValue(testcase, "Name").ToLower(CultureInfo.InvariantCulture));
            }

            // Names were lower-cased with the invariant culture, so "Login" and "LOGIN" count as
            // duplicates. One duplicate rejects the whole file and is reported once without a
            // testcase name; every testcase of the file counts as failed.
            if (testcaseNameList.Distinct().Count() != testcaseNameList.Count)
            {
                this.PublishStatus?.Invoke(this, new TestcaseImportEventArgs
                {
                    FileName = fileName,
                    TestcaseImportStatus = this.GetTestcaseImportStatus(false, new List<DataValidationErrorCodes> { DataValidationErrorCodes.DuplicateTestcaseNameInSameFile }),
                    DataErrorCode = new List<DataValidationErrorCodes> { DataValidationErrorCodes.DuplicateTestcaseNameInSameFile }
                });
                // Set to the file's count, because GetTestcaseImportStatus added only one failure,
                // so the file then reports FileImportFailed.
                this.m_ImportFailedCount = this.m_TestcaseCountInOneFile;
                return false;
            }

            foreach (var testcaseName in testcaseNameList)
            {
                // Each lowercased name is looked up through a wrapper built with null. Whether
                // this lookup matches names case-insensitively depends on the data access layer.
                var testcaseList = (List<ISystemTestcaseDA>)m_DalManager.Execute(
                                               new PlatformWrapper(null),
                                               TestcaseOperation.FindTestcase,
                                               new List<TestsuiteInformation>
                                               {
                                                   new TestsuiteInformation { Data = new Dictionary<string, object> { { "Name", testcaseName } } }
                                               });
                // The first name that already exists rejects the whole file. The event reports the
                // stored testcase's name, not the lowercased one.
                if (testcaseList.Count > 0)
                {
                    this.PublishStatus?.Invoke(this, new TestcaseImportEventArgs
                    {
                        FileName = fileName,
                        TestcaseName = testcaseList[0].Name,
                        TestcaseImportStatus = this.GetTestcaseImportStatus(false, new List<DataValidationErrorCodes> { DataValidationErrorCodes.TestcaseAlreadyPresenet }),
                        DataErrorCode = new List<DataValidationErrorCodes> { DataValidationErrorCodes.TestcaseAlreadyPresenet }
                    });
                    // As with duplicates, every testcase in the file is counted as failed so the
                    // file status is FileImportFailed.
                    this.m_ImportFailedCount = this.m_TestcaseCountInOneFile;
                    return false;
                }
            }

            // Reached only when the file has no duplicate names and none of its names exist yet,
            // so every testcase will be created.
            return true;
        }
    }
}
