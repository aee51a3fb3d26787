/*
 * PAUSE operator button: it shows as pressed while the scan is paused and can be used only while
 * the CPU is powered on and in RUN mode.
 */
using Siemens.Welrator.PlcSim.BusinessLogic;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    internal class PauseButton : OperatorPanelButton
    {
        public PauseButton(OperatingModeController controller)
            : base(controller, "PAUSE", RelevantProperties)
        { }

        protected override bool IsPressed => Controller.IsScanPaused;

        protected override bool IsEnabled => Controller.CpuIsPoweredOn && (Controller.CurrentMode == global::PlcSim.Interproc.CpuOperatingMode.CPU_OPERATING_MODE_RUN);

        private static string[] RelevantProperties => new[] {nameof(Controller.CpuIsPoweredOn), nameof(Controller.IsScanPaused), nameof(Controller.CurrentMode), nameof(Controller.IsBoundedScanRunning)};

        protected override void OnClick()
        {
            // A running bounded scan is always paused; otherwise a click toggles between paused
            // and running.
            if (Controller.IsBoundedScanRunning)
                Controller.PauseScan();
            else if (Controller.IsScanPaused)
                Controller.Run();
                else Controller.PauseScan();
            
        }
    }
}
