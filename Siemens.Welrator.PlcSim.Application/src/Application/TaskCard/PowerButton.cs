/*
 * Power toggle button that shows the CPU's power state from a FullViewService as an on, off or
 * clock icon. A click sends the CpuCommand.TogglePower command and disables the button. State is
 * refreshed when the service reports CompactIsBusy or CpuIsPoweredOn changes, and once more by a
 * one-shot timer 3 seconds after the click; the button stays disabled for as long as the service
 * reports busy. All updates are marshalled onto the UI thread through the given
 * ISynchronizeInvoke.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.Common.Util;


namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    internal class PowerButton : CustomIconButton
    {
        public PowerButton(FullViewService fullView, ISynchronizeInvoke synchronize, ICommandProcessor command)
            :base(Off)
        {
            FullView = fullView;
            Synchronize = synchronize;

            Command = command;

            // The timer is created without a due time, so it stays idle until PreventRapidClicks
            // arms it. Its callback runs on a thread-pool thread.
            DelayedRefresh = new System.Threading.Timer(_ => UpdateState());

            Click += TogglePower;

            FullView.PropertyChanged += OnPropertyChanged;
        }

        private static readonly Icon On = new Icon(Resources.ICO_PLCSIM_Tbon, new System.Drawing.Size(16, 16));
        private static readonly Icon Off = new Icon(Resources.ICO_PLCSIM_Tboff, new System.Drawing.Size(16, 16));
        private static readonly Icon Busy = new Icon(Resources.ICO_HMI_GraTbClock, new System.Drawing.Size(16, 16));

        private readonly ICommandProcessor Command;
        private readonly FullViewService FullView;
        private readonly ISynchronizeInvoke Synchronize; // for updating UI
        private readonly System.Threading.Timer DelayedRefresh;

        private void TogglePower(object sender, EventArgs e)
        {
            if (!Enabled)
                return;

            PreventRapidClicks();
            Command.Execute("CpuCommand.TogglePower");
        }

        private void PreventRapidClicks()
        {
            Enabled = false;
            // Due in 3000 ms with period -1, so UpdateState runs exactly once per arming. A
            // power-state change arriving sooner can re-enable the button earlier.
            DelayedRefresh.Change(3000, -1);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                FullView.PropertyChanged -= OnPropertyChanged;
                    
            base.Dispose(disposing);
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(FullViewService.CompactIsBusy):
                case nameof(FullViewService.CpuIsPoweredOn):
                    UpdateState();
                    break;
            }
        }

        private void UpdateState()
        {
            if (Synchronize.InvokeRequired)
            {
                Synchronize.BeginInvoke(new Action(UpdateState), null);
                return;
            }

            var busy = FullView.CompactIsBusy;
            Enabled = !busy;
            // Busy takes priority over the power state: with CompactIsBusy true, the button is
            // disabled and shows the clock icon whatever CpuIsPoweredOn says.
            if (busy)
            {
                SetIcon(Busy);
            }
            else
            {
                SetIcon(FullView.CpuIsPoweredOn ? On : Off);
            }
        }
    }
}
