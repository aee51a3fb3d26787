/*
 * Display side of an SFC status panel. Setters push the state, the step control mode, the option
 * flags, the sequence texts, the startup state and the error and prompt indicators, and the Enable
 * calls switch command availability on or off. Every query in ISfcStateProvider has a setter here
 * with the same value type, so a panel can be refreshed from a provider.
 */
namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
	/// Summary description for ISfcPanel.
	/// </summary>
	public interface ISfcPanel
	{
		void SetState(SfcStateGlobals.State state);
		void SetStepControlMode(SfcStateGlobals.StepControlMode actMode);
		void SetCommandOutput(bool cmdOutput);
		void SetCyclicOperation(bool cyclic);
		void SetTimeMonitoring(bool monitor);
		void SetSequence(string text);
		void SetStoppedSequence(string text);
		void SetHandMode(bool handMode);
		void SetContinousModeState(bool state);
		void SetReadyToCompleteState(bool state);
		void SetASStartup(SfcStateGlobals.ASStartupState state);
		void SetInterconnectionError(bool error);
		void SetOperatorError(bool error);
		void SetStepError(bool error);
		void SetOperatorPrompt(bool prompt);
		void EnableAcknowledge(bool enable);
		void EnableLock(bool enable);
		void EnableStart(bool enable);
		void EnablePause(bool enable);
		void EnableContinue(bool enable);
		void EnableCancel(bool enable);
		void EnableTerminate(bool enable);
		void EnableStop(bool enable);
		void EnableRestart(bool enable);
		void EnableReset(bool enable);
		void EnableError(bool enable);
		void SetLockMode(bool locked);
	}
}
