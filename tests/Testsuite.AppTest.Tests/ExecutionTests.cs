/*
 * Runs test cases end to end on a PlatformHost project whose test folder is named Tests, most of
 * them on the station that Station builds. Each test creates or imports a test case, scopes it to
 * PLC_1, validates a script and runs it through ExecuteTestcase. Every test that calls Start first
 * calls ResetTestResultTabData, then GetSelectedTestcase, then Start with a progress object passed
 * by ref. Outcomes are read from the returned status, the parser's error messages, the .log file
 * under the project's Logs folder, or the entries SmallLogCreator captures while it is registered.
 * The last test goes through the host's command line instead and sees only the licence refusal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlatformHost;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.HwConfiguration.Model;
using Siemens.Welrator.Lang.API.TypeSystem;
using Siemens.Welrator.PlcLanguages.BlockLogic;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement.Tab;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Testsuite.Tests;
using Xunit;

namespace Testsuite.AppTest.Tests
{
    /// <summary>The execution of a test case behind the licence check, as 069's ExecuteTestcase hands it on.</summary>
    public class ExecutionTests
    {
        /// <summary>
        /// The project's PLC: station Station_1 with the controller PLC_1 (S7-1500), its PROFINET interface whose node has
        /// this machine's address, and the data block "Motor" (Start, Running: Bool, start value FALSE).
        /// </summary>
        internal static void Station(Host host)
        {
            // Each Common.Create names its parent after @, so the order matters: Station_1 must
            // exist before PLC_1, PLC_1 before its interface and data block, and the interface
            // before its node. A name containing a space is quoted both in its Name= argument and
            // as an @ target.
            host.Run("Common.Create Type=Siemens.Automation.ObjectFrame.DeviceData Name=Station_1 @Project");
            host.Run("Common.Create Type=Siemens.Automation.DomainModel.ControllerTargetData Name=PLC_1 Subtype=S71500.CPU @Station_1");
            host.Run("Common.Create Type=Siemens.Automation.ObjectFrame.DeviceItemData \"Name=PROFINET interface_1\" @PLC_1");
            host.Run("Common.Create Type=Siemens.Welrator.HwConfiguration.Model.NodeData Name=PN @\"PROFINET interface_1\"");
            host.Run("Common.Create Type=Siemens.Welrator.Lang.Model.Blocks.DataBlockData Name=Motor @PLC_1");
            ((CoreObject)host.Find("PLC_1")).SetAttributeValue(typeof(IDeviceItemData).FullName, "InvariantTypeName", "CPU 1516-3 PN/DP");
            var node = (CoreObject)host.Find("PN");
            // The failed-download test overwrites this NodeType with 1 after Station returns, so
            // the value set here is the one the passing executions depend on.
            node.SetAttributeValue(typeof(IConfigBaseData).FullName, "NodeType", 3);
            node.SetAttributeValue(typeof(IConfigBaseData).FullName, "IPAddress", System.Net.IPAddress.Loopback.ToString());
            node.SetAttributeValue(typeof(IConfigBaseData).FullName, "SubnetMask", "255.0.0.0");
            var db = (CoreObject)host.Find("Motor");
            // Common.Create gives the data block no members. They are added through a BlockLogic
            // built on the block object and attached as its business logic, and the scripts below
            // can refer to "Motor".Start and "Motor".Running only after this step.
            var block = new BlockLogic(db, BlockClass.DataBlock);
            // The member is created from its owning block, name, type and start value. Both
            // members start at FALSE, and the first test relies on Running keeping that value.
            block.Members.Add(new Member(block, "Start", "Bool", "FALSE"));
            block.Members.Add(new Member(block, "Running", "Bool", "FALSE"));
            db.SetBusinessLogic("Siemens.Welrator.PlcLanguages.BlockLogic", block);
        }

        /// <summary>
        /// One assert holds and one fails, which shows how Start reports a test case whose asserts
        /// fail: the log carries a passed line and a failed line, yet the status is still Valid.
        /// </summary>
        [Fact]
        public void ExecutionRunsTheTestcaseOnTheSimulatorWithAPassingAndAFailingAssert()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            Station(host);
            var session = ApplicationTestManager.GetSessionInstance(host.WorkingContext);
            // The creation workflow returns the new test cases through created, and its first
            // entry is Testcase_1, which the log file pattern below expects.
            new CreateTestcaseLogic().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created);
            var provider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.NONE);
            // The scope is set before validation because the semantic check resolves "Motor" in
            // the scoped PLC's program. The assert stops the test if the scope was not set.
            Assert.True(new TestcaseScopeLogic(created[0], provider.GetUIDataProvider()).UpdateScope("PLC_1"));
            var logic = new ApplicationTestLogic(created[0], null, provider);
            // The simulator runs no program: "Motor".Start holds what the step wrote, "Motor".Running its start value.
            logic.PerformValidation("STEP: \"Start\"\n    \"Motor\".Start := TRUE;\n    RUN(CYCLES := 10);\n    ASSERT.Equal(\"Motor\".Start, TRUE);\n    ASSERT.Equal(\"Motor\".Running, TRUE);\nEND_STEP\n");
            // An empty error list means the script passed parsing and the semantic check, so any
            // later failure comes from the execution.
            Assert.Empty(logic.ParserResult.ErrorMessages);

            var execute = new ExecuteTestcase(host.WorkingContext, provider.GetUIDataProvider());
            // No licence is available here, yet calling Start directly still runs the test case;
            // only the command path in the last test ends at the refusal.
            Assert.False(execute.IsLicenseAvailable);
            execute.ResetTestResultTabData(new TestResultTabHandler(host.WorkingContext));
            // GetSelectedTestcase reports a status through its out parameter, which the
            // import-based test checks as Valid; here that status is discarded.
            execute.GetSelectedTestcase(new[] { created[0] }, session, out _);
            IProgress progress = new StandardProgressService().BeginProgress(new BeginProgressParameters { ProgressType = ProgressType.Indeterminate });
            // Start takes the progress by ref, so the progress is held in a local variable of the
            // interface type.
            var status = execute.Start(new List<ApplicationTestLogic> { logic }, session, ref progress);

            // The log is written under the project's Logs folder, with a name ending in the test
            // case name. Single fails the test if there is no such file or more than one.
            string log = File.ReadAllText(Directory.GetFiles(Path.Combine(host.Project.ProjectPath, "Logs"), "*Testcase_1.log").Single());
            // The passed assert writes a plain line, and the failed one writes a line prefixed
            // with Error:. The actual values are True for Start, which the step wrote, and False
            // for Running, which keeps its start value.
            Assert.Contains("Motor.Start: Assert Equal passed: actual value True, expected value True.", log);
            Assert.Contains("Error: Motor.Running: Assert Equal failed: actual value False, expected value True.", log);
            // A failed assert does not change the status: Start returns Valid, so failures of the
            // asserts show only in the log.
            Assert.Equal(TestcaseExecutionStatus.Valid, status);
        }

        /// <summary>
        /// The log fills at the first assert result of a passed step: the step's further results go into the new log,
        /// not under the step entry of the closed one.
        /// </summary>
        [Fact]
        public void APassedStepsResultsAfterAFullLogGoIntoTheNewLog()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            Station(host);
            var session = ApplicationTestManager.GetSessionInstance(host.WorkingContext);
            new CreateTestcaseLogic().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created);
            var provider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.NONE);
            Assert.True(new TestcaseScopeLogic(created[0], provider.GetUIDataProvider()).UpdateScope("PLC_1"));
            var logic = new ApplicationTestLogic(created[0], null, provider);
            // Both asserts hold here, because Running is expected to be FALSE. The step therefore
            // ends as Passed, and its results are the ones that must move into the second log.
            logic.PerformValidation("STEP: \"Start\"\n    \"Motor\".Start := TRUE;\n    RUN(CYCLES := 10);\n    ASSERT.Equal(\"Motor\".Start, TRUE);\n    ASSERT.Equal(\"Motor\".Running, FALSE);\nEND_STEP\n");

            var execute = new ExecuteTestcase(host.WorkingContext, provider.GetUIDataProvider());
            execute.ResetTestResultTabData(new TestResultTabHandler(host.WorkingContext));
            execute.GetSelectedTestcase(new[] { created[0] }, session, out _);
            IProgress progress = new StandardProgressService().BeginProgress(new BeginProgressParameters { ProgressType = ProgressType.Indeterminate });
            // The first log holds four entries: the application test, the test case, the step and its first result.
            SmallLogCreator.Logs.Clear();
            // Registering SmallLogCreator under the LogCreator name makes the execution write
            // through it. Its static Logs list is cleared first so that entries from earlier runs
            // in the process do not count.
            DlcManager.Register("Siemens.Automation.CommonServices.PersistentLogging.LogCreator", typeof(SmallLogCreator));
            try
            {
                execute.Start(new List<ApplicationTestLogic> { logic }, session, ref progress);
            }
            finally
            {
                // The finally block puts StandardLogCreator back under the same name even if Start
                // throws, so later tests write ordinary log files again.
                DlcManager.Register("Siemens.Automation.CommonServices.PersistentLogging.LogCreator", typeof(Siemens.Automation.CommonServices.PersistentLogging.StandardLogCreator));
            }

            // There are two logs: the first filled up at the first assert result, and the second
            // holds the rest.
            Assert.Equal(2, SmallLogCreator.Logs.Count);
            // Index 2 is the step entry, after the application test and test case entries, and in
            // the closed log it shows the step as Passed.
            Assert.Equal("\"Start\": Passed", SmallLogCreator.Logs[0][2].Text.ToString());
            // The Running result must appear exactly once in the new log. The loop then walks its
            // chain of parent entries to the root and checks that each parent belongs to the new
            // log, not to the closed one.
            var running = Assert.Single(SmallLogCreator.Logs[1], e => e.Text.ToString().StartsWith("Motor.Running"));
            for (ILogEntry parent = running.ParentMessage; parent != null; parent = parent.ParentMessage)
                Assert.True(SmallLogCreator.Logs[1].Contains(parent), parent.Text.ToString() + " is an entry of the closed log");
        }

        /// <summary>
        /// A test case imported from Sample.tat, its logic resolved as 069's execute command resolves it (the logic resolver,
        /// through the syntax service), scoped to a PLC without the data block "Motor".
        /// </summary>
        [Fact]
        public void ExecutionStopsAtThePreconditionsWhenTheScopedPlcLacksTheTestcasesMembers()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            // PLC_1 is created directly under the project, with no station and no data block, so
            // the imported script's "Motor" members cannot be resolved.
            host.Run("Common.Create Type=Siemens.Automation.DomainModel.ControllerTargetData Name=PLC_1 Subtype=S71500.CPU @Project");
            // confirm OK answers the import's overwrite warning, and answer supplies the path its
            // file dialog returns. Both must be set before the import command runs.
            host.Run("confirm OK");
            host.Run("answer " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationTest", "Sample.tat"));
            host.Run("Testsuite.ApplicationTest.ImportTestCase @Tests");
            // Motor_Start is the name of the test case that Sample.tat holds.
            var testcase = (IBrowsable)host.Browsable(host.Find("Motor_Start"));
            var session = ApplicationTestManager.GetSessionInstance(host.WorkingContext);
            var provider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.NONE);
            // This UpdateScope overload takes the PLC's browsable rather than its name.
            Assert.True(new TestcaseScopeLogic(testcase, provider.GetUIDataProvider()).UpdateScope((IBrowsable)host.Find("PLC_1")));

            var execute = new ExecuteTestcase(host.WorkingContext, provider.GetUIDataProvider());
            Assert.False(execute.IsLicenseAvailable);
            var tab = new TestResultTabHandler(host.WorkingContext);
            execute.ResetTestResultTabData(tab);
            // Selection still reports Valid, because the missing members are found only when the
            // logic is resolved below.
            execute.GetSelectedTestcase(new[] { testcase }, session, out var selected);
            Assert.Equal(TestcaseExecutionStatus.Valid, selected);
            // The resolver is loaded by its DLC name and builds the logic with the result tab's
            // feedback context; the parser result it carries is what the next assert reads.
            var resolver = (ILogicResolver)host.WorkingContext.DlcManager.Load("Testsuite.ApplicationTest.LogicResolverSupport");
            var logic = (ApplicationTestLogic)resolver.GetLogicResolverInstances(testcase, tab.FeedbackContext, provider);

            // The semantic check looks the members up in the scoped PLC's program, which has no data block "Motor".
            Assert.Equal(new[] { "\"Motor\".Start", "\"Motor\".Running" }, logic.ParserResult.ErrorMessages.Select(m => ((PLINode)m.ErrorNode).DeepText));
            IProgress progress = new StandardProgressService().BeginProgress(new BeginProgressParameters { ProgressType = ProgressType.Indeterminate });
            // The result is checked with HasFlag, so other flags may be set alongside
            // CompileTimeError.
            Assert.True(execute.Start(new List<ApplicationTestLogic> { logic }, session, ref progress).HasFlag(TestcaseExecutionStatus.CompileTimeError));
        }

        /// <summary>
        /// The PLC's interface has a node that is no PROFINET node: the online access path offers no connection point, the
        /// download fails, and the log says so in the feedback table's words (062 FeedbackWindow) before the abort.
        /// </summary>
        [Fact]
        public void AFailedDownloadIsLoggedInItsOwnWordsAndAbortsTheExecution()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            Station(host);
            ((CoreObject)host.Find("PN")).SetAttributeValue(typeof(IConfigBaseData).FullName, "NodeType", 1);
            var session = ApplicationTestManager.GetSessionInstance(host.WorkingContext);
            new CreateTestcaseLogic().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created);
            var provider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.NONE);
            Assert.True(new TestcaseScopeLogic(created[0], provider.GetUIDataProvider()).UpdateScope("PLC_1"));
            var logic = new ApplicationTestLogic(created[0], null, provider);
            logic.PerformValidation("STEP: \"Go\"\n    \"Motor\".Start := TRUE;\n    RUN(CYCLES := 1);\nEND_STEP\n");

            var execute = new ExecuteTestcase(host.WorkingContext, provider.GetUIDataProvider());
            execute.ResetTestResultTabData(new TestResultTabHandler(host.WorkingContext));
            execute.GetSelectedTestcase(new[] { created[0] }, session, out _);
            IProgress progress = new StandardProgressService().BeginProgress(new BeginProgressParameters { ProgressType = ProgressType.Indeterminate });
            // PlcSimulationIssue must be among the returned flags; the log then shows whether the
            // abort followed the download failure.
            Assert.True(execute.Start(new List<ApplicationTestLogic> { logic }, session, ref progress).HasFlag(TestcaseExecutionStatus.PlcSimulationIssue));

            string log = File.ReadAllText(Directory.GetFiles(Path.Combine(host.Project.ProjectPath, "Logs"), "*Testcase_1.log").Single());
            // The download failure and the abort appear as two separate Error lines in the same
            // log file.
            Assert.Contains("Error: The download to the PLC simulation failed.", log);
            Assert.Contains("Error: Test case execution aborted.", log);
        }

        /// <summary>
        /// A member the data block lacks (assigned or asserted) and a data block the PLC lacks are reported by the semantic
        /// check (as the interface navigator and the tag lookup name them), and the execution stops at its preconditions.
        /// </summary>
        [Fact]
        public void UnknownMembersAndDataBlocksAreReportedAndTheExecutionStopsAtThePreconditions()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            Station(host);
            var session = ApplicationTestManager.GetSessionInstance(host.WorkingContext);
            new CreateTestcaseLogic().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created);
            var provider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.NONE);
            Assert.True(new TestcaseScopeLogic(created[0], provider.GetUIDataProvider()).UpdateScope("PLC_1"));
            var logic = new ApplicationTestLogic(created[0], null, provider);

            // The script holds one error of each kind: Torque is an assigned member that Motor
            // lacks, Speed is an asserted member that Motor lacks, and Motr is a data block that
            // PLC_1 lacks.
            logic.PerformValidation("STEP: \"Go\"\n    \"Motor\".Torque := TRUE;\n    RUN(CYCLES := 1);\n    ASSERT.Equal(\"Motor\".Speed, TRUE);\n    ASSERT.Equal(\"Motr\".Start, TRUE);\nEND_STEP\n");
            // A missing member yields InvalidInterfaceExpression and a missing data block yields
            // UNDECLARED_IDENTIFIER, listed in script order.
            Assert.Equal(new[] { "\"Motor\".Torque InvalidInterfaceExpression", "\"Motor\".Speed InvalidInterfaceExpression", "\"Motr\".Start UNDECLARED_IDENTIFIER" },
                logic.ParserResult.ErrorMessages.Select(m => ((PLINode)m.ErrorNode).DeepText + " " + m.MessageId));

            var execute = new ExecuteTestcase(host.WorkingContext, provider.GetUIDataProvider());
            execute.ResetTestResultTabData(new TestResultTabHandler(host.WorkingContext));
            execute.GetSelectedTestcase(new[] { created[0] }, session, out _);
            IProgress progress = new StandardProgressService().BeginProgress(new BeginProgressParameters { ProgressType = ProgressType.Indeterminate });
            // Because the script has semantic errors, CompileTimeError must be among the flags
            // Start returns.
            Assert.True(execute.Start(new List<ApplicationTestLogic> { logic }, session, ref progress).HasFlag(TestcaseExecutionStatus.CompileTimeError));
        }

        /// <summary>
        /// The user cancels while the PLC simulation is being initialized for the first test case: the execution ends as
        /// aborted (no runtime was started, so none is closed).
        /// </summary>
        [Fact]
        public void ACancelWhileThePlcSimulationStartsAbortsTheExecution()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            Station(host);
            var session = ApplicationTestManager.GetSessionInstance(host.WorkingContext);
            new CreateTestcaseLogic().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created);
            var provider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.NONE);
            Assert.True(new TestcaseScopeLogic(created[0], provider.GetUIDataProvider()).UpdateScope("PLC_1"));
            var logic = new ApplicationTestLogic(created[0], null, provider);
            logic.PerformValidation("STEP: \"Go\"\n    \"Motor\".Start := TRUE;\n    RUN(CYCLES := 1);\nEND_STEP\n");

            var execute = new ExecuteTestcase(host.WorkingContext, provider.GetUIDataProvider());
            execute.ResetTestResultTabData(new TestResultTabHandler(host.WorkingContext));
            execute.GetSelectedTestcase(new[] { created[0] }, session, out _);
            // CancelledAtSimulationStart asks to cancel as soon as Start reports that the
            // simulation is being initialized, so the run ends before any runtime exists.
            IProgress progress = new CancelledAtSimulationStart();
            // The status must be exactly Aborted; it is compared with Equal rather than HasFlag.
            Assert.Equal(TestcaseExecutionStatus.Aborted, execute.Start(new List<ApplicationTestLogic> { logic }, session, ref progress));
        }

        /// <summary>
        /// A minimal IProgress that watches the detailed text of each update and turns on its
        /// cancel request when the simulation start is reported.
        /// </summary>
        private sealed class CancelledAtSimulationStart : IProgress
        {
            public bool IsCancelRequested { get; private set; }

            /// <summary>
            /// The |= makes the request latch: once true it stays true. A null DetailedText
            /// compares as unequal through the null-conditional operator, so it never sets the
            /// request.
            /// </summary>
            public void Update(UpdateParameters parameters) => IsCancelRequested |= parameters.DetailedText?.ToString() == "Initializing the PLC simulation";

            /// <summary>
            /// There is nothing to release.
            /// </summary>
            public void Dispose()
            {
            }
        }

        /// <summary>From the platform, the execute command (069) asks the licence first: refused, nothing runs.</summary>
        [Fact]
        public void ExecuteCommandEndsInTheLicenceRefusalWithNothingRun()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            // No station or scope is set up, because the command refuses before either would be
            // needed.
            new CreateTestcaseLogic().ExecuteWorkflow(ApplicationTestManager.GetSessionInstance(host.WorkingContext), (IBrowsable)host.Find("Tests"), out _);

            // Through the host, the command passes through the platform and ends at the licence
            // check.
            string output = host.Run("Testsuite.ApplicationTest.ExecuteTestcase @Testcase_1");
            Assert.Contains("No valid licence for Testsuite", output);
            // The absence of Text_MessageCell from the output is taken as the sign that no result
            // feedback was written, so nothing ran.
            Assert.DoesNotContain("Text_MessageCell", output);
        }
    }
}
