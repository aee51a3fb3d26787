/*
 * Tests that drive the difference viewer the way a user does. Each test writes exchange files
 * through Exchange, gets the viewer and its first viewer info from a UIServiceProvider, and hosts
 * the viewer's control on a shown Form. It then calls Show with file references to both files.
 * Buttons are found by name among every tool strip in the control tree and clicked, and
 * Application.DoEvents lets the viewer handle what each click queued. Only then are the tree's
 * selected node and the four-column attribute list read. Differences collects every step the
 * viewer offers as "node status attribute|A|B".
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.UI.Interfaces;
using Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer;
using Xunit;

namespace AutomationInterface.Tests
{
    public class DifferenceViewerTests
    {
        /// <summary>
        /// Yields the control first and then its descendants depth first, each parent before its
        /// children, through recursion in SelectMany; it is internal because Exchange uses it to
        /// search dialogs as well.
        /// </summary>
        internal static IEnumerable<Control> All(Control control)
        {
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));
        }

        private static void Click(Control viewer, string button)
        {
            // Single throws when no tool strip item, or more than one, carries this name, so a
            // renamed or duplicated button fails the test here instead of clicking something else.
            All(viewer).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Name == button).PerformClick();
            // Pumps the message queue so the selection change or file write the click started has
            // happened before the caller asserts.
            Application.DoEvents();
        }

        private static string Selected(Control viewer)
        {
            // Expects exactly one TreeView in the viewer; returns null when no node is selected.
            TreeNode node = All(viewer).OfType<TreeView>().Single().SelectedNode;
            return node == null ? null : node.Text;
        }

        /// <summary>Two objects compared in the viewer, stepping through the differences, importing A into B.</summary>
        [Fact]
        public void ViewerComparesStepsThroughDifferencesAndImports()
        {
            // A and B share Motor=1 and differ in Pump's value (2 against 5); Valve exists only in
            // A and Fan only in B, so three differences are expected: Pump, Valve and Fan.
            string a = Exchange.WriteFile("ViewerA.xml", "plant", "Motor=1", "Pump=2", "Valve=3");
            string b = Exchange.WriteFile("ViewerB.xml", "plant", "Motor=1", "Pump=5", "Fan=4");
            UIServiceProvider provider = new UIServiceProvider();
            ViewerInfo viewerInfo = ((IViewerInfoCollection)provider.GetService(typeof(IViewerInfoCollection))).ViewerInfos.First();
            IDifferenceViewer viewer = (IDifferenceViewer)provider.GetService(typeof(IDifferenceViewer));
            using (Form form = new Form())
            {
                form.Controls.Add(viewer.Control);
                form.Show();
                Assert.Equal(ResultCode.OK, viewer.Show(viewerInfo, Exchange.FileReference(a), Exchange.FileReference(b), new DataExchangeModel(), 0, true));
                Application.DoEvents();
                Assert.Equal("Default", viewerInfo.Name);
                // The merged tree under the first root lists A's blocks in A's order, followed by
                // the block only B has.
                Assert.Equal(new[] { "Motor", "Pump", "Valve", "Fan" }, All(viewer.Control).OfType<TreeView>().Single().Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

                Click(viewer.Control, "nextDiff");
                Assert.Equal("Pump", Selected(viewer.Control));
                // The attribute list is told apart from other list views by its four columns; the
                // first three sub items of its first row are the attribute name, A's value and B's
                // value.
                ListView attributes = All(viewer.Control).OfType<ListView>().First(l => l.Columns.Count == 4);
                Assert.Equal(new[] { "Value", "2", "5" }, attributes.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(3).Select(s => s.Text));
                // lastDiff goes to Fan, prevDiff steps back to Valve, and firstDiff lands on Pump,
                // not Motor, because the identical Motor is no difference.
                Click(viewer.Control, "lastDiff");
                Assert.Equal("Fan", Selected(viewer.Control));
                Click(viewer.Control, "prevDiff");
                Assert.Equal("Valve", Selected(viewer.Control));
                Click(viewer.Control, "firstDiff");
                Assert.Equal("Pump", Selected(viewer.Control));

                // With Pump selected, the import into B leaves B's blocks ending in Valve after
                // its own Fan, so the object missing in B is appended rather than put at A's
                // position; bToA likewise appends Fan to A.
                Click(viewer.Control, "aToB");
                Assert.Equal(new[] { "Motor", "Pump", "Fan", "Valve" }, Exchange.Blocks(b));
                Click(viewer.Control, "bToA");
                Assert.Equal(new[] { "Motor", "Pump", "Valve", "Fan" }, Exchange.Blocks(a));
                Click(viewer.Control, "closeButton");
            }
            // Exchange points APPDATA into its per-process folder, so the settings file the viewer
            // keeps is looked for there after the viewer was closed.
            Assert.True(File.Exists(Path.Combine(Exchange.Folder, "AppData", "Siemens", "AutomationInterface", "DiffViewSettings.xml")));
        }

        /// <summary>
        /// A pin's connections (an output to two inputs) pair in their order, each once: a file compared with its copy shows
        /// no difference; with a copy that has one more branch on that output, only that branch, additional in B.
        /// </summary>
        [Fact]
        public void AFanOutComparesIdentical_ABranchOnlyInBIsAdditionalInB()
        {
            string a = FanOut("FanOutA.xml", "S2", "S3");
            Assert.Empty(Differences(a, FanOut("FanOutCopy.xml", "S2", "S3")));
            // The extra sink on S4 is the only difference: node OutputAssignment, status
            // AdditionalInB, attribute Sink with an empty A value and B's "/Plant.S4.IN".
            Assert.Equal(new[] { "OutputAssignment AdditionalInB Sink||/Plant.S4.IN" }, Differences(a, FanOut("FanOutMore.xml", "S2", "S3", "S4")));
        }

        /// <summary>A difference on a node that has children (a program's comment): the step selects that node, not its first child.</summary>
        [Fact]
        public void AStepToADifferenceOnANodeWithChildrenSelectsThatNode()
        {
            // The two files differ only in the program's comment ("plant" against "line"), so the
            // single difference is on Plant itself, which has Motor as a child.
            Assert.Equal(new[] { "Plant Different Comment|plant|line" }, Differences(Exchange.WriteFile("CommentA.xml", "plant", "Motor=1"), Exchange.WriteFile("CommentB.xml", "line", "Motor=1")));
        }

        /// <summary>An exchange file of one program whose block S1's output is connected to the inputs of the blocks named.</summary>
        private static string FanOut(string name, params string[] blocks)
        {
            // For ("S2", "S3") the file holds Program Plant, Block S1, Pin OUT and two
            // OutputAssignment entries with Sink "/Plant.S2.IN" and "/Plant.S3.IN", in the order
            // the blocks are given.
            string file = Path.Combine(Exchange.Folder, name);
            new XElement("AutomationInterface", new XAttribute("Model", "FunctionCharts"), new XAttribute("Version", "1.0"),
                ControllerChartTests.Level("Program", "Plant", "", ControllerChartTests.Level("Block", "S1", "", ControllerChartTests.Level("Pin", "OUT", "",
                    blocks.Select(b => ControllerChartTests.Level("OutputAssignment", "OutputAssignment", "", ControllerChartTests.Attribute("Sink", "/Plant." + b + ".IN"))))))).Save(file);
            return file;
        }

        /// <summary>The differences the viewer steps through, each "node status attribute|A|B".</summary>
        private static List<string> Differences(string a, string b)
        {
            UIServiceProvider provider = new UIServiceProvider();
            IDifferenceViewer viewer = (IDifferenceViewer)provider.GetService(typeof(IDifferenceViewer));
            var differences = new List<string>();
            using (Form form = new Form())
            {
                form.Controls.Add(viewer.Control);
                form.Show();
                Assert.Equal(ResultCode.OK, viewer.Show(((IViewerInfoCollection)provider.GetService(typeof(IViewerInfoCollection))).ViewerInfos.First(), Exchange.FileReference(a), Exchange.FileReference(b), new DataExchangeModel(), 0, true));
                Application.DoEvents();
                // The items are gathered once; Enabled is read from these same items on every loop
                // pass.
                ToolStripItem[] items = All(viewer.Control).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).ToArray();
                // The first pass clicks firstDiff and every later pass nextDiff, until that button
                // is disabled; with no difference firstDiff is already disabled and the list stays
                // empty.
                for (string step = "firstDiff"; items.Single(i => i.Name == step).Enabled; step = "nextDiff")
                {
                    Click(viewer.Control, step);
                    // 076 draws each status with the status image of its number
                    var node = (Siemens.AutomationInterface.UI.Private.DifferenceViewer.DiffTreeNode)All(viewer.Control).OfType<TreeView>().Single().SelectedNode;
                    // The status image index is turned back into the DifferenceStatus name; the A
                    // and B columns are joined by "|", so an empty A value gives "Sink||…".
                    differences.Add(node.Text + " " + (DifferenceStatus)node.StatusImageIndex + " " + string.Join("|", All(viewer.Control).OfType<ListView>().First(l => l.Columns.Count == 4).Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(3).Select(i => i.Text)));
                }
                Click(viewer.Control, "closeButton");
            }
            return differences;
        }
    }
}
