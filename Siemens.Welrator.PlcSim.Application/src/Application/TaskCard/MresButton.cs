/*
 * MRES operator button: it shows as pressed while the controller is resetting memory, can be used
 * only while the CPU is powered on, and asks for a memory reset when clicked.
 */
using Siemens.Welrator.PlcSim.BusinessLogic;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    internal class MresButton : OperatorPanelButton
    {
        public MresButton(OperatingModeController controller) : base(controller, "MRES", RelevantProperties) { }

        private static string[] RelevantProperties => new[] { nameof(Controller.IsResettingMemory), nameof(Controller.CpuIsPoweredOn) };

        protected override bool IsPressed => Controller.IsResettingMemory;

        protected override bool IsEnabled => Controller.CpuIsPoweredOn;

        protected override void OnClick()
        {
            Controller.ResetMemory();
        }
    }
}
