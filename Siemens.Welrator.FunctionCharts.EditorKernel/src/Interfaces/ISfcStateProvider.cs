/*
 * Query side of the SFC status. It returns the state, the step control mode, the option flags, the
 * sequence texts, the startup state, the error and prompt flags, whether each command is enabled,
 * and the lock state. Each query matches an ISfcPanel setter by value type, so its result can be
 * handed over one to one.
 */
using Siemens.Welrator.FunctionCharts.EditorKernel;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
	/// <summary>
   /// Summary description for ISfcStateProvider.
	/// </summary>
   public interface ISfcStateProvider
	{
		SfcStateGlobals.StepControlMode GetStepControlMode();
		bool GetCommandOutput();
		bool GetCyclicOperation();
		bool GetTimeMonitoring();
		SfcStateGlobals.State GetState();
		string GetSequenceText();
		string GetStoppedSequenceText();
		bool HandModeActive();
		bool GetContinousModeState();
		bool ReadyToCompleteState();
		SfcStateGlobals.ASStartupState GetASStartupState();
		bool HasInterconnectionError();
		bool HasOperatorError();
		bool HasStepError();
		bool HasOperatorPrompt();
		bool EnableAcknowledge();
		bool EnableLock();
		bool EnableStart();
		bool EnablePause();
		bool EnableContinue();
		bool EnableCancel();
		bool EnableTerminate();
		bool EnableStop();
		bool EnableRestart();
		bool EnableReset();
		bool EnableError();
		bool IsLocked();
	}
}
