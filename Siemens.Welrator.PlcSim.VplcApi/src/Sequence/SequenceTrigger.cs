/*
 * Wraps a manual-reset event that starts signalled; clearing it makes Wait block until
 * SetReadyFlag, and once set it stays set for every waiter.
 */
using System.Threading;

namespace Siemens.Welrator.PlcSim.VplcApi.Sequence;

internal class SequenceTrigger
{
    public static readonly SequenceTrigger Default = new SequenceTrigger();

    private readonly ManualResetEvent Proceed = new ManualResetEvent(true);

    public void SetReadyFlag()
    {
        Proceed.Set();
    }

    public void ClearReadyFlag()
    {
        Proceed.Reset();
    }

    public bool Wait(int timeoutMs)
    {
        // True if the flag is set, false when the timeout passes first; a timeout of 0 only tests
        // the flag.
        return Proceed.WaitOne(timeoutMs);
    }
}
