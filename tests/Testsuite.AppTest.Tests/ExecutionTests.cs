using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlatformHost;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement.Tab;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Xunit;

namespace Testsuite.AppTest.Tests
{
    /// <summary>The execution of a test case (job 5) behind the licence check, as 069's ExecuteTestcase hands it on.</summary>
    public class ExecutionTests
    {
        [Fact]
        public void ExecutionStopsAtThePreconditionsWhenTheScopedPlcLacksTheTestcasesMembers()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            host.Run("Common.Create Type=Siemens.Automation.DomainModel.ControllerTargetData Name=PLC_1 Subtype=S71500.CPU @Project");
            var session = ApplicationTestManager.GetSessionInstance(host.WorkingContext);
            new CreateTestcaseLogic().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created);
            var provider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.NONE);
            Assert.True(new TestcaseScopeLogic(created[0], provider.GetUIDataProvider()).UpdateScope((IBrowsable)host.Find("PLC_1")));
            string body = (string)new ApplicationTestFileReader().ReadAttFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationTest", "Sample.tat"))[0].Data["TestcaseData"];
            var logic = new ApplicationTestLogic(created[0], null, provider);

            // The semantic check looks the members up in the scoped PLC's program, which has no data block "Motor".
            logic.PerformValidation(body);
            Assert.Equal(new[] { "\"Motor\".Start", "\"Motor\".Running" }, logic.ParserResult.ErrorMessages.Select(m => ((PLINode)m.ErrorNode).DeepText));

            var execute = new ExecuteTestcase(host.WorkingContext, provider.GetUIDataProvider());
            Assert.False(execute.IsLicenseAvailable);
            execute.ResetTestResultTabData(new TestResultTabHandler(host.WorkingContext));
            execute.GetSelectedTestcase(new[] { created[0] }, session, out var selected);
            Assert.Equal(TestcaseExecutionStatus.Valid, selected);
            IProgress progress = new StandardProgressService().BeginProgress(new BeginProgressParameters { ProgressType = ProgressType.Indeterminate });
            Assert.True(execute.Start(new List<ApplicationTestLogic> { logic }, session, ref progress).HasFlag(TestcaseExecutionStatus.CompileTimeError));
        }
    }
}
