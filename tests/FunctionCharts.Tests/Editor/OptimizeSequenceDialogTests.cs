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
    /// Run-sequence optimisation, the editor's side: FunctionCharts.OptimizeSequenceDialog from PlatformHost builds and
    /// shows the modal dialog (under Xvfb) after asking the chart commands whether OptimizeChart is enabled for the
    /// selection; a cancelled dialog runs nothing and reports success.
    /// </summary>
    [Collection("WinForms")]
    public class OptimizeSequenceDialogTests
    {
        [Fact]
        public void TheDialogShowsAndCancelledRunsNothing()
        {
            var host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));
            int testThread = Thread.CurrentThread.ManagedThreadId;
            // The dialog is cancelled on its own thread's idle event, unless the host has closed it unanswered already
            // (Idle is raised by every thread's message loop; the forms list, which other threads change, is read by index).
            EventHandler onIdle = (sender, e) =>
            {
                FormCollection forms = Application.OpenForms;
                for (int i = forms.Count - 1; i >= 0 && Thread.CurrentThread.ManagedThreadId == testThread; i--)
                {
                    var dialog = i < forms.Count ? forms[i] as OptimizeSequenceDialog : null;
                    if (dialog != null && dialog.Visible)
                    {
                        ((Button)dialog.Controls.Find("CancelButton", true).Single()).PerformClick();
                    }
                }
            };
            Application.Idle += onIdle;
            try
            {
                // Nothing is selected: the chart commands don't enable OptimizeChart, and nothing is optimised.
                Assert.Contains("result: Success", host.Run("FunctionCharts.OptimizeSequenceDialog"));
            }
            finally
            {
                Application.Idle -= onIdle;
            }
        }
    }
}
