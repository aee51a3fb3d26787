/*
 * Exports test cases to a file: the data-access manager fetches the requested test cases, a helper
 * turns them back into test-suite information using the target configuration provider, and a file
 * exporter writes that list to a path read from the first input entry. The exporter is always
 * created internally, while the data-access manager and configuration provider come from the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Status = Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal.Status;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Interfaces;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Workflows
{
    /// <summary>
    /// Export Testcase Workflow
    /// </summary>
    internal class ExportTestcase : IWorkflow
    {
        private readonly IDataAccessManager m_DalManager;
        private readonly IExportTestcase m_TestcaseExporter;

        private readonly ITargetBlDataProvider m_BlDataProvider;

        internal ExportTestcase(IDataAccessManager dalManager, ITargetBlDataProvider blDataProvider)
        {
            this.m_DalManager = dalManager ?? throw new ArgumentNullException("dalManager");
            // The exporter is fixed to the file-based implementation rather than passed in, so
            // every instance writes to a file.
            this.m_TestcaseExporter = new ExportTestcaseToFile();
            this.m_BlDataProvider = blDataProvider ?? throw new ArgumentNullException("Target-BL configuration not available");
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            if (platformWrapper == null) throw new ArgumentNullException("platformWrapper");
            if (informationList == null) throw new ArgumentNullException("informationList");

            object result = this.m_DalManager.Execute(platformWrapper, TestcaseOperation.ExportTestcase, informationList);

            ImportExportUtility exportUtility = new ImportExportUtility();
            // The as-cast gives null instead of throwing when the reply is not a List of
            // ITestcaseDA.
            List<TestsuiteInformation> testSuiteInformationList = exportUtility.ConvertTestcaseDaToTestSuiteInformation(result as List<Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal.ITestcaseDA>, this.m_BlDataProvider);

            // Only the first entry supplies the target path; FirstOrDefault returns null when the
            // list is empty.
            TestsuiteInformation requiredTestSuiteInformation = informationList.FirstOrDefault();
            // Surrounding whitespace is trimmed from the FilePath attribute before it is used as
            // the export location.
            string filePath = exportUtility.GetTestSuiteInformationAttributeValue(requiredTestSuiteInformation, "FilePath").Trim();

            bool isExportSuccessful = this.m_TestcaseExporter.ExportTestcase(testSuiteInformationList, filePath);

            // Result is null; the status mirrors the exporter's boolean outcome.
            return new WorkflowResult(GetType().Name, string.Empty)
            {
                Result = null,
                Status = isExportSuccessful ? Status.Success : Status.Error
            };
        }
    }
}
