using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Renrebex.Testsuite.Runtime;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution.Dependency;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement.Loggers;
using PlatformHost;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;
using Xunit;

namespace Testsuite.Tests
{
    /// <summary>
    /// Behind the licence check, in a PlatformHost with the add-in's registration: the classes the check
    /// guards, called as the project tree's commands call them after a grant.
    /// </summary>
    public class ProjectTreeJobs
    {
        internal const string c_Script = "STEP: \"Check\"\n    WAIT(T#10ms);\n    ASSERT.Equal(\"Motor_DB\".Speed, 0);\n    ASSERT.Equal(\"Motor_DB\".Running, TRUE);\nEND_STEP\n";

        internal static Host Start(string addIn, string folderSubtype)
        {
            Host host = Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Testsuite.Tests", Path.GetRandomFileName(), "Project"), addIn);
            host.Run("Common.Create Type=Siemens.Automation.DomainModel.FolderData Name=Tests Subtype=" + folderSubtype + " @Project");
            return host;
        }

        /// <summary>A system test case is created in the system test folder, renamed and deleted from the project tree.</summary>
        [Fact]
        public void CreateAndDeleteASystemTestcase()
        {
            Host host = Start("SystemTest", "SystemTestFolder");
            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(host.WorkingContext);
            Assert.True(new CreateTestcase().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created));
            Assert.Equal("SystemTest.Browsable.SystemTestcase", Assert.Single(created).GetBrowsableType().TypeName);
            created[0].GetService<IPropertyContainer>()["Name"].PropertyValue = "Motor_Start";
            Assert.Null(host.Find("Systemtestcase_1"));
            string output = host.Run("Common.Delete @Motor_Start");
            Assert.True(output.Contains("result: Success"), output);
            Assert.Null(host.Find("Motor_Start"));
        }

