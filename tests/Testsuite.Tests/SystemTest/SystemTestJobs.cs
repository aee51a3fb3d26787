using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Renrebex.Testsuite.Runtime;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.Semantics;
using Siemens.Welrator.Testsuite.SystemTest.BL.ImportExportHelper;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.data;
using Siemens.Welrator.Testsuite.SystemTest.Parser.Public;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution.Dependency;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement.Loggers;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;
using Xunit;

namespace Testsuite.Tests.SystemTest
{
    /// <summary>
    /// System test jobs: the registration through PlatformHost, the parser, the interpreter on the
    /// OPC UA runtime stand-in (servers of SystemTest/Data/Servers.xml) and the import of a test case file.
    /// </summary>
    [Collection("OpcuaServers")]
    public class SystemTestJobs
    {
        private static readonly string s_Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemTest", "Data");
        private const string c_Server = "opc.tcp://localhost:4840";

        /// <summary>The add-in's commands are registered; creating a test case is refused without a licence.</summary>
        [Fact]
        public void CreateTestcaseIsRegisteredAndRefusedWithoutLicence()
        {
            var host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Testsuite.Tests", Guid.NewGuid().ToString(), "Project"));
            string output = host.Run("Testsuite.SystemTest.CreateTestcase @Project");
            Assert.DoesNotContain("unknown command", output);
            Assert.True(output.Contains("result: Failed"), output);
            // An Openness execution is refused with the licence error
            output = host.Run("Testsuite.SystemTest.Openness.ExecuteTestcase @Project");
            Assert.True(output.Contains("exception:"), output);
        }

        /// <summary>The parser keeps every character and reports a statement it doesn't know.</summary>
        [Fact]
        public void ParserRoundTripsTheScriptAndReportsBadStatements()
        {
            string text = File.ReadAllText(Path.Combine(s_Data, "Motor.txt"));
            var result = ParseEngine.GenerateParserResult(text, null);
            Assert.Empty(result.ErrorMessages);
            Assert.Equal(text, result.ResultNode.DeepText.ToString());

            var bad = ParseEngine.GenerateParserResult("STEP: \"S\"\n    := 3;\nEND_STEP\n", null);
            Assert.NotEmpty(bad.ErrorMessages);
            Assert.Contains(Descendants(bad.ResultNode), n => n is ErrorNode);
        }

        /// <summary>A test case runs on the server; a failing assert fails it; an unknown server is a connection error.</summary>
        [Fact]
        public void InterpreterRunsTheTestcaseOnTheServer()
        {
            Assert.Equal(ExecutionStatus.Success, Run(File.ReadAllText(Path.Combine(s_Data, "Motor.txt")), c_Server, out _));
            // a failing assert is the statement's result; the test case still runs to its end
            Assert.Equal(ExecutionStatus.Passed, Run("STEP: \"Check\"\n    ASSERT.Equal(\"Motor_DB\".Speed, 99);\nEND_STEP\n", c_Server, out var steps));
            var assert = Assert.IsType<AssertStatementResult>(Assert.Single(Assert.Single(steps).StatementResults));
            Assert.Equal(StatementExecutionStatus.Failed, assert.StatementExecutionStatus);
            Assert.Equal("0", assert.ActualValue);
            // a statement that can't be carried out stops the test case
            Assert.Equal(ExecutionStatus.StepInconclusive, Run("STEP: \"Write\"\n    \"Motor_DB\".Missing := 1;\nEND_STEP\n", c_Server, out steps));
            Assert.Equal(StepExecutionStatus.Fail, Assert.Single(steps).StepExecutionStatus);
            Assert.Equal(ExecutionStatus.ConnectionError, Run("STEP: \"S\"\nEND_STEP\n", "opc.tcp://localhost:9999", out _));
        }

        /// <summary>A run the user cancels closes its session on the server.</summary>
        [Fact]
        public void CancelledRunClosesItsSession()
        {
            Environment.SetEnvironmentVariable("RENREBEX_OPCUA_SERVERS", Path.Combine(s_Data, "Servers.xml"));
            OpcuaServer.Reset();
            var parsed = ParseEngine.GenerateParserResult(File.ReadAllText(Path.Combine(s_Data, "Motor.txt")), null);
            var progress = new Progress(null);
            progress.Cancel();
            var scope = new ScopeData("tc1", c_Server, s_Data, ServerInterface.UserDefined);
            using (var runtime = new OpcuaRuntime())
            using (var other = new OpcuaRuntime())
            {
                Assert.Throws<OperationCanceledException>(() => new TestcaseInterpreter(new ST_SemanticData(), new ExecutionLogsPublisher(), runtime, scope)
                    .Interpret(parsed.ResultNode, "Motor", progress));
                other.Connect(scope);
                Assert.Equal(1, other.GetSessionCount());
            }
        }

