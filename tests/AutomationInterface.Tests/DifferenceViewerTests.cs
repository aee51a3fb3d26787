using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.UI.Interfaces;
using Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer;
using Xunit;

namespace AutomationInterface.Tests
{
    public class DifferenceViewerTests
    {
        internal static IEnumerable<Control> All(Control control)
        {
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));
        }

        private static void Click(Control viewer, string button)
        {
            All(viewer).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Name == button).PerformClick();
            Application.DoEvents();
        }

        private static string Selected(Control viewer)
        {
            TreeNode node = All(viewer).OfType<TreeView>().Single().SelectedNode;
            return node == null ? null : node.Text;
        }

        /// <summary>Job 3: two objects compared in the viewer, stepping through the differences, importing A into B.</summary>
        [Fact]
        public void ViewerComparesStepsThroughDifferencesAndImports()
        {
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
                Assert.Equal(new[] { "Motor", "Pump", "Valve", "Fan" }, All(viewer.Control).OfType<TreeView>().Single().Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

                Click(viewer.Control, "nextDiff");
                Assert.Equal("Pump", Selected(viewer.Control));
                ListView attributes = All(viewer.Control).OfType<ListView>().First(l => l.Columns.Count == 4);
                Assert.Equal(new[] { "Value", "2", "5" }, attributes.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(3).Select(s => s.Text));
                Click(viewer.Control, "lastDiff");
                Assert.Equal("Fan", Selected(viewer.Control));
                Click(viewer.Control, "prevDiff");
                Assert.Equal("Valve", Selected(viewer.Control));
                Click(viewer.Control, "firstDiff");
                Assert.Equal("Pump", Selected(viewer.Control));

                Click(viewer.Control, "aToB");
                Assert.Equal(new[] { "Motor", "Pump", "Fan", "Valve" }, Exchange.Blocks(b));
                Click(viewer.Control, "bToA");
                Assert.Equal(new[] { "Motor", "Pump", "Valve", "Fan" }, Exchange.Blocks(a));
                Click(viewer.Control, "closeButton");
            }
            Assert.True(File.Exists(Path.Combine(Exchange.Folder, "AppData", "Siemens", "AutomationInterface", "DiffViewSettings.xml")));
        }
    }
}