        /// <summary>057's project tree dispatcher cloned for a second working context: detaching the clone leaves the first one's commands.</summary>
        [Fact]
        public void DetachedCloneLeavesTheDispatchersCommands()
        {
            Host host = Start("SystemTest", "SystemTestFolder");
            var dispatcher = new Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.CommandDispatcher();
            dispatcher.Attach(host.WorkingContext);
            dispatcher.Clone(host.WorkingContext).PreDetach();
            var processor = (CommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            Assert.True(dispatcher.IsResponsible(processor.CreateCommand("Testsuite.SystemTest.CreateTestcase", new System.Collections.ArrayList { host.Find("Tests") }, new NameObjectCollection())));
        }

        /// <summary>
        /// A test case of the project runs on the servers of the runtime stand-in as the execute command runs it
        /// after a grant (preconditions, interpreter, result logger and log file): its failing assert is an error in the
        /// log file (each assert with its actual value), a server that isn't running stops it with a connection error,
        /// and a controller in STOP with that reason.
        /// </summary>
        [Fact]
        public void ExecutedTestcaseWritesItsLogFile()
        {
            Environment.SetEnvironmentVariable("RENREBEX_OPCUA_SERVERS", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemTest", "Data", "Servers.xml"));
            OpcuaServer.Reset();
            Host host = Start("SystemTest", "SystemTestFolder");
            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(host.WorkingContext);
            Assert.True(new CreateTestcase().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created));
            var testcase = created[0];

            string Execute(string address)
            {
                var logic = EditorLogic(host, session, testcase, address);
                logic.PerformValidation(c_Script);
                var publisher = new ExecutionLogsPublisher();
                using (new TestResultLogger(publisher, host.WorkingContext))
                using (new LogfileLogger(publisher, host.WorkingContext.DlcManager))
                {
                    new ExecuteTestcaseHelper(host.WorkingContext, new PreconditionCheck()).ExecuteTestcase(new[] { logic }, session, new Progress(null), publisher);
                }
                string logs = Path.Combine(host.Project.ProjectPath, "Logs");
                string text = File.ReadAllText(Directory.GetFiles(logs).Single());
                Directory.Delete(logs, true);
                return text;
            }

            string log = Execute("opc.tcp://localhost:4840");
            Assert.Contains("Information: Check: Fail", log);
            Assert.Contains("Information: \"Motor_DB\".Speed: Actual value is 0.", log);
            Assert.Contains("Error: \"Motor_DB\".Running: Actual value is FALSE.", log);
            Assert.Contains("Error: Execution_BadConnectionError", Execute("opc.tcp://localhost:9999"));
            Assert.Contains("Error: Execution will be aborted. Device is not in run state", Execute("opc.tcp://localhost:4841"));
        }

        /// <summary>
        /// Behind the licence: the Openness execution of a test case (085, as its dispatcher runs it after the licence
        /// check) opens the test case's editor view logic on its saved text and runs it on the runtime stand-in: the failing
        /// assert is in the log file. Run a second time in the session (the hidden editor view of the first run leaves the
        /// session with its logic), it opens the test case again: the log files hold both runs.
        /// </summary>
        [Fact]
        public void OpennessExecutionOfATestcase()
        {
            Environment.SetEnvironmentVariable("RENREBEX_OPCUA_SERVERS", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemTest", "Data", "Servers.xml"));
            OpcuaServer.Reset();
            Host host = Start("SystemTest", "SystemTestFolder");
            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(host.WorkingContext);
            Assert.True(new CreateTestcase().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created));
            var testcase = created[0];
            EditorLogic(host, session, testcase, "opc.tcp://localhost:4840");
            SaveText(session, testcase, c_Script.Replace("Speed, 0", "Speed, 7"));
            var processor = (CommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var command = processor.CreateCommand("Testsuite.SystemTest.Openness.ExecuteTestcase", new System.Collections.ArrayList { testcase },
                new NameObjectCollection { { "Parameters", new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("systemtestcase", testcase) } } });
            var handler = new Siemens.Welrator.Testsuite.SystemTest.Openness.CommandHandler.ExecuteTestcase(SystemTestTargetRepo.GetInstance.GetSemanticDataProvider);
            Assert.Equal(CommandReturnCodes.Successful, handler.Execute(command).ReturnCode);
            Assert.Contains("Error: \"Motor_DB\".Running:", File.ReadAllText(Directory.GetFiles(Path.Combine(host.Project.ProjectPath, "Logs")).Single()));
            Assert.Equal(CommandReturnCodes.Successful, handler.Execute(command).ReturnCode);
            string log = string.Concat(Directory.GetFiles(Path.Combine(host.Project.ProjectPath, "Logs")).Select(File.ReadAllText));
            Assert.Equal(2, log.Split(new[] { "Error: \"Motor_DB\".Speed:" }, StringSplitOptions.None).Length - 1);
        }

        /// <summary>
        /// The editor's commands behind the licence (SystemTest/editor.txt): the saved test case opened in its
        /// editor as the open command opens it after the grant; Select All and Comment put "//" before each line of the
        /// editor's text, Uncomment on the same selection (kept by text position) takes them away; each change is parsed and saved. Collapse All
        /// folds the step, and the test case keeps its folds.
        /// </summary>
        [Fact]
        public void EditorCommentsTheSelectedLinesAndCollapsesTheFolds()
        {
            var (host, testcase, view) = OpenEditor(c_Script);
            var logic = view.TestLogic;
            var lines = File.ReadLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemTest", "editor.txt")).SkipWhile(line => !line.StartsWith("Application.SelectAll")).ToList();
            string output = host.Run(lines[0]) + host.Run(lines[1]);
            Assert.Equal(c_Script.Replace("STEP", "//STEP").Replace("    ", "    //").Replace("END_//STEP", "//END_STEP"), logic.LogicalRoot.DeepText);
            Assert.Equal(logic.LogicalRoot.DeepText, testcase.GetService<ISystemTestcaseDO>().TestcaseData);
            output += host.Run(lines[2]);
            Assert.True(c_Script == logic.LogicalRoot.DeepText && c_Script == testcase.GetService<ISystemTestcaseDO>().TestcaseData, output);
            output += host.Run(lines[3]);
            Assert.True(testcase.GetService<ISystemTestcaseDO>().TestcaseFoldingInformation.Contains("<CollapsedFold CollapsedFold="), output);
        }

        /// <summary>
        /// The syntax tab: the editor opened on a test case publishes its parse errors to the syntax service's
        /// messages (083's PublishResult, as 057's editor asks for the syntax tab), each located at its line.
        /// </summary>
        [Fact]
        public void EditorShowsTheParseErrorsInTheSyntaxTab()
        {
            var (host, _, _) = OpenEditor(c_Script.Replace("WAIT(T#10ms);", ":= 3;"));
            Assert.Equal("'Ln 2'", SyntaxMessage(host).LocationNavigator.LocationText.ToString());
        }

        /// <summary>
        /// Go-to: the go-to command a syntax tab message sends once its test case's editor is open
        /// (Application.GotoNavigation with the error's line and node) moves the caret to that line and selects the
        /// erroneous statement (057's GotoHandling through the view's command target).
        /// </summary>
        [Fact]
        public void GotoSelectsTheErrorOfASyntaxMessage()
        {
            var (host, testcase, view) = OpenEditor(c_Script.Replace("WAIT(T#10ms);", ":= 3;"));
            var navigator = (Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement.ErrorLocationNavigator)SyntaxMessage(host).LocationNavigator;
            Assert.True(navigator.CanGoto(host.WorkingContext));
            var processor = (ICommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var command = processor.CreateCommand("Application.GotoNavigation", new[] { testcase }, new NameObjectCollection { { "UId", navigator.UId }, { "Goto.LineNumber", navigator.LineNumber } });
            command.ContextObject = testcase;
            Assert.Equal(CommandReturnCodes.Success, processor.Execute(command).CommandResult.ReturnCode);
            Assert.Equal(1, view.CaretPositionRC.Y);
            Assert.Equal(":= 3;", view.SelectionHandler.SelectionRange.StartNode.DeepText.ToString().Trim());
        }

        /// <summary>The message of the syntax tab that has a place in the test case.</summary>
        private static IMessageCell SyntaxMessage(Host host)
        {
            var syntax = ((Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.SyntaxTab.ISyntaxView)host.WorkingContext.DlcManager.Load("Testsuite.SystemTest.SyntaxService")).FeedbackContext.ActiveMessageList;
            return Assert.Single(Enumerable.Range(0, syntax.Count).Select(i => syntax[i]).Where(message => message.LocationNavigator != null));
        }

        /// <summary>A test case with the text saved, opened in its editor as the open command opens it after the grant.</summary>
        internal static (Host, IBrowsable, Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor.ViewControl) OpenEditor(string text)
        {
            Host host = Start("SystemTest", "SystemTestFolder");
            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(host.WorkingContext);
            Assert.True(new CreateTestcase().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created));
            SaveText(session, created[0], text);
            var group = ((Siemens.Automation.FrameApplication.IViewManager)host.WorkingContext.DlcManager.Load("Siemens.Automation.FrameApplication.ViewManager")).CreateEditorFrameGroup();
            group.BeginInit();
            var frame = (Siemens.Automation.FrameApplication.IViewFrame)group.Show("Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor.TextualEditorView", created[0]);
            group.EndInit();
            return (host, created[0], (Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor.ViewControl)frame.View.GetService(typeof(Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor.ViewControl)));
        }

        /// <summary>The test case's text saved as its editor saves it (the update workflow).</summary>
        internal static void SaveText(Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement.ISessionInformation session, IBrowsable testcase, string text)
        {
            session.WorkflowManager.GetWorkflow("Testsuite.SystemTest.UpdateTestcase").Execute(new Siemens.Welrator.Testsuite.Common.Entity.PlatformWrapper(testcase.GetService<Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable.ParentBrowsable>().Parent),
                new List<Siemens.Welrator.Testsuite.Common.Entity.TestsuiteInformation> { new Siemens.Welrator.Testsuite.Common.Entity.TestsuiteInformation { CommandId = "Testsuite.Update", Id = testcase.GetService<ISystemTestcaseDO>().Id, Data = new Dictionary<string, object> { { "TestcaseData", text } },
                    UndoDescription = new Siemens.Welrator.Testsuite.Common.Entity.UndoDescription { ResourceId = "UndoRedo_EditedText", ResourceAssembly = typeof(Siemens.Welrator.Testsuite.SystemTest.Common.StringResources.Editor).Assembly.ManifestModule.Name,
                        TypeName = typeof(Siemens.Welrator.Testsuite.SystemTest.Common.StringResources.Editor).FullName, SupportedValues = new object[0] } } });
        }

        /// <summary>
        /// The editor logic of a test case parses its text and checks it against the server interface of the test
        /// case's scope: the example's variables pass, a variable the server interface doesn't hold is reported.
        /// </summary>
        [Fact]
        public void EditorLogicChecksTheTextAgainstTheScope()
        {
            Host host = Start("SystemTest", "SystemTestFolder");
            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(host.WorkingContext);
            Assert.True(new CreateTestcase().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created));
            var logic = EditorLogic(host, session, created[0], "opc.tcp://localhost:4840");
            logic.PerformValidation(c_Script);
            Assert.Empty(logic.ParserResult.ErrorMessages);
            logic.PerformValidation(c_Script.Replace("Running", "Missing"));
            Assert.Equal("\"Motor_DB\".Missing", Assert.Single(logic.ParserResult.ErrorMessages).ErrorNode.DeepText.ToString());
        }