        /// <summary>A STRING value of a lone quote is refused, not a crash of the check.</summary>
        [Fact]
        public void LoneQuoteStringValueIsRefused()
        {
            var checker = new Siemens.Welrator.Testsuite.Common.Semantics.TypeValidators.TypeValidator().GetCheckerBasedOnType(Siemens.Welrator.Testsuite.Common.Resources.DataType.DataType.STRING);
            Assert.Equal(Siemens.Welrator.Testsuite.Common.Resources.Constants.ErrorCodes.SEMANTIC_UNKNOWN_ERROR, checker.ValidateType("'"));
        }

        /// <summary>
        /// A scope whose target folder holds the example server interface (a node set): it loads, is kept for the
        /// test case and read again on refresh.
        /// </summary>
        [Fact]
        public void ServerInterfaceLoadsAndRefreshes()
        {
            var scope = new ScopeData("tc-si", c_Server, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemTest", "ServerInterface"), ServerInterface.UserDefined);
            var manager = new OpcuaDataManager();
            var loaded = Assert.Single(Assert.Single(manager.Refresh(scope)).OpcuaFileReaderResultList);
            Assert.Equal(("Motor_DB.xml", FileErrorCode.LoadedSuccessfully), (loaded.FileName, loaded.FileReaderStatus));
            Assert.True(Assert.Single(manager.Read(scope.SystemTestcaseId, scope.TargetLocation, scope.ServerInterfaceType)).IsFileReadFromCache);
            Assert.Equal(new[] { "Speed", "Running" }, Assert.Single(manager.GetNodes(scope.SystemTestcaseId)).Children.Select(n => n.DisplayName));
            Assert.False(Assert.Single(manager.Refresh(scope)).IsFileReadFromCache);
        }

        /// <summary>A quoted comment that holds a property name (version) is read whole.</summary>
        [Fact]
        public void ImportReadsAQuotedCommentHoldingAPropertyName()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tst");
            File.WriteAllText(path, "TEST_CASE \"C\"\nPROPERTY\n    COMMENT : \"raises the version number\"\nEND_PROPERTY\nSTEP: \"S\"\nEND_STEP\nEND_TEST_CASE\n");
            Assert.True(new ImportTestcaseFromFile().ImportTestcases(path, true, out var testcases));
            Assert.Equal("raises the version number", Assert.Single(testcases).Data["Comment"]);
        }

        /// <summary>
        /// Body lines before the PROPERTY block stay in the test case's text and are not read as properties; the
        /// blank line the export writes before the block is not taken into the text.
        /// </summary>
        [Fact]
        public void ImportKeepsBodyLinesBeforeThePropertyBlock()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tst");
            File.WriteAllText(path, "TEST_CASE \"C\"\nVAR\nEND_VAR\nPROPERTY\n    AUTHOR : \"Tester\"\nEND_PROPERTY\nSTEP: \"S\"\nEND_STEP\nEND_TEST_CASE\n"
                + "TEST_CASE \"D\"\n\nPROPERTY\n    AUTHOR : \"Tester\"\nEND_PROPERTY\nSTEP: \"S\"\nEND_STEP\nEND_TEST_CASE\n");
            Assert.True(new ImportTestcaseFromFile().ImportTestcases(path, true, out var testcases));
            Assert.Equal(new[] { "Tester", "Tester" }, testcases.Select(t => (string)t.Data["Author"]));
            Assert.Equal("VAR\nEND_VAR\nSTEP: \"S\"\nEND_STEP\n", ((string)testcases[0].Data["TestcaseData"]).Replace("\r", ""));
            Assert.Equal("STEP: \"S\"\nEND_STEP\n", ((string)testcases[1].Data["TestcaseData"]).Replace("\r", ""));
        }

