/*
 * Recorder states; Stopped is 0, so it is the default value.
 */
namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceRecorder;

public enum RecordingState
{
	Stopped,
	Paused,
	Recording
}