        /// <summary>
        /// Folding and IntelliSense: a collapsed step is found again after a parse; the editor logic proposes the
        /// assert methods after "ASSERT.", and after "Motor_DB". the editor's solution provider the server interface's variables.
        /// </summary>
        [Fact]
        public void EditorLogicKeepsAFoldAndProposesAssertMethodsAndMembers()
        {
            Host host = Start("SystemTest", "SystemTestFolder");
            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(host.WorkingContext);
            Assert.True(new CreateTestcase().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created));
            var logic = EditorLogic(host, session, created[0], "opc.tcp://localhost:4840");
            logic.PerformValidation(c_Script);
            Assert.Contains("GreaterThan", Proposals(logic, logic.LogicalRoot.Descendants().First(n => n.Text == "Equal")));
            // A collapsed step is kept by its place in the test case (083's folding manager) and found again after a parse.
            var folding = (Siemens.Automation.CommonServices.TextEditor.PLLFoldingManager)logic.FoldingManager;
            folding.CollapsedList.Add(logic.LogicalRoot.Descendants().OfType<StatementStepNode>().First().UId);
            string folds = folding.WriteXml();
            logic.PerformValidation(c_Script);
            folding.ReadXml(folds, false);
            Assert.Equal(new[] { logic.LogicalRoot.Descendants().OfType<StatementStepNode>().First().UId }, folding.CollapsedList);