        /// <summary>Test cases are read from a .tst file; a name without quotes is kept with its error.</summary>
        [Fact]
        public void ImportReadsTestcasesAndFlagsNamesWithoutQuotes()
        {
            Assert.True(new ImportTestcaseFromFile().ImportTestcases(Path.Combine(s_Data, "Motor.tst"), true, out var testcases));
            Assert.Equal(new[] { "Start motor", "Stop" }, testcases.Select(t => (string)t.Data["Name"]));
            Assert.Contains("ASSERT.Equal", (string)testcases[0].Data["TestcaseData"]);
            Assert.False(testcases[0].Data.ContainsKey("ErrorMessage"));
            Assert.Equal(DataValidationErrorCodes.TestcaseNameMissingQuotes, testcases[1].Data["ErrorMessage"]);
            // that test case's text is its own steps only
            Assert.Equal("STEP: \"Stop\"\n    \"Motor_DB\".Speed := 0;\nEND_STEP\n", ((string)testcases[1].Data["TestcaseData"]).Replace("\r", ""));
            Assert.False(new ImportTestcaseFromFile().ImportTestcases(Path.Combine(s_Data, "Motor.txt"), true, out _));
        }

        /// <summary>A test case made invalid by a nested PROPERTY is left out, and the import goes on with the next one.</summary>
        [Fact]
        public void ImportGoesOnAfterAnInvalidTestcase()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tst");
            File.WriteAllText(path, "TEST_CASE \"A\"\nPROPERTY\nPROPERTY\nEND_TEST_CASE\nTEST_CASE \"B\"\nSTEP: \"S\"\nEND_STEP\nEND_TEST_CASE\n");
            Assert.True(new ImportTestcaseFromFile().ImportTestcases(path, true, out var testcases));
            Assert.Equal("B", Assert.Single(testcases).Data["Name"]);
        }

        /// <summary>An update with imported values that bring only the author keeps the test case's comment and version.</summary>
        [Fact]
        public void ImportedAuthorAloneKeepsTheCommentAndVersion()
        {
            var host = ProjectTreeJobs.Start("SystemTest", "SystemTestFolder");
            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(host.WorkingContext);
            Assert.True(new CreateTestcase().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created));
            created[0].GetService<IPropertyContainer>()["Comment"].PropertyValue = "Starts the motor";
            created[0].GetService<IPropertyContainer>()["Version"].PropertyValue = "1.2";
            var dal = (IDataAccessManager)session.WorkflowManager.GetType().GetField("m_DalManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(session.WorkflowManager);
            var testcase = created[0].GetService<ISystemTestcaseDO>();
            Assert.True((bool)dal.Execute(new PlatformWrapper(created[0].GetService<ParentBrowsable>().Parent), TestcaseOperation.UpdateTestcaseWithImportedValues, new List<TestsuiteInformation> { new TestsuiteInformation
            {
                Id = testcase.Id, CommandId = "Testsuite.Update", Data = new Dictionary<string, object> { { "Author", "Tester" } },
                UndoDescription = new UndoDescription { ResourceId = "Undo_Import", ResourceAssembly = typeof(Pnv).Assembly.ManifestModule.Name, TypeName = typeof(Pnv).FullName, SupportedValues = new object[] { string.Empty } }
            } }));
            Assert.Equal(("Tester", "Starts the motor", "1.2"), (testcase.MetaInfoAttributes["Author"], testcase.MetaInfoAttributes["Comment"], testcase.MetaInfoAttributes["Version"]));
        }

        /// <summary>Exported test cases are read back by the import, names with their quotes.</summary>
        [Fact]
        public void ExportWritesTestcasesTheImportReadsBack()
        {
            Assert.True(new ImportTestcaseFromFile().ImportTestcases(Path.Combine(s_Data, "Motor.tst"), true, out var testcases));
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tst");
            Assert.True(new ExportTestcaseToFile().ExportTestcase(testcases, path));
            Assert.True(new ImportTestcaseFromFile().ImportTestcases(path, true, out var again));
            Assert.Equal(new[] { "Start motor", "Stop" }, again.Select(t => (string)t.Data["Name"]));
            Assert.Contains("ASSERT.Equal", (string)again[0].Data["TestcaseData"]);
            Assert.All(again, t => Assert.False(t.Data.ContainsKey("ErrorMessage")));
        }

        /// <summary>
        /// The project tree's import (057, Yes at its overwrite prompt) imports SystemTest/Conveyor.tst, and again from
        /// another file overwrites the test case of that name; the imported test case is copied and pasted.
        /// </summary>
        [Fact]
        public void ProjectTreeImportAnsweredAtItsPromptImportsAndOverwrites()
        {
            var host = ProjectTreeJobs.Start("SystemTest", "SystemTestFolder");
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemTest", "Conveyor.tst");
            host.Run("confirm Yes");
            host.Run("answer " + file);
            Assert.Contains("Conveyor (TestsuiteData)", host.Run("Testsuite.SystemTest.ImportTestcase @Tests"));
            string changed = Path.Combine(host.Project.ProjectPath, "Conveyor.tst");
            File.WriteAllText(changed, File.ReadAllText(file).Replace("T#10ms", "T#20ms"));
            host.Run("confirm Yes");
            host.Run("answer " + changed);
            Assert.Contains("TestcaseImportCompletedSuccessfully", host.Run("Testsuite.SystemTest.ImportTestcase @Tests"));
            Assert.Contains("WAIT(T#20ms);", ((IBrowsable)host.Browsable(host.Find("Conveyor"))).GetService<ISystemTestcaseDO>().TestcaseData);
            // an imported test case is copied and pasted as a created one (its subtype, written GUI, is the one its clipboard reads)
            host.Run("Common.Copy @Conveyor");
            Assert.Contains("Conveyor_1 (TestsuiteData)", host.Run("Common.Paste @Tests"));
        }

        /// <summary>
        /// The log fills at the first result of a passed step, as the execute command runs a test case (log file
        /// logger): the step's further results go into the new log, not under the step entry of the closed one.
        /// </summary>
        [Fact]
        public void APassedStepsResultsAfterAFullLogGoIntoTheNewLog()
        {
            Environment.SetEnvironmentVariable("RENREBEX_OPCUA_SERVERS", Path.Combine(s_Data, "Servers.xml"));
            OpcuaServer.Reset();
            var host = ProjectTreeJobs.Start("SystemTest", "SystemTestFolder");
            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(host.WorkingContext);
            Assert.True(new CreateTestcase().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created));
            var logic = ProjectTreeJobs.EditorLogic(host, session, created[0], c_Server);
            logic.PerformValidation(ProjectTreeJobs.c_Script.Replace("Running, TRUE", "Running, FALSE"));
            var publisher = new ExecutionLogsPublisher();
            // The first log holds four entries: the system test, the test case, the step and its first result.
            SmallLogCreator.Logs.Clear();
            DlcManager.Register("Siemens.Automation.CommonServices.PersistentLogging.LogCreator", typeof(SmallLogCreator));
            try
            {
                using (new LogfileLogger(publisher, host.WorkingContext.DlcManager))
                {
                    new ExecuteTestcaseHelper(host.WorkingContext, new PreconditionCheck()).ExecuteTestcase(new[] { logic }, session, new Progress(null), publisher);
                }
            }
            finally
            {
                DlcManager.Register("Siemens.Automation.CommonServices.PersistentLogging.LogCreator", typeof(Siemens.Automation.CommonServices.PersistentLogging.StandardLogCreator));
            }

            Assert.Equal(2, SmallLogCreator.Logs.Count);
            Assert.Equal("Check: Pass", SmallLogCreator.Logs[0][2].Text.ToString());
            var running = Assert.Single(SmallLogCreator.Logs[1], e => e.Text.ToString().StartsWith("\"Motor_DB\".Running"));
            for (ILogEntry parent = running.ParentMessage; parent != null; parent = parent.ParentMessage)
                Assert.True(SmallLogCreator.Logs[1].Contains(parent), parent.Text.ToString() + " is an entry of the closed log");
        }

        private static ExecutionStatus Run(string text, string server, out List<StepExecutionResult> steps)
        {
            Environment.SetEnvironmentVariable("RENREBEX_OPCUA_SERVERS", Path.Combine(s_Data, "Servers.xml"));
            OpcuaServer.Reset();
            var parsed = ParseEngine.GenerateParserResult(text, null);
            Assert.Empty(parsed.ErrorMessages);
            var publisher = new ExecutionLogsPublisher();
            var results = new List<StepExecutionResult>();
            publisher.PublishStepResult += (s, e) => results.Add(e.StepResult);
            using (var runtime = new OpcuaRuntime())
            {
                var scope = new ScopeData("tc1", server, s_Data, ServerInterface.UserDefined);
                var status = new TestcaseInterpreter(new ST_SemanticData(), publisher, runtime, scope)
                    .Interpret(parsed.ResultNode, "Motor", new Progress(null));
                steps = results;
                return status;
            }
        }

        private static IEnumerable<Siemens.Automation.CommonServices.TextEditor.Tree.PLINode> Descendants(Siemens.Automation.CommonServices.TextEditor.Tree.PLINode node)
        {
            for (var child = node.FirstChild; child != null; child = child.NextSib)
            {
                yield return child;
                foreach (var d in Descendants(child))
                {
                    yield return d;
                }
            }
        }
    }
}
