/*
 * Derives run and stop availability and mirrored CPU state from FullViewService, and forwards
 * operating-mode requests to the current compact connection. The constructor subscribes to
 * FullViewService.PropertyChanged, so these properties only change after the service reports a
 * change.
 */
using System.ComponentModel;
using PlcSim.Interproc;
using Siemens.Welrator.PlcSim.BL.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.UI;
using PropertyChanged;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public class OperatingModeController : INotifyPropertyChanged
    {
        private readonly Common.Compact Compact;
        private readonly FullViewService FullView;
        private readonly SimulationNotConfiguredError NotConfiguredError;


        public OperatingModeController(FullViewService fullView, SimulationNotConfiguredError notConfiguredError, Common.Compact compact)
        {
            this.RegisterSingleton();
            FullView = fullView;
            NotConfiguredError = notConfiguredError;
            Compact = compact;
            FullView.PropertyChanged += OnFullViewChanged;
        }

        public CpuOperatingMode CurrentMode { get; private set; }
        public bool CanRun { get; private set; }
        public bool CanStop { get; private set; }
        public bool CpuIsPoweredOn { get; private set; }
        public bool IsResettingMemory { get; private set; }
        public bool IsScanPaused { get; private set; }
        public bool IsBoundedScanRunning { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void PauseScan()
        {
            Compact.Current.FreezeScan();
        }

        /// <summary>
        /// Every property is recomputed on any change notification, whichever property name was
        /// reported.
        /// </summary>
        private void OnFullViewChanged(object sender, PropertyChangedEventArgs e)
        {
            CpuIsPoweredOn = FullView.CpuIsPoweredOn;
            // CanRun and CanStop are both false while the CPU is powered off. While it is powered
            // on, exactly one of them is true. For example, a CPU that is powered on and stopped
            // gives CanRun true and CanStop false.
            CanRun = !FullView.CpuOperatingMode.IsRunning() && FullView.CpuIsPoweredOn;
            CanStop = FullView.CpuOperatingMode.IsRunning() && FullView.CpuIsPoweredOn;
            CurrentMode = FullView.CpuOperatingMode;
            IsResettingMemory = FullView.IsResettingMemory;
            IsScanPaused = FullView.CpuIsPaused;
            IsBoundedScanRunning = FullView.IsBoundedScanRunning;
        }

        public void Run()
        {
            if (!FullView.CpuIsConfigured)
            {
                NotConfiguredError.Show();
                return;
            }
            // A frozen scan is unfrozen before the run request, so the CPU is not left paused
            // after it switches to run.
            if (FullView.CpuIsPaused)
                Compact.Current.UnfreezeScan();
            Compact.Current.RequestCpuRunMode();
        }

        public void Stop()
        {
            // Run and Stop both show the not-configured error and send nothing when the CPU is
            // unconfigured.
            if (!FullView.CpuIsConfigured)
            {
                NotConfiguredError.Show();
                return;
            }
            Compact.Current.RequestCpuStopMode();
        }

        /// <summary>
        /// Unlike Run and Stop, this sends the memory reset without checking whether the CPU is
        /// configured.
        /// </summary>
        public void ResetMemory()
        {
            Compact.Current.Mres();
        }
    }
}
