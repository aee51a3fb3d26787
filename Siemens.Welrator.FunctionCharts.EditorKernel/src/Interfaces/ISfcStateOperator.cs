/*
 * Receives operator input: changes to the step control mode and to the command output, cyclic
 * operation and time monitoring options, plus clicks on Hand, Auto and each command that ISfcPanel
 * can enable.
 */
namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Summary description for ISfcStateOperator.
	/// </summary>
	public interface ISfcStateOperator
	{
		void StepControlModeChanged(SfcStateGlobals.StepControlMode newMode);
		void CommandOutputChanged(bool cmdOutput);
		void CyclicOperationChanged(bool cyclicOperation);
		void TimeMonitoringChanged(bool timeMonitoring);
		void HandClicked();
		void AutoClicked();
		void AcknowledgeClicked();
		void LockClicked();
		void StartClicked();
		void PauseClicked();
		void ContinueClicked();
		void CancelClicked();
		void TerminateClicked();
		void StopClicked();
		void RestartClicked();
		void ResetClicked();
		void ErrorClicked();
	}
}
