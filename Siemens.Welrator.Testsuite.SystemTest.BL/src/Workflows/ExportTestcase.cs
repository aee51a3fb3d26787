/*
 * Exports system testcases to a file. The testcases are looked up through the data access layer,
 * and the found data objects are converted back to testsuite information. That information goes
 * with a target path to the injected exporter, whose boolean result decides the workflow status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.SystemTest.BL.ImportExportHelper;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Common.Interface;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.BL.Workflows
{
    internal class ExportTestcase : IWorkflow
    {
        private IDataAccessManager m_DalManager;

        private IExportTestcase m_TestcaseExporter;

        public ExportTestcase(IDataAccessManager dalManager, IExportTestcase testcaseExporter)
        {
            m_DalManager = dalManager;
            m_TestcaseExporter = testcaseExporter;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            if (platformWrapper == null)
            {
                throw new ArgumentNullException("platformWrapper");
            }

            if (informationList == null)
            {
                throw new ArgumentNullException("informationList");
            }

            // If the result is not an IEnumerable of ISystemTestcaseDA, the as cast passes null to
            // the converter.
            object daobjects = m_DalManager.Execute(platformWrapper, TestcaseOperation.FindTestcase, informationList);
            ImportExportUtility importExportHelper = new ImportExportUtility();
            var tsList = importExportHelper.ConvertTestcaseDaToTestSuiteInformation(daobjects as IEnumerable<ISystemTestcaseDA>);
            // The path comes only from the FilePath attribute of the first information entry; with
            // an empty list FirstOrDefault passes null to the lookup.
            var filepath = importExportHelper.GetTestSuiteInformationAttributeValue(informationList.FirstOrDefault(), "FilePath").Trim();
            bool isExported = m_TestcaseExporter.ExportTestcase(tsList, filepath);
            // Result is always null; Status reports only whether the exporter returned true.
            return new WorkflowResult(GetType().Name, string.Empty) { Result = null, Status = isExported ? Status.Success : Status.Failure };
        }
    }
}