            // After "Motor_DB". the editor's solution provider lists the server interface's variables (cache items).
            Proposals(logic, logic.LogicalRoot.Descendants().First(n => n.Text == "Speed"));
            var provider = new SolutionProvider(logic.SelectedScope) { KindOfSearch = logic.GetIntellisenseData(null).Scope };
            provider.FreeResources();
            provider.Search("\"Motor_DB\".R");
            Assert.Equal("\"Running\"", Assert.Single(Enumerable.Range(0, provider.Count).Select(i => ((ISolution)provider[i]).Value)));
        }

        private static string[] Proposals(SystemTestLogic logic, Siemens.Automation.CommonServices.TextEditor.Tree.PLINode caret)
        {
            var range = new Siemens.Automation.CommonServices.TextEditor.ChangeRange(caret, caret);
            logic.EndIntellisenseMode(null, range);
            logic.StartIntellisenseMode(range, true);
            return logic.GetIntellisenseData(range).Keywords.Select(k => k.Name).ToArray();
        }

        /// <summary>The editor logic of a test case whose scope is the given server with the example server interface.</summary>
        internal static SystemTestLogic EditorLogic(Host host, Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement.ISessionInformation session, IBrowsable testcase, string address)
        {
            Assert.True(new SaveScope().SaveScopeDetails(testcase, new ScopeData(testcase.GetService<ISystemTestcaseDO>().Id, address,
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemTest", "ServerInterface"), ServerInterface.UserDefined), session));
            var feedback = (IFeedbackService)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            return new SystemTestLogic(testcase, feedback.DefaultContext, SystemTestTargetRepo.GetInstance.GetSemanticDataProvider);
        }

        /// <summary>A ruleset is created in the styleguide folder (shown by the ruleset browsing extension), renamed and deleted.</summary>
        [Fact]
        public void CreateARuleset()
        {
            Host host = Start("Styleguide", "StyleguideFolder");
            var folder = (IBrowsable)host.Find("Tests");
            var extension = host.WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBaseBrowsingExtension>();
            var collection = (RulesetCollection)extension.GetAdditionalChildren(folder, new[] { "AggregatedElements" }, null, null, null);
            var rulesets = new RulesetCreateHandler().CreateRuleset(new Dictionary<string, object> { ["CreateCoreFolder"] = string.Empty }, folder, StyleguideManager.GetSessionInstance(host.WorkingContext));
            var ruleset = Assert.Single(collection.Add(rulesets, folder, true));
            Assert.Equal("NewRuleset_1", ruleset.GetService<IRulesetDO>().Name);
            ruleset.GetService<IPropertyContainer>()["Name"].PropertyValue = "Naming";
            Assert.NotNull(host.Find("Naming"));
            string output = host.Run("Common.Delete @Naming");
            Assert.True(output.Contains("result: Success"), output);
            Assert.Null(host.Find("Naming"));
        }
    }
}
