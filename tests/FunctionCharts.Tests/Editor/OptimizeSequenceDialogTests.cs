using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.Editor;
using Xunit;

namespace FunctionCharts.Tests.Editor
{
    /// <summary>
    /// Run-sequence optimisation, the editor's side: FunctionCharts.OptimizeSequenceDialog from PlatformHost shows the
    /// modal dialog (under Xvfb), which offers "selected charts" only where the chart commands enable OptimizeChart for
    /// the selection (here none); cancelling runs nothing and reports success.
    /// </summary>
    [Collection("WinForms")]
    public class OptimizeSequenceDialogTests
    {
        [Fact]
        public void TheDialogOffersTheChartsOnlyWhereTheChartCommandsWouldOptimiseAndCancelRunsNothing()
        {
            var host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));
            OptimizeSequenceDialog shown = null;
            bool chartsOffered = true;
            int selection = -1;
            int testThread = Thread.CurrentThread.ManagedThreadId;
            EventHandler onIdle = (sender, e) =>
            {
                // Idle is raised by every thread's message loop (other tests' windows too): the dialog is answered on its
                // own thread, and the forms list, which those threads change, is read by index.
                FormCollection forms = Application.OpenForms;
                for (int i = forms.Count - 1; i >= 0 && shown == null && Thread.CurrentThread.ManagedThreadId == testThread; i--)
                {
                    var dialog = i < forms.Count ? forms[i] as OptimizeSequenceDialog : null;
                    if (dialog != null && dialog.Visible)
                    {
                        shown = dialog;
                        chartsOffered = dialog.ChartsEnable;
                        selection = dialog.RadioSelection;
                        ((Button)dialog.Controls.Find("CancelButton", true).Single()).PerformClick();
                    }
                }
            };
            Application.Idle += onIdle;
            string output;
            try
            {
                // Nothing is selected: the chart commands don't enable OptimizeChart.
                output = host.Run("FunctionCharts.OptimizeSequenceDialog");
            }
            finally
            {
                Application.Idle -= onIdle;
            }
            Assert.True(shown != null, output);
            Assert.False(chartsOffered);
            Assert.Equal((int)OptimizeSequenceDialog.OptimizationType.OptimizeAll, selection);
            Assert.Contains("result: Success", output);
        }
    }
}
