using System;
using System.ComponentModel;
using System.Windows.Forms;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    /// <summary>
    /// This control is the text label showing the name of the CPU. 
    /// It observes the CPU name and updates its text on changes.
    /// </summary>
    public sealed class CpuLabelControl : Label
    {
        private readonly CpuName CpuName;

        public CpuLabelControl(CpuName cpuName)
        {
            CpuName = cpuName;
            CpuName.PropertyChanged += UpdateText;
            Text = CpuName.Current;
        }

        /// <summary>
        /// Detaches from CpuName so its event stops calling into this label after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
                CpuName.PropertyChanged -= UpdateText;
                }

        /// <summary>
        /// Adapter for the event, so the parameterless overload can be passed to BeginInvoke as an
        /// Action.
        /// </summary>
        private void UpdateText(object sender, PropertyChangedEventArgs e)
        {
            UpdateText();
        }

        private void UpdateText()
        {
            // The name can change on another thread; BeginInvoke moves the update to the UI thread
            // without blocking the caller.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(UpdateText));
                return;
            }
            Text = CpuName.Current;
        }
    }
}
