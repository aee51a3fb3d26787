/*
 * Drives the CFC wiring kernel through ChartWindow and checks what it shows through the kernel's
 * test objects and what it changes in the Chart and the window's log. Most tests build two blocks,
 * ADD and MUL, with ADD.OUT1 wired to MUL.IN1, and vary the parameter layout file: a copy with a
 * section inserted, a file the schema rejects and one that doesn't exist. The asserted bounds put
 * each chart x unit at 10 px and each y unit at 14 px at zoom 1.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Xunit;

namespace FunctionCharts.Tests.Kernel
{
    /// <summary>
    /// The CFC editor kernel (018) on its own, in a WinForms window, as 056 uses it; its parameters
    /// take their layouts from Kernel/Data/Layouts, the blocks the built-in ones.
    /// </summary>
    [Collection("WinForms")]
    public class WiringEditorTests
    {
        /// <summary>
        /// A missing name still yields a path; the Missing.xml case relies on that.
        /// </summary>
        private static string LayoutFile(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Kernel", "Data", "Layouts", name);

        /// <summary>
        /// Integer halves: a 120 by 70 block at (200,140) has its centre at (260,175).
        /// </summary>
        private static Point Center(ITestObject shown) => new Point(shown.Bounds.X + shown.Bounds.Width / 2, shown.Bounds.Y + shown.Bounds.Height / 2);

        /// <summary>
        /// An absolute path, as the copied temp files pass, comes through LayoutFile unchanged,
        /// since Path.Combine restarts at a rooted argument.
        /// </summary>
        private static Chart TwoBlocks(string parameterLayouts = "Parameters.xml")
        {
            var chart = new Chart("Chart1") { ParameterLayouts = LayoutFile(parameterLayouts) };
            var add = chart.AddBlock("ADD", new Point(20, 10), 2, 1);
            var mul = chart.AddBlock("MUL", new Point(60, 30), 2, 1);
            chart.Connect(add, "OUT1", mul, "IN1");
            return chart;
        }

        [Fact]
        public void BlocksArePlacedSelectedMovedAndWired()
        {
            Chart chart = TwoBlocks();
            using (var window = new ChartWindow(chart))
            {
                // ADD at (20,10): 20 × 10 = 200 px and 10 × 14 = 140 px; MUL at (60,30) gives
                // (600,420).
                Assert.Equal(new Rectangle(200, 140, 120, 70), window.Shown("ADD").Bounds);
                Assert.Equal(new Rectangle(600, 420, 120, 70), window.Shown("MUL").Bounds);
                ITestObject wire = window.Shown("Wire_ADD.OUT1-MUL.IN1");
                Assert.Equal(3, wire.GetChildCount());
                // The wire starts at the output pin's left edge and ends at the input pin's right
                // edge.
                Assert.Equal(window.Pin("ADD", "OUT1").Bounds.X, wire.Bounds.X);
                Assert.Equal(window.Pin("MUL", "IN1").Bounds.Right, wire.Bounds.Right);
                Assert.Empty(window.Log);

                Point center = Center(window.Shown("ADD"));
                // A press and release on the block's centre selects it, reported through
                // SelectionChanged.
                window.Mouse(MouseAction.Down, center);
                window.Mouse(MouseAction.Up, center);
                Assert.Equal(new[] { "ADD" }, window.Selection.Select(e => e.Name));
                Assert.True(window.Shown("ADD").State.HasFlag(System.Windows.Forms.AccessibleStates.Selected));

                // The asserted (24,11) and bounds (240,154) match a 40 by 20 px drag taken as 4 x
                // units at 10 px and 1 y unit at 14 px.
                window.Drag(center, new Point(center.X + 40, center.Y + 20));
                Assert.Equal(new Point(24, 11), chart.Children.OfType<El>().First().Attributes["FunctionCharts.Location"]);
                Assert.Equal(new Point(240, 154), window.Shown("ADD").Bounds.Location);
                // The wire is rerouted to follow the moved output pin.
                Assert.Equal(window.Pin("ADD", "OUT1").Bounds.X, window.Shown("Wire_ADD.OUT1-MUL.IN1").Bounds.X);

                // Clicking a pin makes it the active connector; a move and press on another pin
                // then connect the two through CreateConnection, which adds the second wire.
                window.Mouse(MouseAction.Down, Center(window.Pin("ADD", "OUT1")));
                window.Mouse(MouseAction.Up, Center(window.Pin("ADD", "OUT1")));
                Assert.Equal("OUT1", window.ActiveConnector.Name);
                window.Mouse(MouseAction.Move, Center(window.Pin("MUL", "IN2")));
                window.Mouse(MouseAction.Down, Center(window.Pin("MUL", "IN2")));
                Assert.Equal(new[] { "ADD.OUT1-MUL.IN1", "ADD.OUT1-MUL.IN2" }, chart.Wires.Select(w => w.Name));
                Assert.Equal(window.Pin("MUL", "IN2").Bounds.Right, window.Shown("Wire_ADD.OUT1-MUL.IN2").Bounds.Right);
            }
        }

        /// <summary>Find 40: a click on the first of a two-line margin entry's inputs remembers that input, so F2 opens it.</summary>
        [Fact]
        public void F2OpensTheMarginEntrysInputThatWasClicked()
        {
            // TwoLineMargin gives margin entries two lines; the wire to a block of another chart
            // is shown as an entry in the right margin.
            var chart = new Chart("Chart1") { TwoLineMargin = true };
            El add = chart.AddBlock("ADD", new Point(20, 10), 2, 1);
            chart.Connect(add, "OUT1", new Chart("Chart2").AddBlock("MUL", new Point(20, 10), 2, 1), "IN1");
            using (var window = new ChartWindow(chart))
            {
                // the wire's entry in the right margin: the name on its first line, the comment on its second
                Rectangle entry = window.Shown("Margin-0-R").GetChild(0).Bounds;
                // 7 px below the entry's top lies on its first line, the name.
                window.Mouse(MouseAction.Down, new Point(entry.X + 60, entry.Y + 7));
                window.Mouse(MouseAction.Up, new Point(entry.X + 60, entry.Y + 7));
                // Only the key-up is sent; the kernel asks GetInputControl for the Name attribute,
                // which logs the single line asserted.
                window.Kernel.DoKeyUp(new KeyEventArgs(Keys.F2));
                Assert.Equal(new[] { "Input FunctionCharts.Name" }, window.Log);
            }
        }

        [Fact]
        public void ZoomAndMarginsResizeTheChart()
        {
            using (var window = new ChartWindow(TwoBlocks()))
            {
                // The canvas size at zoom 1, as the kernel last set it through SetSize.
                Size size = window.GetSize();
                Point add = Center(window.Shown("ADD"));
                window.Kernel.SetZoom(2f, false);
                // The zoom's resize is deferred work, so the pump comes before the checks.
                window.Pump();
                Assert.Equal(2f, window.Kernel.GetZoom());
                Assert.Equal(new Size(2 * size.Width, 2 * size.Height), window.GetSize());
                // the kernel draws and hit-tests the chart at twice the size now
                window.Mouse(MouseAction.Down, new Point(2 * add.X, 2 * add.Y));
                window.Mouse(MouseAction.Up, new Point(2 * add.X, 2 * add.Y));
                Assert.Equal(new[] { "ADD" }, window.Selection.Select(e => e.Name));

                window.Kernel.SetZoom(1f, false);
                // Zoom is back at 1 first, so the asserted 200 px left margin equals 20 units at
                // 10 px.
                window.Wiring.SetMargingSize(20, 15);
                window.Pump();
                Assert.Equal(200, window.Shown("Margin-0-L").Bounds.Width);
            }
        }

        [Fact]
        public void ARouterSectionWithAConditionBlockAddsNoEmptyEntry()
        {
            // the parameters' layouts with a router section whose only child is a condition block
            string file = Path.Combine(Path.GetTempPath(), "RouterIf.xml");
            // The section goes in after the header's closing tag; the block and wire must come out
            // as with the unmodified file.
            File.WriteAllText(file, File.ReadAllText(LayoutFile("Parameters.xml")).Replace("    </Header>\n",
                "    </Header>\n    <Router><If Condition=\"ShowUnits\"><RoutingElement Type=\"Parameter\"><Items><Item>Pin</Item></Items></RoutingElement></If></Router>\n"));
            using (var window = new ChartWindow(TwoBlocks(file)))
            {
                Assert.Equal(new Rectangle(200, 140, 120, 70), window.Shown("ADD").Bounds);
                Assert.Equal(window.Pin("MUL", "IN1").Bounds.Right, window.Shown("Wire_ADD.OUT1-MUL.IN1").Bounds.Right);
            }
        }

        [Fact]
        public void ALayoutThatNamesAServiceStillGivesItsElement()
        {
            // the input parameters' layout names a service (DLC) in its general part
            string file = Path.Combine(Path.GetTempPath(), "ServiceName.xml");
            // The DLC element goes after the input parameters' base type; the pin must still be
            // found and the wire still end on it.
            File.WriteAllText(file, File.ReadAllText(LayoutFile("Parameters.xml")).Replace("<DefaultType Name=\"InParameter\" /></BaseType>\n",
                "<DefaultType Name=\"InParameter\" /></BaseType>\n    <General><DLC>PinControl</DLC></General>\n"));
            using (var window = new ChartWindow(TwoBlocks(file)))
            {
                Assert.NotNull(window.Pin("MUL", "IN1"));
                Assert.Equal(window.Pin("MUL", "IN1").Bounds.Right, window.Shown("Wire_ADD.OUT1-MUL.IN1").Bounds.Right);
            }
        }

        [Fact]
        public void LayoutsComeFromTheirFileOrFallBackToTheBuiltInOnes()
        {
            // The first log line comes from LogMessage with the Warning level.
            using (var window = new ChartWindow(TwoBlocks("Rejected.xml")))
            {
                // the schema rejects the file: its findings are logged, the parser still reads the layouts
                Assert.Equal("Warning: The layout 'ConnectableIn' does not match its schema:", window.Log.First());
                Assert.Contains(window.Log, line => line.Contains("Inspite of these errors"));
                Assert.NotNull(window.Pin("ADD", "OUT1"));
            }
            using (var window = new ChartWindow(TwoBlocks("Missing.xml")))
            {
                // no such file: the parameters get their built-in layouts, whose pins take no mouse
                Assert.Equal(new Rectangle(200, 140, 120, 70), window.Shown("ADD").Bounds);
                window.Mouse(MouseAction.Down, Center(window.Pin("ADD", "OUT1")));
                Assert.Null(window.ActiveConnector);
            }
        }
    }
}
