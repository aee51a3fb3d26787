/*
 * Internal sequence clock states; unlike the public SequenceState, this one keeps Run_Wait apart
 * from Run.
 */
namespace Siemens.Welrator.PlcSim.VplcApi.Sequence
{
    internal enum SequenceClockState
    {
        Stop,
        Run_Wait,
        Run,
        Pause
    }
}
