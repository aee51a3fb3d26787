using System;
using System.IO;
using System.Linq;
using PlatformHost;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.ImportExportHelper;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Xunit;

namespace Testsuite.AppTest.Tests
{
    /// <summary>The test case editor's logic on a test case of the project tree, behind the licence check.</summary>
    public class EditorTests
    {
        [Fact]
        public void EditorLogicParsesKeepsAFoldAndProposesKeywords()
        {
            Host host = ProjectTreeTests.StartWithFolder();
            var session = ApplicationTestManager.GetSessionInstance(host.WorkingContext);
            new CreateTestcaseLogic().ExecuteWorkflow(session, (IBrowsable)host.Find("Tests"), out var created);
            string body = (string)new ApplicationTestFileReader().ReadAttFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApplicationTest", "Sample.tat"))[0].Data["TestcaseData"];
            var logic = new ApplicationTestLogic(created[0], null, TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.NONE));

            logic.PerformValidation(body);
            Assert.Empty(logic.ParserResult.ErrorMessages);

            // A collapsed step is kept by its place in the test case and found again in the next parse.
            var folding = (PLLFoldingManager)logic.FoldingManager;
            folding.CollapsedList.Add(logic.LogicalRoot.Descendants().OfType<StatementStepNode>().First().UId);
            string folds = folding.WriteXml();
            logic.PerformValidation(body);
            folding.ReadXml(folds, false);
            Assert.Equal(new[] { logic.LogicalRoot.Descendants().OfType<StatementStepNode>().First().UId }, folding.CollapsedList);

            // Proposals: the assert methods after "ASSERT.", the run arguments inside "RUN(".
            Assert.Contains("GreaterThan", Proposals(logic, logic.LogicalRoot.Descendants().First(n => n.Text == "Equal")));
            Assert.Equal(new[] { "CYCLES", "TIME" }, Proposals(logic, logic.LogicalRoot.Descendants().First(n => n.Text == "CYCLES")));
        }

        [Fact]
        public void TheFullCompletionListFollowsTheTextTypedOn()
        {
            // The completion of the editor (069) on the scoped PLC: the user opens the full list of data blocks with its
            // button at "Mo", then types on to "Motor.", a member's path, where no data block is offered any more.
            Host host = ProjectTreeTests.StartWithFolder();
            ExecutionTests.Station(host);
            var provider = new SolutionProvider(TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.NONE))
            {
                WorkingContext = host.WorkingContext,
                KindOfSearch = SearchKind.DataBlock,
                ControllerTarget = (IBrowsable)host.Browsable(host.Find("PLC_1"))
            };
            provider.SetFilter(new AutoCompletionFilterInfo { FilterReason = AutoCompletionFilterReason.ButtonPressed, FilterText = "Mo" });
            Assert.Equal("Motor", ((ISolution)provider[0]).SortName);
            provider.SetFilter(new AutoCompletionFilterInfo { FilterReason = AutoCompletionFilterReason.TextChanged, FilterText = "Motor." });
            Assert.Equal(0, provider.Count);
        }

        private static string[] Proposals(ApplicationTestLogic logic, PLINode caret)
        {
            logic.EndIntellisenseMode(null, new ChangeRange(caret, caret));
            logic.StartIntellisenseMode(new ChangeRange(caret, caret), true);
            return logic.GetIntellisenseData(new ChangeRange(caret, caret)).Keywords.Select(k => k.Name).ToArray();
        }
    }
}
