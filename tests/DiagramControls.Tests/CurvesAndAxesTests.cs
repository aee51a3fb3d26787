using System;
using System.Drawing;
using System.Threading;
using Siemens.Automation.Edd.BaseUI.Controls.DiagramControl;
using Xunit;

namespace DiagramControls.Tests
{
    public class CurvesAndAxesTests
    {
        private static readonly DateTime Start = new DateTime(2024, 1, 1, 12, 0, 0);

        private static CurveDiagramControl ChartWith(params CurveDiagramItem[] curves)
        {
            CurveDiagramControl chart = new CurveDiagramControl("Chart", new Font(FontFamily.GenericSansSerif, 8), ChartType.Static);
            chart.Size = new Size(900, 600);
            AxisControl values = new AxisControl("y", Positioning.Left, "Value", 0, 100);
            DateTimeAxisControl time = new DateTimeAxisControl("t", Positioning.Bottom, "Time", true, Start, TimeSpan.FromMinutes(10), "", Extension.Medium);
            foreach (CurveDiagramItem curve in curves)
                chart.AddCurve(curve, time, values);
            return chart;
        }

        [Fact]
        public void CurvesShareRegisteredAxesAndPointsRespectCapacityAndHandling()
        {
            CurveDiagramItem capped = new CurveDiagramItem("capped", "Capped", Color.Red);
            capped.Capacity = 2;
            CurveDiagramItem fixedX = new CurveDiagramItem("fixed", "Fixed", Color.Blue);
            fixedX.HandlingXValues = Handling.Read;
            using (CurveDiagramControl chart = ChartWith(capped, fixedX))
            {
                for (int i = 0; i < 3; i++)
                    chart.SetNewCurveValue("capped", Start.AddMinutes(i), i);
                chart.SetNewCurveValue("fixed", Start, 5.0);
                chart.SetNewCurveValue("unknown", Start, 5.0);

                Assert.Equal(Start.AddMinutes(1), capped.GetXValue(1));
                Assert.Null(capped.GetXValue(2));
                Assert.Null(fixedX.GetXValue(0));

                // A capacity below the stored count is ignored.
                capped.Capacity = 1;
                Assert.Equal(2, capped.Capacity);

                // Unequal x and y lengths leave the stored data as it was.
                chart.UpdateCurveData("capped", new[] { Start }, new[] { 1.0, 2.0 });
                Assert.Equal(Start.AddMinutes(1), capped.GetXValue(1));
            }
        }

        [Fact]
        public void DoubleCurveUpdateWithoutUpperBoundKeepsTheNewData()
        {
            CurveDiagramItem curve = new CurveDiagramItem("c", "C", Color.Red);
            using (CurveDiagramControl chart = new CurveDiagramControl("Chart", new Font(FontFamily.GenericSansSerif, 8), ChartType.Static))
            {
                chart.AddCurve(curve, new AxisControl("x", Positioning.Bottom, "X", 0, 10), new AxisControl("y", Positioning.Left, "Y", 0, 100));
                chart.UpdateCurveData("c", new[] { 1.0, 2.0 }, new[] { 10.0, 20.0 }, null, 0);
                Assert.Equal(2.0, curve.GetXValue(1));
                Assert.Equal(20.0, curve.GetYValue(1));
            }
        }

        [Fact]
        public void ValueAxisZoomsByATenthAndRefusesEmptyOrInvertedRanges()
        {
            AxisControl axis = new AxisControl("y", Positioning.Left, "Value", 0, 10);
            axis.Size = new Size(60, 300);

            axis.ZoomIn();
            Assert.Equal(1.0, axis.MinValue, 6);
            Assert.Equal(9.0, axis.MaxValue, 6);
            axis.ZoomOut();
            Assert.Equal(0.2, axis.MinValue, 6);
            Assert.Equal(9.8, axis.MaxValue, 6);

            axis.SetMinMaxValue(5, 5.0005);
            axis.SetMinMaxValue(8, 2);
            axis.MinValue = 20;
            axis.MaxValue = -5;
            Assert.Equal(0.2, axis.MinValue, 6);
            Assert.Equal(9.8, axis.MaxValue, 6);
        }

