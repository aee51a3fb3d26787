/*
 * Drives a curve chart control without showing it. It registers a value axis and a time axis,
 * binds two curves to them once by axis ids and once by axis objects, and feeds data through both
 * update paths. It then clicks toolbar buttons found by accessible name to zoom. The assertions
 * read the curves' stored points and the axes' new ranges.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Edd.BaseUI.Controls.DiagramControl;
using Xunit;

// Mono's WinForms is not thread-safe: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DiagramControls.Tests
{
    public class CurveDiagramControlTests
    {
        /// <summary>
        /// Searches the nested controls depth first for the first tool-strip item with the given
        /// accessible name and returns null if there is none; the callers then call PerformClick on
        /// the result, which throws a NullReferenceException for a missing button.
        /// </summary>
        private static ToolStripItem FindToolItem(Control root, string accessibleName)
        {
            foreach (Control c in root.Controls)
            {
                ToolStrip strip = c as ToolStrip;
                if (strip != null)
                {
                    ToolStripItem item = strip.Items.Cast<ToolStripItem>().FirstOrDefault(i => i.AccessibleName == accessibleName);
                    if (item != null)
                        return item;
                }
                // Descends into every child, strips included, so a strip nested at any depth is
                // found after the items of the current level.
                ToolStripItem inner = FindToolItem(c, accessibleName);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        // Example: a chart with a value axis and a DateTime axis, two curves, data, a zoom.
        [Fact]
        public void ChartHoldsCurvesDataAndZoomedRanges()
        {
            // No window is shown: the axes' NeueTextBox paints its border through user32 GetDCEx,
            // which Mono lacks.
            using (CurveDiagramControl chart = new CurveDiagramControl("Chart", new Font(FontFamily.GenericSansSerif, 8), ChartType.Static))
            {
                chart.Size = new Size(900, 600);

                DateTime start = new DateTime(2024, 1, 1, 12, 0, 0);
                AxisControl values = new AxisControl("y", Positioning.Left, "Value", 0, 100);
                DateTimeAxisControl time = new DateTimeAxisControl("t", Positioning.Bottom, "Time", true, start, TimeSpan.FromMinutes(10), "", Extension.Medium);
                chart.AddAxis(values);
                chart.AddAxis(time);

                CurveDiagramItem speed = new CurveDiagramItem("speed", "Speed", Color.Red);
                CurveDiagramItem load = new CurveDiagramItem("load", "Load", Color.Blue);
                chart.AddCurve(speed, "t", "y");
                chart.AddCurve(load, time, values);

                // Speed gets its three points from parallel x and y arrays; SetNewCurveValue adds
                // a single point to load, which then sits at index 0.
                chart.UpdateCurveData("speed", new[] { start, start.AddMinutes(1), start.AddMinutes(2) }, new[] { 10.0, 20.0, 30.0 });
                chart.SetNewCurveValue("load", start.AddMinutes(3), 42.0);

                FindToolItem(chart, "CurveDiagramControl.Toolbar.ZoomInVertical").PerformClick();
                FindToolItem(chart, "CurveDiagramControl.Toolbar.ZoomOutHorizontal").PerformClick();

                Assert.Equal(new[] { "speed", "load" }, chart.GetAllCurves().Select(c => c.Id));
                Assert.Equal(start.AddMinutes(2), speed.GetXValue(2));
                Assert.Equal(30.0, speed.GetYValue(2));
                Assert.Equal(start.AddMinutes(3), load.GetXValue(0));
                Assert.Equal(42.0, load.GetYValue(0));
                // Vertical zoom-in on 0..100 trims a tenth, 10, at each end, giving 10..90.
                // Horizontal zoom-out widens the 10-minute time range by a minute at each end, so
                // it starts one minute early and spans 12 minutes.
                Assert.Equal(10.0, values.MinValue, 6);
                Assert.Equal(90.0, values.MaxValue, 6);
                Assert.Equal(start.AddMinutes(-1), time.MinValue);
                Assert.Equal(TimeSpan.FromMinutes(12), time.AxisRange);
            }
        }
    }
}
