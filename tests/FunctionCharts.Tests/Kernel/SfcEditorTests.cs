/*
 * Drives the SFC kernel through ChartWindow on a two-step sequence: clicking the transition
 * selects it, and a click in sequence insert mode adds a transition and a step, checked through
 * the kernel's test objects.
 */
using System.Drawing;
using System.Linq;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Xunit;

namespace FunctionCharts.Tests.Kernel
{
    /// <summary>The SFC editor kernel (018) on its own, in a WinForms window, as 056 uses it.</summary>
    [Collection("WinForms")]
    public class SfcEditorTests
    {
        [Fact]
        public void StepsAreShownSelectedAndInserted()
        {
            var sequencer = new Sequencer("SFC1", 2);
            using (var window = new ChartWindow(sequencer))
            {
                ITestObject sequence = window.Shown("Sequence");
                Assert.Equal(new[] { "S1", "T1", "S2" }, Enumerable.Range(0, sequence.GetChildCount()).Select(i => sequence.GetChild(i).Name));
                Rectangle t1 = sequence.GetChild(1).Bounds;
                // Child bounds are treated as relative to the sequence, so its origin is added:
                // sequence at (10,20) and T1 at (0,40,30,10) give (25,65).
                var onT1 = new Point(sequence.Bounds.X + t1.X + t1.Width / 2, sequence.Bounds.Y + t1.Y + t1.Height / 2);

                window.Mouse(MouseAction.Down, onT1);
                window.Mouse(MouseAction.Up, onT1);
                Assert.Equal(new[] { "T1" }, window.Selection.Select(e => e.Name));

                ((ISfcEditorKernel)window.Kernel).InsertMode = SfcInsertModes.Sequence;
                window.Mouse(MouseAction.Move, onT1);
                window.Mouse(MouseAction.Down, onT1);
                window.Mouse(MouseAction.Up, onT1);
                // Fetched again because the insert changes the shown children.
                sequence = window.Shown("Sequence");
                Assert.Equal(new[] { "S1", "T1", "S2", "T2", "S3" }, Enumerable.Range(0, sequence.GetChildCount()).Select(i => sequence.GetChild(i).Name));
                Assert.True(sequence.GetChild(4).Bounds.Y > sequence.GetChild(2).Bounds.Y);
            }
        }
    }
}
