/*
 * Checks in process the rules the setup pages rest on. These are: which page Workflow gives next
 * for each workflow type and maintenance mode, how EulaList reads license lines of one language,
 * what ProductTree reports when a node is changed, and how DialogSearchDir opens on its start
 * directory. The workflow checks share After. It walks a Workflow from its start node to a given
 * page and returns the page that follows for a given mode.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Setup;
using Siemens.Automation.Setup.Sia.Engine.Param;
using Siemens.Automation.Setup.Sia.Gui;
using Siemens.Automation.Setup.Sia.Gui.Controls;
using Siemens.Automation.Setup.Sia.Gui.Controls.Install;
using Xunit;
using static Siemens.Automation.Setup.Sia.Gui.Controls.Install.Maintenance;

namespace SetupGui.Tests
{
    /// <summary>
    /// The rules the jobs rest on: which page follows which, and how license lines are read.
    /// </summary>
    public class SetupRuleTests
    {
        /// <summary>
        /// Resets CurrentNode to StartNode first, so the same Workflow can be walked again, then
        /// steps forward with mode undef until the page is current.
        /// </summary>
        private static FormTypes After(Workflow workflow, FormTypes page, WorkflowEnum type, MaintenanceMode mode)
        {
            workflow.CurrentNode = workflow.StartNode;
            while (workflow.CurrentNode.Value != page)
            {
                workflow.CurrentNode = workflow.GetNext(new WorkflowDecision { WorkflowType = type, WorkflowEventType = MaintenanceMode.undef });
            }
            // Asks for the next page without assigning CurrentNode, so the workflow stays on the
            // given page.
            return workflow.GetNext(new WorkflowDecision { WorkflowType = type, WorkflowEventType = mode }).Value;
        }

        [Fact]
        public void Workflow_MaintenanceModesLeadToTheirPages()
        {
            // No dialogs to skip and no controls, so only the built-in page order decides.
            Workflow maintenance = new Workflow(WorkflowEnum.Maintenance, null, new List<BaseInstallCtrl>());

            Assert.Equal(FormTypes.Maintenance, After(maintenance, FormTypes.CheckPrerequisites, WorkflowEnum.Maintenance, MaintenanceMode.undef));
            // After leaves CurrentNode on CheckPrerequisites; this step moves it onto Maintenance,
            // and the three asks below all start from there because none of them moves it.
            maintenance.CurrentNode = maintenance.GetNext(new WorkflowDecision { WorkflowType = WorkflowEnum.Maintenance });
            Assert.Equal(FormTypes.ProductLanguage, maintenance.GetNext(new WorkflowDecision { WorkflowType = WorkflowEnum.Maintenance, WorkflowEventType = MaintenanceMode.Modify }).Value);
            Assert.Equal(FormTypes.Overview, maintenance.GetNext(new WorkflowDecision { WorkflowType = WorkflowEnum.Maintenance, WorkflowEventType = MaintenanceMode.Repair }).Value);
            Assert.Equal(FormTypes.Overview, maintenance.GetNext(new WorkflowDecision { WorkflowType = WorkflowEnum.Maintenance, WorkflowEventType = MaintenanceMode.Remove }).Value);
        }

        [Fact]
        public void Workflow_StandardInstallSkipsTheDialogsTheDescriptionNames()
        {
            // One real page name and one unknown one; the unknown name does not stop the workflow
            // from being built.
            Workflow standard = new Workflow(WorkflowEnum.StandardInstall, new List<string> { "ProductLanguage", "NoSuchDialog" }, new List<BaseInstallCtrl>());

            // Without a skip list ProductLanguage follows CheckPrerequisites; with ProductLanguage
            // named, ProductSelection follows instead.
            Assert.Equal(FormTypes.ProductLanguage, After(new Workflow(WorkflowEnum.StandardInstall, null, new List<BaseInstallCtrl>()), FormTypes.CheckPrerequisites, WorkflowEnum.StandardInstall, MaintenanceMode.undef));
            Assert.Equal(FormTypes.ProductSelection, After(standard, FormTypes.CheckPrerequisites, WorkflowEnum.StandardInstall, MaintenanceMode.undef));
        }

        [Fact]
        public void EulaList_ReadsTheLinesOfTheSetupLanguageWithAcceptModeAndViewer()
        {
            string file = Path.GetTempFileName();
            // Only the three 1033 lines must be read. Their third field sets the accept mode (1
            // Collective, 4 SecurityDisclaimer, 2 Single) and the fourth the viewer (1 external).
            // Line C has no fourth field yet is still read.
            File.WriteAllText(file, "[LICENSEFILE]\n1033_A=a.rtf;Terms A;1;0\n1033_B=b.rtf;Terms B;4;1\n1033_C=c.rtf;Terms C;2\n1031_A=a_de.rtf;Bedingungen;1;0\n");
            EulaList list = new EulaList();

            list.FillEulaListDictionary(new SiaIni(file), 1033);

            Dictionary<string, EulaItem> items = list.GetDictionary();
            // The keys must come back in file order, and the 1031 line must be left out.
            Assert.Equal(new[] { "1033_A", "1033_B", "1033_C" }, items.Keys);
            Assert.Equal(EulaAcceptMode.CollectiveAcceptReq, items["1033_A"].GetAcceptMode());
            Assert.False(items["1033_A"].UseExtEditor());
            Assert.Equal(EulaAcceptMode.SecurityDisclaimer, items["1033_B"].GetAcceptMode());
            Assert.True(items["1033_B"].UseExtEditor());
            Assert.Equal(EulaAcceptMode.SingleAcceptReq, items["1033_C"].GetAcceptMode());
            Assert.Equal("Terms C", items["1033_C"].GetEulaName());
        }

        [Fact]
        public void ProductTree_ChangingAnExistingNodeReportsSuccess()
        {
            // The node's key is the full unit name, and its text the short label that SetNodeText
            // replaces.
            ProductTree tree = new ProductTree();
            tree.m_ctlTreeView.Nodes.Add("EXAMPLE_ENG.Core", "Core");

            Assert.Equal(NodeOperationError.Success, tree.SetNodeText("EXAMPLE_ENG.Core", "Core files"));
            Assert.Equal("Core files", tree.m_ctlTreeView.Nodes[0].Text);
            Assert.Equal(NodeOperationError.Success, tree.SetStateIcon("EXAMPLE_ENG.Core", NodeIconMode.Install));
            Assert.Equal(NodeOperationError.Success, tree.SetCheckIcon("EXAMPLE_ENG.Core", NodeCheckMode.CheckTrue));
            // An unknown key is reported as NodeNotFound rather than raising an exception.
            Assert.Equal(NodeOperationError.NodeNotFound, tree.SetNodeText("EXAMPLE_ENG.None", "None"));
        }

        [Fact]
        public void DialogSearchDir_ShownGoesToTheStartDirectoryOnce()
        {
            // "/" is the only drive here; expanding it fails under MONO_IOMAP ("/\\"), which the tree
            // reports in a message box, closed here as a user would.
            int selections = 0;
            // Each 200 ms tick closes every open message box, found by its form type name, and
            // counts it; a message box runs its own message loop, so the timer keeps ticking while
            // it is open.
            int messages = 0;
            Timer closer = new Timer { Interval = 200 };
            closer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    messages++;
                    box.Close();
                }
            };
            // The start directory is set before Show, since showing the dialog is what moves the
            // tree to it.
            using (DialogSearchDir dialog = new DialogSearchDir { ShowDirectory = "/" })
            {
                dialog.ControlTreeviewFolder1.SelectionChanged += (node, text, path) => selections++;
                closer.Start();
                dialog.Show();
                // One pass of pending messages lets the dialog load and select its start
                // directory.
                Application.DoEvents();
                // Stopped before the checks, so no later box is closed or counted.
                closer.Stop();
                Assert.Equal("/", dialog.ReturnedDirectory);
                dialog.Close();
            }

            // Exactly one selection change proves the tree went to the start directory once, and
            // exactly one box the single expansion error.
            Assert.Equal(1, selections);
            Assert.Equal(1, messages);
        }
    }
}
