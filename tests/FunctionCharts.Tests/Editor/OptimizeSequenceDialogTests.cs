using System;
using System.IO;
using System.Linq;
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
    public class OptimizeSequenceDialogTests
    {
        [Fact]
        public void TheDialogOffersTheChartsOnlyWhereTheChartCommandsWouldOptimiseAndCancelRunsNothing()
        {
            var host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));
            OptimizeSequenceDialog shown = null;
            bool chartsOffered = true;
            int selection = -1;
            EventHandler onIdle = (sender, e) =>
            {
                OptimizeSequenceDialog dialog = Application.OpenForms.OfType<OptimizeSequenceDialog>().FirstOrDefault(d => d.Visible);
                if (dialog != null && shown == null)
                {
                    shown = dialog;
                    chartsOffered = dialog.ChartsEnable;
                    selection = dialog.RadioSelection;
                    ((Button)dialog.Controls.Find("CancelButton", true).Single()).PerformClick();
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