        [Fact]
        public void LogarithmicAxisZoomsInDecadesAndNeedsPositiveMinimum()
        {
            AxisControl zeroBased = new AxisControl("a", Positioning.Left, "A", 0, 100);
            zeroBased.AxisMode = Mode.Logarithmic;
            Assert.Equal(Mode.Linear, zeroBased.AxisMode);

            AxisControl axis = new AxisControl("b", Positioning.Left, "B", 1, 100);
            axis.Size = new Size(60, 300);
            axis.AxisMode = Mode.Logarithmic;
            Assert.Equal(1.0, axis.MinValue, 6);
            Assert.Equal(100.0, axis.MaxValue, 6);
            axis.ZoomOut();
            Assert.Equal(Math.Pow(10, -0.2), axis.MinValue, 6);
            Assert.Equal(Math.Pow(10, 2.2), axis.MaxValue, 6);
        }

        [Fact]
        public void InitInTheAxisCurrentModeKeepsTheGivenRange()
        {
            AxisControl linear = new AxisControl("a", Positioning.Left, "A", 0, 10);
            linear.Size = new Size(60, 300);
            linear.Init("a", Positioning.Left, "A", true, 0, 30, "", "", Mode.Linear);
            Assert.Equal(0.0, linear.MinValue, 6);
            Assert.Equal(30.0, linear.MaxValue, 6);

            AxisControl logarithmic = new AxisControl("b", Positioning.Left, "B", 1, 100);
            logarithmic.Size = new Size(60, 300);
            logarithmic.AxisMode = Mode.Logarithmic;
            logarithmic.Init("b", Positioning.Left, "B", true, 10, 1000, "", "", Mode.Logarithmic);
            Assert.Equal(Mode.Logarithmic, logarithmic.AxisMode);
            Assert.Equal(10.0, logarithmic.MinValue, 6);
            Assert.Equal(1000.0, logarithmic.MaxValue, 6);
        }

        [Fact]
        public void HorizontalLogarithmicAxisWithAStepOfSeveralDecadesBuildsItsTicks()
        {
            AxisControl axis = new AxisControl("x", Positioning.Bottom, "X", 1, 100);
            axis.Size = new Size(300, 60);
            // A hang must fail the test, not the run: the axis is switched on a background thread.
            Thread worker = new Thread(() => axis.AxisMode = Mode.Logarithmic) { IsBackground = true };
            worker.Start();
            Assert.True(worker.Join(3000));
            Assert.Equal(Mode.Logarithmic, axis.AxisMode);
        }

        [Fact]
        public void TimeSpanAxisMapsAPositionMoreThan25DaysIn()
        {
            TimeSpanAxisControl axis = new TimeSpanAxisControl("t", Positioning.Bottom, "T", true, TimeSpan.Zero, TimeSpan.FromDays(60), "", "", Extension.Medium, Mode.Linear);
            axis.Size = new Size(600, 60);
            axis.setMinMaxValue(TimeSpan.Zero, TimeSpan.FromDays(60));
            TimeSpan value = axis.GetValueAtPosition(axis.GetPositionAtValue(TimeSpan.FromDays(40)));
            Assert.InRange(value.TotalDays, 39.9, 40.1);
        }

        [Fact]
        public void DateTimeAxisZoomInTrimsATenthOfTheRangeAtEachEnd()
        {
            DateTimeAxisControl axis = new DateTimeAxisControl("t", Positioning.Bottom, "Time", true, Start, TimeSpan.FromMinutes(10), "", Extension.Medium);
            axis.Size = new Size(600, 60);
            axis.ZoomIn();
            Assert.Equal(Start.AddMinutes(1), axis.MinValue);
            Assert.Equal(Start.AddMinutes(9), axis.MaxValue);
            Assert.Equal(TimeSpan.FromMinutes(8), axis.AxisRange);
        }

        [Fact]
        public void LimitLedRedrawnOnAValueUpdateReleasesThePreviousBitmap()
        {
            ValueDiagramItem item = new ValueDiagramItem(1.0, 0.0, 10.0, "h", "High", Color.Empty, ValueItemType.HighLimit, "", false, "");
            // Limit is internal to the controls assembly.
            Type limitType = typeof(ValueDiagramItem).Assembly.GetType("Siemens.Automation.Edd.BaseUI.Controls.DiagramControl.Limit");
            object limit = Activator.CreateInstance(limitType, item);
            limitType.GetMethod("createLED").Invoke(limit, new object[] { 20, 20 });
            Bitmap first = (Bitmap)limitType.GetMethod("getLED").Invoke(limit, null);

            item.updateItem(5.0, Start);

            Bitmap second = (Bitmap)limitType.GetMethod("getLED").Invoke(limit, null);
            Assert.Equal(24, second.Width);
            Assert.Throws<ArgumentException>(() => first.Width);
        }
    }
}
