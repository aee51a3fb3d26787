/*
 * Public playback state, returned by GetSequenceState and sent through SequenceStateChanged.
 */
namespace Siemens.Welrator.PlcSim.VplcApi.Sequence
{
    public enum SequenceState
    {
        Stopped,
        Running,
        Paused
    }
}
