using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;
using Xunit;

namespace Testsuite.Tests.SystemTest
{
    /// <summary>System test jobs behind the licence: the editor and the Openness commands of a test case.</summary>
    public class EditorAndOpennessJobs
    {
        /// <summary>
        /// IntelliSense in the editor opened on a test case with a scope: the completion list opened after
        /// "Motor_DB".R (057's IntellisenseProvider) lists the server interface's "Running"; picked, it goes in through
        /// the view's Application.TextEditor.ConfirmIntellisenseResult and Application.TextEditor.Insert, is parsed
        /// (its unknown member's error gone) and saved.
        /// </summary>
        [Fact]
        public void PickedProposalIsInsertedAndSaved()
        {
            var (host, testcase, view) = ProjectTreeJobs.OpenEditor(ProjectTreeJobs.c_Script.Replace("Running", "R"));
            ProjectTreeJobs.EditorLogic(host, SessionManager.GetSessionMangerInstance.GetSessionInstance(host.WorkingContext), testcase, "opc.tcp://localhost:4840");
            var logic = view.TestLogic;
            var caret = new ChangeNode(logic.LogicalRoot.Descendants().Single(n => n.IsLeaf && n.Text == "R"), 1, ChangeNodeOrientation.Left, ChangeNodeGranularity.Node);
            view.SelectionHandler.StartSelectionRangeNode = view.SelectionHandler.EndSelectionRangeNode = caret;
            var provider = (IntellisenseProvider)view.IntellisenseProvider;
            provider.Show(new ChangeRange(caret, caret), false);
            // the completion list hands the user's pick to the selected-solution sink it was opened with (057's wrapper)
            var list = typeof(IntellisenseProvider).GetField("m_IntellisenseWrapper", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(provider);
            var solution = Assert.Single(Enumerable.Range(0, ((IAutoCompletionSolutionProvider)list).Count).Select(i => ((IAutoCompletionSolutionProvider)list)[i]));
            ((IAutoCompletionSelectedSolution)list).SetSolution(solution);
            string text = ProjectTreeJobs.c_Script.Replace("Running", "\"Running\"");
            Assert.Equal(text, logic.LogicalRoot.DeepText);
            Assert.Equal(text, testcase.GetService<ISystemTestcaseDO>().TestcaseData);
            Assert.Empty(logic.ParserResult.ErrorMessages);
        }

        /// <summary>The completion list opened on a forward selection (057's IntellisenseProvider) keeps the selection in its order.</summary>
        [Fact]
        public void ForwardSelectionKeepsItsOrderWhenTheListOpens()
        {
            var (_, _, view) = ProjectTreeJobs.OpenEditor(ProjectTreeJobs.c_Script.Replace("Running", "Ru"));
            var leaf = view.TestLogic.LogicalRoot.Descendants().Single(n => n.IsLeaf && n.Text == "Ru");
            var start = new ChangeNode(leaf, 0, ChangeNodeOrientation.Left, ChangeNodeGranularity.Node);
            var end = new ChangeNode(leaf, 2, ChangeNodeOrientation.Left, ChangeNodeGranularity.Node);
            view.SelectionHandler.HasSelection = true;
            view.SelectionHandler.StartSelectionRangeNode = start;
            view.SelectionHandler.EndSelectionRangeNode = end;
            ((IntellisenseProvider)view.IntellisenseProvider).Show(new ChangeRange(start, end), false);
            Assert.True(view.SelectionHandler.StartSelectionRangeNode.CompareTo(view.SelectionHandler.EndSelectionRangeNode) < 0);
        }

        /// <summary>
        /// 085's Openness export (as its dispatcher runs it after the licence check; it has no access check) writes a test
        /// case to a file; 085's Openness import, run from just behind its file access check (070's FileInfoValidator
        /// reads the access control list, which Mono can't), adds the test case of SystemTest/Conveyor.tst.
        /// </summary>
        [Fact]
        public void OpennessExportsATestcaseAndImportsAFile()
        {
            var host = ProjectTreeJobs.Start("SystemTest", "SystemTestFolder");
            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(host.WorkingContext);
            Assert.True(new CreateTestcase().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created));
            ProjectTreeJobs.SaveText(session, created[0], ProjectTreeJobs.c_Script);
            string path = Path.Combine(host.Project.ProjectPath, "Export", "Check.tst");
            var processor = (CommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var export = processor.CreateCommand("Testsuite.SystemTest.Openness.ExportTestcase", new System.Collections.ArrayList { created[0] },
                new NameObjectCollection { { "Parameters", new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("path", path) } } });
            var exported = new Siemens.Welrator.Testsuite.SystemTest.Openness.CommandHandler.ExportTestcase().Execute(export);
            Assert.Equal((CommandReturnCodes.Succeeded, (object)true), (exported.ReturnCode, exported.ReturnValue));
            Assert.Contains("TEST_CASE \"Systemtestcase_1\"", File.ReadAllText(path));

            var import = processor.CreateCommand("Testsuite.SystemTest.Openness.ImportTestcase", new System.Collections.ArrayList { host.Find("Tests") }, new NameObjectCollection());
            var handler = new Siemens.Welrator.Testsuite.SystemTest.Openness.CommandHandler.ImportTestcase();
            var imported = (CommandResult)handler.GetType().GetMethod("ExecuteImportWorkflow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(handler, new object[] { import,
                new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemTest", "Conveyor.tst")), Siemens.Automation.DataExchange.Import.ImportOptions.Override, Siemens.Welrator.Testsuite.SystemTest.Openness.Constants.TCLoadOptions.None });
            Assert.True(CommandReturnCodes.Success == imported.ReturnCode, imported.Exception?.ToString());
            var testcase = Assert.Single(((IBrowsableCollection)imported.ReturnValue).Cast<IBrowsable>()).GetService<ISystemTestcaseDO>();
            Assert.Equal("Conveyor", testcase.Name);
            Assert.Contains("WAIT(T#10ms);", testcase.TestcaseData);
            Assert.NotNull(host.Find("Conveyor"));
        }

        /// <summary>085's Openness export sent with an empty parameter list fails for the missing file name.</summary>
        [Fact]
        public void OpennessExportWithoutParametersFails()
        {
            var host = ProjectTreeJobs.Start("SystemTest", "SystemTestFolder");
            var processor = (CommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var export = processor.CreateCommand("Testsuite.SystemTest.Openness.ExportTestcase", new System.Collections.ArrayList { host.Find("Tests") },
                new NameObjectCollection { { "Parameters", new List<KeyValuePair<string, object>>() } });
            Assert.Equal(CommandReturnCodes.Failed, new Siemens.Welrator.Testsuite.SystemTest.Openness.CommandHandler.ExportTestcase().Execute(export).ReturnCode);
        }
    }
}
