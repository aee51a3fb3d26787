using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.FrameApplication;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.Openness;
using Siemens.MC.Drives.Dcc.Openness.Roles;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Xunit;

namespace FunctionCharts.Tests.Editor
{
    /// <summary>
    /// A chart editor on a chart of the DCC target system. Through PlatformHost a new chart on a drive object
    /// (FunctionCharts.AddNewChart, the portal's NewChartDlc) is offered only where the target system accepts it, and
    /// SinamicsTarget.ValidateSystem asks the licence, which the licence stand-in refuses; opening a chart asks the same.
    /// Behind the check, the chart is created and opened as NewChartDlc.CreateChart and EsEditorSnapIns.OpenEditor do it
    /// after the grant (the chart editor view of EditorViews.xml, shown in an editor frame group, initialised with the
    /// chart's logic).
    /// </summary>
    [Collection("WinForms")]
    public class ChartEditorTests
    {
        private readonly PlatformHost.Host m_Host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));

        public ChartEditorTests() => m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_1 driveObjects:strings=Servo_1");

        [Fact]
        public void ANewChartOnADriveObjectEndsInTheLicenceMessage()
        {
            string output = m_Host.Run("FunctionCharts.AddNewChart @Drive_1/Servo_1");
            Assert.Contains("result: Failed", output);
            Assert.Contains("No valid licence for SINAMICS DCC", output);
            Assert.DoesNotContain("tree:", output);
        }

        [Fact]
        public void BehindTheLicence_ANewChartOpensInTheChartEditorOverTheKernel()
        {
            IDomainObject body = NewChart().GetLinkedObject(DomainObjectIds.Program.Relations.Body);
            var chartLogic = Tools.GetService<IChartLogic>(body);
            // CanBeOpened, once the target system has accepted the chart, unlocks an unprotected chart.
            ((IChartAccessControl)chartLogic).GrantAccess();

            IEditorFrameGroup group = ((IViewManager)m_Host.WorkingContext.DlcManager.Load("Siemens.Automation.FrameApplication.ViewManager")).CreateEditorFrameGroup();
            group.BeginInit();
            var editor = (IEsEditorInit)((IViewFrame)group.Show("Siemens.Welrator.FunctionCharts.Editor.EsEditor", body)).View;
            editor.Init(chartLogic, null, group);
            group.EndInit();
            editor.Initialized();

            Assert.Same(chartLogic, editor.ChartLogic);
            // The chart editor shows the new chart (its first partition, between its margins) in the CFC editor kernel (018).
            CfcEditor cfc = Controls((Control)editor).OfType<CfcEditor>().Single();
            Assert.True(cfc.Visible && cfc.FindForm() != null);
            var shown = cfc.Editor.GetAccessibilityObject();
            Assert.Equal("Chart_1", shown.Name);
            Assert.Equal(new[] { "Margin-0-L", "Margin-0-R" }, Enumerable.Range(0, shown.GetChildCount()).Select(i => shown.GetChild(i).Name));
            group.Close();
        }

        /// <summary>
        /// The zoom box's presets on a new chart that is relatively taller than its editor: page width fits the chart's
        /// width, page height its height, whole page and best fit the whole chart.
        /// </summary>
        [Fact]
        public void BehindTheLicence_TheZoomPresetsFitTheChartToItsEditor()
        {
            IDomainObject program = NewChart();
            EsEditor editor = Open(program.GetLinkedObject(DomainObjectIds.Program.Relations.Body), out IChartLogic chartLogic, out IEditorFrameGroup group).ParentEditor;
            var converter = ((Siemens.Automation.FrameApplication.WindowManager.ZoomControl.ZoomControlAdapter)editor.GetPropertyAdapter()).ZoomTypeConverter;
            // the chart's size at zoom 1
            SizeF chart = new SizeF(editor.View.Width / editor.View.GetZoom(), editor.View.Height / editor.View.GetZoom());
            Assert.True(chart.Height / editor.Height > chart.Width / editor.Width);
            SizeF At(Siemens.Automation.Basics.PredefinedZoomFactor preset)
            {
                float zoom = (float)converter.ConvertFrom(preset);
                return new SizeF(chart.Width * zoom, chart.Height * zoom);
            }

            Assert.Equal(editor.Width, At(Siemens.Automation.Basics.PredefinedZoomFactor.PageWidth).Width, 2);
            Assert.True(At(Siemens.Automation.Basics.PredefinedZoomFactor.PageWidth).Height > editor.Height);
            Assert.Equal(editor.Height, At(Siemens.Automation.Basics.PredefinedZoomFactor.PageHeight).Height, 2);
            Assert.Equal(editor.Height, At(Siemens.Automation.Basics.PredefinedZoomFactor.WholePage).Height, 2);
            Assert.True(At(Siemens.Automation.Basics.PredefinedZoomFactor.WholePage).Width < editor.Width);
            Assert.Equal(At(Siemens.Automation.Basics.PredefinedZoomFactor.WholePage), At(Siemens.Automation.Basics.PredefinedZoomFactor.BestFit));
            // picked in the zoom box: the adapter takes the preset's value and the view zooms to it
            float pageWidth = (float)converter.ConvertFrom(Siemens.Automation.Basics.PredefinedZoomFactor.PageWidth);
            editor.GetPropertyAdapter().PropertyValue = pageWidth;
            Assert.Equal(pageWidth, editor.View.GetZoom(), 2);
            group.Close();
        }

        /// <summary>
        /// The goto data flow command on a chart, as a chart's grid sends it (no target of its own), is taken and run by the
        /// chart snap-in; it finds no location here to go to and reports success.
        /// </summary>
        [Fact]
        public void GotoDataFlowOnAChartIsRunByTheChartSnapIn()
        {
            IDomainObject program = NewChart();
            var processor = (CommandProcessor)m_Host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            ICommand command = processor.CreateCommand("FunctionCharts.GotoDataFlow", new System.Collections.ArrayList { program });
            Assert.Equal(CommandReturnCodes.Succeeded, processor.Execute(command).CommandResult.ReturnCode);
        }

        /// <summary>An SFC insert command whose insert fails (a jump right of a step with no next element) leaves no compound operation open on the frame.</summary>
        [Fact]
        public void AFailedSfcInsertClosesItsCompoundOperation()
        {
            var frame = (IFunctionChartsFrame)m_Host.WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.FunctionChartsFrame");
            IDomainObject program = NewChart();
            IDomainObject body = program.GetLinkedObject(DomainObjectIds.Program.Relations.Body);
            var sfc = new Siemens.Welrator.FunctionCharts.EditorLogic.ELSfc(body, m_Host.WorkingContext, null);
            var step = new Siemens.Welrator.FunctionCharts.EditorLogic.ELStep(null, body, 0, null);
            var processor = (CommandProcessor)m_Host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            ICommand command = processor.CreateCommand("FunctionCharts.CmdInsertJump", new System.Collections.ArrayList { step },
                new Siemens.Automation.Basics.NameObjectCollection { { "ClickLocation", new ClickLocation(ClickArea.CenterRight) }, { "Repeat", 1 } }, sfc);

            // The product's test mode: a compound operation without the persistence's notifications (the stand-in has none).
            Siemens.Welrator.FunctionCharts.Logic.AdvancedServices.Configuration.TestEnvironmentMode = true;
            try
            {
                Assert.Equal(CommandReturnCodes.Failed, sfc.Execute(command).ReturnCode);
                Assert.Throws<InvalidOperationException>(() => frame.CommitCompoundOperation("ELSfc"));
            }
            finally
            {
                Siemens.Welrator.FunctionCharts.Logic.AdvancedServices.Configuration.TestEnvironmentMode = false;
            }
        }

        /// <summary>
        /// Job 11: a DCC chart with blocks and a wire (made through DCC's chart role behind the licence) opens in the chart
        /// editor and is edited there: blocks inserted from the used-instructions palette and from DCC's instruction
        /// library, an output connected to an input in the kernel's connect mode, a block moved by a drag, deleted with
        /// Common.Delete and the delete undone.
        /// </summary>
        [Fact]
        public void BehindTheLicence_ADccChartWithBlocksIsEditedInTheChartEditor()
        {
            var factory = Siemens.Automation.Basics.Extensions.BasicsExtensions.GetService<CompoundFactory>(ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(m_Host.WorkingContext, m_Host.Find("Drive_1/Servo_1")));
            var chart = (ChartRole)Dcc(new ChartContainerRole(new ChartContainerAvailabilityProxy(factory.CreateDriveObject(m_Host.Find("Drive_1/Servo_1"), null)), m_Host.WorkingContext),
                "Common.Create", "AggregationName", "Charts", "Initializer", new Dictionary<string, object> { ["Name"] = "Ramp" }).ReturnValue;
            RoleBase Block(string type) => (RoleBase)Dcc(chart, "Common.Create", "AggregationName", "Blocks", "Initializer", new Dictionary<string, object> { ["BlockType"] = type }).ReturnValue;
            RoleBase PinRole(RoleBase block, int index) => block.GetRelatedObjects(new[] { "Pins" }, null, null, null, BrowsableCollectionBehavior.Default).Cast<RoleBase>().ElementAt(index);
            RoleBase add = Block("ADD"), limiter = Block("LIM");
            Dcc(PinRole(add, 2), "Openness.Connect", "Parameters", new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("partner", PinRole(limiter, 0)) });
            var ramp = (UChart)chart.DccObject;

            CfcEditor cfc = Open(ramp.CfcBody, out IChartLogic chartLogic, out IEditorFrameGroup group);
            IEditorKernelBase kernel = cfc.Editor;
            ITestObject Shown(string name) => Children(kernel.GetAccessibilityObject()).FirstOrDefault(b => Children(b).Select(c => c.Name + "=" + c.Value).ToList().Contains("FunctionCharts.Name=" + name));
            Rectangle Pin(string block, string pin) => Children(Shown(block)).First(c => c.Name == pin).Bounds;
            Point Row(string block, string pin) => new Point(Pin(block, pin).X + Pin(block, pin).Width / 2, Pin(block, pin).Y + Pin(block, pin).Height / 2);
            IEL El(string name) => cfc.LogObject.GetChildren().First(e => e.GetAttribute<string>("FunctionCharts.Name", false) == name);
            int Wired(string block, string pin) => ((UBlockPin)ramp.Blocks.Single(b => b.Name == block).Pins.Single(p => p.Name == pin)).Connections.Count();
            Assert.NotNull(Shown("add_1"));
            Assert.NotNull(Shown("lim_1"));
            // placed and routed on opening: the wire runs from ADD's output row down to LIM's input row
            Rectangle wire = Children(kernel.GetAccessibilityObject()).Single(w => w.Name.StartsWith("Wire_")).Bounds;
            Assert.Equal((Pin("add_1", "Y").Top, Pin("lim_1", "X").Bottom), (wire.Top, wire.Bottom));

            // Insert: the used ADD from the used-instructions palette (as its double click does), MUL from DCC's instruction
            // library (as its palette's Enter key does: the type's copy data dropped on the chart through the editor)
            Assert.True(cfc.CreateControlFromClipboardSource(chartLogic.GetUsedElements().Single(e => e.Id == "ADD")));
            var clipboard = (IClipboardService)m_Host.WorkingContext.DlcManager.Load(ClipboardUtility.ClipboardDlcId);
            IFormatterCache cache = clipboard.CreateFormatterCache(Operation.Copy);
            ramp.UChartContainer.DcbTypeCatalog.LibBlockGridCollection.OfType<DcbLibFamily>().SelectMany(f => f.DcbTypes).First(t => t.Name == "MUL").ProvideCopyData(cache, false);
            var chartObject = (IDomainObject)chartLogic.GetService(typeof(IDomainObject));
            ((IClipboardTarget)((IServiceProvider)cfc.ParentEditor).GetService(typeof(IClipboardTarget))).DoDragDrop(chartObject, chartObject,
                new DragEventArgs(cache.SharedDataObject, 0, -1, -1, DragDropEffects.Copy, DragDropEffects.Copy), cache, PasteBehaviour.Copy, MouseButton.Property, null);
            Pump(300);
            Assert.NotNull(Shown("add_2"));
            Assert.NotNull(Shown("mul_1"));

            // Connect: C on the output's row, then the input
            Mouse(kernel, Row("add_2", "Y"));
            kernel.DoKeyUp(new KeyEventArgs(Keys.C));
            Mouse(kernel, Row("mul_1", "X1"));
            Assert.Equal(1, Wired("mul_1", "X1"));
            Assert.Equal(2, Children(kernel.GetAccessibilityObject()).Count(w => w.Name.StartsWith("Wire_")));

            // Move: the drag's data, as the system's drag and drop carries it, dropped at another place of the chart
            cfc.GetClipboardObject(new List<IEL> { El("add_1") }, out IDataObject dragged, out DragDropEffects effects, Keys.None);
            var drop = new ExtendedDragEventArgs(900, 600, effects, dragged, effects, 1, Keys.None);
            kernel.DoDragEnter(drop);
            kernel.DoDragOver(drop);
            kernel.DoDragDrop(drop);
            Pump(300);
            Assert.Equal(new[] { "add_1", "lim_1", "add_2", "mul_1" }, ramp.Blocks.Select(b => b.Name));
            Assert.Equal(new Point(900, 602), Shown("add_1").Bounds.Location);

            // Delete of a block whose input is wired (Common.Delete, as the kernel's delete sends it), then undo: the block
            // comes back with its wire, in the chart's logic and in the editor (the restored block is selected: its grips have no name)
            cfc.DeleteObjects(new List<IEL> { El("mul_1") });
            Pump(300);
            Assert.Null(Shown("mul_1"));
            Assert.Single(Children(kernel.GetAccessibilityObject()), w => w.Name.StartsWith("Wire_"));
            Assert.Contains("result: Success", m_Host.Run("Application.Undo"));
            Pump(300);
            Assert.NotNull(Shown("mul_1"));
            Assert.Equal(1, Wired("mul_1", "X1"));
            Assert.Equal(2, Children(kernel.GetAccessibilityObject()).Count(w => w.Name?.StartsWith("Wire_") == true));
            group.Close();
        }

        /// <summary>A program tab's settings file with two property pages gives two pages, each with its own header and layout.</summary>
        [Fact]
        public void ProgramTabSettingsWithTwoPropertyPagesGiveTwoPages()
        {
            const string xml = "<SettingViews>"
                + "<PropertyPage><HeaderName>General</HeaderName><PropertyPageLayout>General.xml</PropertyPageLayout></PropertyPage>"
                + "<PropertyPage><HeaderName>Attributes</HeaderName><PropertyPageLayout>Attributes.xml</PropertyPageLayout></PropertyPage>"
                + "</SettingViews>";
            var pages = new List<SettingsEntry>();
            Assert.True(new ReadSettingsXmlFile(new OneFileSet(xml), "Tab.xml").ReadFromConfigSection(pages));
            Assert.Equal(new[] { "General", "Attributes" }, pages.Select(p => p.HeaderName));
            Assert.Equal(new[] { "General.xml" }, pages[0].PropertyPageLayout);
        }

        /// <summary>The host reads a property page view's Control more than once: it keeps its one property view.</summary>
        [Fact]
        public void APropertyPageViewKeepsItsControlsWhenItsControlIsReadAgain()
        {
            IView view = new PropertyPageViewControl(false);
            Control control = view.Control;
            Assert.Same(control, view.Control);
            Assert.Single(control.Controls.OfType<Siemens.Automation.Basics.DataBinding.PropertyView>());
            control.Dispose();
        }

        /// <summary>The chart opened as EsEditorSnapIns.OpenEditor opens it once the target system has accepted it.</summary>
        /// <summary>A new CFC chart "Chart_1" on the drive object's resource of the DCC target (made behind the licence).</summary>
        private IDomainObject NewChart()
        {
            var frame = (IFunctionChartsFrame)m_Host.WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.FunctionChartsFrame");
            IDomainObject resource = frame.CreateResource(m_Host.Find("Drive_1/Servo_1"), "SinamicsTarget", null).Object;
            ICreationResult created = resource.GetLinkedObject(DomainObjectIds.Resource.Relations.Declarations).CreateChild(
                new OrganizationUnitParams(DomainObjectIds.Program.Type) { [DomainObjectIds.Program.Attributes.Name] = "Chart_1", Body = new ObjectParams(DomainObjectIds.Cfc.Type) });
            Assert.True(created.IsOK, created.ToString());
            return created.Object;
        }

        private CfcEditor Open(IDomainObject body, out IChartLogic chartLogic, out IEditorFrameGroup group)
        {
            chartLogic = Tools.GetService<IChartLogic>(body);
            ((IChartAccessControl)chartLogic).GrantAccess();
            group = ((IViewManager)m_Host.WorkingContext.DlcManager.Load("Siemens.Automation.FrameApplication.ViewManager")).CreateEditorFrameGroup();
            group.BeginInit();
            var editor = (IEsEditorInit)((IViewFrame)group.Show("Siemens.Welrator.FunctionCharts.Editor.EsEditor", body)).View;
            editor.Init(chartLogic, null, group);
            group.EndInit();
            editor.Initialized();
            Pump(500);
            return Controls((Control)editor).OfType<CfcEditor>().Single();
        }

        private CommandResult Dcc(RoleBase role, string commandId, params object[] arguments)
        {
            var processor = (CommandProcessor)m_Host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var named = new Siemens.Automation.Basics.NameObjectCollection { { "AccessRights", new Siemens.Automation.CommonServices.AccessControl.AccessControlResult(Siemens.Automation.CommonServices.AccessControl.AccessRight.Modify) } };
            for (int i = 0; i < arguments.Length; i += 2)
            {
                named.Add((string)arguments[i], arguments[i + 1]);
            }
            ICommand command = processor.CreateCommand(commandId, new System.Collections.ArrayList { role }, named, (ICommandTarget)m_Host.WorkingContext.DlcManager.Load("Siemens.MC.Drives.Dcc.Openness.DLCs.CommandTarget"));
            command.ContextObject = role;
            return processor.Execute(command).CommandResult;
        }

        private static void Mouse(IEditorKernelBase kernel, Point at)
        {
            var e = new ExtendedMouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0, Keys.None);
            kernel.DoMouseMove(e);
            kernel.DoMouseDown(e);
            kernel.DoMouseUp(e);
            Pump(100);
        }

        private static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        private static IEnumerable<ITestObject> Children(ITestObject parent) => Enumerable.Range(0, Math.Max(0, parent.GetChildCount())).Select(parent.GetChild).Where(c => c != null);

        /// <summary>A target's file set holding one settings file.</summary>
        private sealed class OneFileSet : ITargetFileSet
        {
            private readonly string m_Text;
            public OneFileSet(string text) => m_Text = text;
            public int Count => 1;
            public bool Contains(string file) => true;
            public int GetPriority(string file) => 0;
            public Stream Open(string file) => new MemoryStream(System.Text.Encoding.UTF8.GetBytes(m_Text));
            public IEnumerator<string> GetEnumerator() => new List<string> { "Tab.xml" }.GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
            public void Dispose() { }
        }

        private static IEnumerable<Control> Controls(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
    }
}
