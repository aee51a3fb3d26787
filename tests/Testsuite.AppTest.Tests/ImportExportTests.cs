/*
 * Tests .tat export and import, and the test case update these rely on, in a PlatformHost project
 * whose test folder is named Tests. Openness commands are built with the command processor and
 * executed directly on ExportTestcase, because run through the host they end at the licence check.
 * Imports run either through ImportTestcasesLogic with the ImportTestCase workflow taken from the
 * session, or through the host's command with confirm and answer set first. Results are checked in
 * the written file, the project tree text, the test case's property container and the per-file
 * status events the workflow publishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using PlatformHost;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.Data;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper;
using Siemens.Welrator.Testsuite.ApplicationTest.Openness.CommandHandler;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using Xunit;

namespace Testsuite.AppTest.Tests
{
    /// <summary>Export and import of .tat files through the Openness commands, behind the licence check.</summary>
    public class ImportExportTests
    {
        [Fact]
        public void TestcaseIsExportedToATatFileAndATatFileImported()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            new CreateTestcaseLogic().ExecuteWorkflow(ApplicationTestManager.GetSessionInstance(host.WorkingContext), (IBrowsable)host.Find("Tests"), out _);
            var processor = (ICommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            // The export target lies in an Exported folder under the project, and the file must
            // start with the test case header.
            string file = Path.Combine(host.Project.ProjectPath, "Exported", "Testcase_1.tat");

            // From PlatformHost the Openness command ends in the licence check.
            Assert.Contains("icen", host.Run("Testsuite.ApplicationTest.Openness.ExportTestcase @Testcase_1"));

            // The command carries the test case's browsable as its target and a Parameters list
            // with a path entry that names the file; the test below shows that without this entry
            // the export cancels.
            var export = processor.CreateCommand("Testsuite.ApplicationTest.Openness.ExportTestcase", new[] { host.Browsable(host.Find("Testcase_1")) },
                new NameObjectCollection { { "Parameters", new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("path", file) } } });
            Assert.Equal(CommandReturnCodes.Okay, new ExportTestcase().Execute(export).ReturnCode);
            Assert.StartsWith("TEST_CASE \"Testcase_1\"", File.ReadAllText(file));

            // The Openness import checks the file's access control list (File.GetAccessControl), which Mono has not on
            // Linux; the same import workflow runs through the logic of the project tree's import command.
            var session = ApplicationTestManager.GetSessionInstance(host.WorkingContext);
            var utility = new TestcaseBrowsableUtility();
            var folder = (IBrowsable)host.Find("Tests");
            var import = new ImportTestcasesLogic();
            // The local function gathers the long call in one place: an empty options dictionary,
            // a payload in Import mode whose only file is Sample.tat, the workflow found by name,
            // and the Tests folder wrapped for the platform.
            bool Import(out List<ITestcaseDO> created) => import.ExecuteWorkflow(new Dictionary<string, object>(), new ImportExportPayload(ImportExportDialogModes.Import, null) { FilePath = { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationTest", "Sample.tat") } },
                session.WorkflowManager.GetWorkflow("Testsuite.ApplicationTest.ImportTestCase"), new PlatformWrapper(folder), out created, out _);
            // ExecuteWorkflow returns the imported test cases. Motor_Start is looked for in the
            // tree only after UpdateTestcaseCollection has been given them along with the folder.
            Assert.True(Import(out var imported));
            import.UpdateTestcaseCollection(session, imported, utility, folder, null);
            Assert.Contains("Motor_Start (TestsuiteData)", host.Tree());
        }

        /// <summary>An update with imported values that bring only the author keeps the test case's comment and version.</summary>
        [Fact]
        public void ImportedAuthorAloneKeepsTheCommentAndVersion()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            var session = ApplicationTestManager.GetSessionInstance(host.WorkingContext);
            new CreateTestcaseLogic().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out _);
            var properties = ((IBrowsable)host.Browsable(host.Find("Testcase_1"))).GetService<IPropertyContainer>();
            // Comment and Version are set first, so the update below has values it must leave
            // alone.
            properties["Comment"].PropertyValue = "Starts the motor";
            properties["Version"].PropertyValue = "1.2";
            // The data access manager is private to the workflow manager, so it is read by
            // reflection from the m_DalManager field; renaming that field breaks this test.
            var dal = (IDataAccessManager)session.WorkflowManager.GetType().GetField("m_DalManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(session.WorkflowManager);
            // The operation enum is not referenced at compile time. Its type is looked up by full
            // name in the data access assembly, and the name is parsed to its UpdateObject value.
            var update = (Enum)Enum.Parse(dal.GetType().Assembly.GetType("Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.TestcaseOperation"), "UpdateObject");
            // The update names the test case by its Id and carries only Author in Data, and the
            // assert expects Execute to return true.
            Assert.True((bool)dal.Execute(new PlatformWrapper((IBrowsable)host.Find("Tests")), update, new List<TestsuiteInformation> { new TestsuiteInformation
            {
                Id = ((IBrowsable)host.Browsable(host.Find("Testcase_1"))).GetService<ITestcaseDO>().Id, CommandId = "Testsuite.Update", Data = new Dictionary<string, object> { { "Author", "Tester" } },
                UndoDescription = new UndoDescription { ResourceId = "Undo_Import", ResourceAssembly = "Siemens.Welrator.Testsuite.ApplicationTest.Common.dll", TypeName = "Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.Pnv", SupportedValues = new object[] { string.Empty } }
            } }));
            // The property container is fetched again after the update instead of reusing the
            // earlier instance.
            properties = ((IBrowsable)host.Browsable(host.Find("Testcase_1"))).GetService<IPropertyContainer>();
            // Author takes the imported value, while Comment and Version keep the values set
            // above.
            Assert.Equal(("Tester", "Starts the motor", "1.2"), (properties["Author"].PropertyValue, properties["Comment"].PropertyValue, properties["Version"].PropertyValue));
        }

        /// <summary>The Openness export (077) is sent without parameters: it reports the missing file name.</summary>
        [Fact]
        public void OpennessExportWithoutParametersReportsTheMissingFileName()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            new CreateTestcaseLogic().ExecuteWorkflow(ApplicationTestManager.GetSessionInstance(host.WorkingContext), (IBrowsable)host.Find("Tests"), out _);
            var processor = (ICommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");

            // The Parameters list is empty, so there is no path entry and the command ends with
            // Cancel instead of Okay.
            var export = processor.CreateCommand("Testsuite.ApplicationTest.Openness.ExportTestcase", new[] { host.Browsable(host.Find("Testcase_1")) },
                new NameObjectCollection { { "Parameters", new List<KeyValuePair<string, object>>() } });
            Assert.Equal(CommandReturnCodes.Cancel, new ExportTestcase().Execute(export).ReturnCode);
        }

        /// <summary>Two files imported at once, the second without a test case: each file gets its own status.</summary>
        [Fact]
        public void AFileWithoutTestcasesAfterAnImportedFileIsReportedFailed()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            string empty = Path.Combine(host.Project.ProjectPath, "Empty.tat");
            // The file holds only a line break, so it contains no TEST_CASE.
            File.WriteAllText(empty, Environment.NewLine);
            var workflow = ApplicationTestManager.GetSessionInstance(host.WorkingContext).WorkflowManager.GetWorkflow("Testsuite.ApplicationTest.ImportTestCase");
            var status = new Dictionary<string, FileImportStatus>();
            ((IWorkflowExtension)workflow).PublishStatus += (sender, e) => { if (e is FileImportEventArgs file) status[file.FileName] = file.TestcaseImportStatus; };

            // Both files go in one payload, with Sample.tat first.
            new ImportTestcasesLogic().ExecuteWorkflow(new Dictionary<string, object>(), new ImportExportPayload(ImportExportDialogModes.Import, null) { FilePath = { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationTest", "Sample.tat"), empty } },
                workflow, new PlatformWrapper((IBrowsable)host.Find("Tests")), out _, out _);
            // The keys are bare file names, not full paths.
            Assert.Equal(FileImportStatus.FileImportCompletedSuccessfully, status["Sample.tat"]);
            Assert.Equal(FileImportStatus.FileImportFailed, status["Empty.tat"]);
        }

        /// <summary>
        /// The project tree's import (069 ImportTestcases) first asks, in a message box, whether test cases of the same name
        /// are overwritten: declined, it ends with nothing imported; confirmed, it imports the file its file dialog is given,
        /// and a second time, from another file, overwrites the test case of that name.
        /// </summary>
        [Fact]
        public void TheProjectTreesImportImportsTheChosenFileOnceItsWarningIsConfirmed()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            // confirm Cancel declines the overwrite warning, so the output shows the answer and no
            // file dialog line.
            host.Run("confirm Cancel");
            string declined = host.Run("Testsuite.ApplicationTest.ImportTestCase @Tests");
            Assert.Contains("feedback: answer: Cancel", declined);
            Assert.DoesNotContain("dialog: ", declined);

            host.Run("confirm OK");
            host.Run("answer " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationTest", "Sample.tat"));
            Assert.Contains("Motor_Start (TestsuiteData)", host.Run("Testsuite.ApplicationTest.ImportTestCase @Tests"));

            string file = Path.Combine(host.Project.ProjectPath, "Sample.tat");
            // The copy in the project folder differs from Sample.tat only in its author, so the
            // second import meets a test case of the same name and must overwrite Motor_Start.
            File.WriteAllText(file, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationTest", "Sample.tat")).Replace("Tester", "Verifier"));
            host.Run("confirm OK");
            host.Run("answer " + file);
            // The output of the second import reports the test case import's success, and the
            // author then shows that the new file's values were kept.
            Assert.Contains("TestcaseImportCompletedSuccessfully", host.Run("Testsuite.ApplicationTest.ImportTestCase @Tests"));
            Assert.Equal("Verifier", ((IBrowsable)host.Browsable(host.Find("Motor_Start"))).GetService<IPropertyContainer>()["Author"].PropertyValue);
        }
    }
}
