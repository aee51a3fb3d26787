/*
 * RUN operator button: it can be used while the CPU is powered on, shows as pressed when the CPU
 * is in RUN mode and the scan is not paused, and asks the controller to run when clicked.
 */
using Siemens.Welrator.PlcSim.BusinessLogic;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    internal class RunButton : OperatorPanelButton
    {
        public RunButton(OperatingModeController controller)
            : base(controller, "RUN", RelevantProperties)
        { }

        /// <summary>
        /// A change to any of these controller properties refreshes the button through the base
        /// class binding.
        /// </summary>
        private static string[] RelevantProperties => new[] { nameof(Controller.CpuIsPoweredOn), nameof(Controller.IsScanPaused), nameof(Controller.CurrentMode), nameof(Controller.IsBoundedScanRunning) };

        protected override bool IsPressed => !Controller.IsScanPaused && Controller.CurrentMode == global::PlcSim.Interproc.CpuOperatingMode.CPU_OPERATING_MODE_RUN;

        protected override bool IsEnabled => Controller.CpuIsPoweredOn;
        protected override void OnClick()
        {
            Controller.Run();
        }
    }
}
