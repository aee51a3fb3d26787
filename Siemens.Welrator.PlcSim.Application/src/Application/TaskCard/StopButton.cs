/*
 * Operator panel button for the STOP mode. It shows as pressed while the controller's mode is STOP
 * and is enabled only while the CPU is powered on. A click calls Controller.Stop().
 */
using System.Runtime.CompilerServices;
using Siemens.Welrator.PlcSim.BusinessLogic;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
	internal class StopButton : OperatorPanelButton
	{
		public StopButton(OperatingModeController controller) : base(controller, "STOP", RelevantProperties)
		{
		}
		protected override bool IsPressed => Controller.CurrentMode == global::PlcSim.Interproc.CpuOperatingMode.CPU_OPERATING_MODE_STOP;
		protected override bool IsEnabled => Controller.CpuIsPoweredOn;
		/// <summary>
		/// These name the two controller properties that IsPressed and IsEnabled read. Each access
		/// builds a new array.
		/// </summary>
		private static string[] RelevantProperties => new[]{ "CpuIsPoweredOn", "CurrentMode" };
		protected override void OnClick()
		{
			Controller.Stop();
		}
	}
}
