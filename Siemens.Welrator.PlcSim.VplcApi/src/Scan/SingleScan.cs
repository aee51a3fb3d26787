/*
 * Drives the runtime one scan cycle at a time: Begin freezes scanning, requests run mode, pauses
 * half a second and subscribes to end-of-scan events, and each ScanOnce requests one cycle and
 * waits until that event acknowledges it or cancellation is seen. Dispose unsubscribes.
 */
using System;
using System.Threading;

namespace Siemens.Welrator.PlcSim.VplcApi.Scan;

internal class SingleScan : IDisposable
{
    private readonly SimulationRuntimeEvents Events;
    private readonly CurrentOperatingMode Mode;
    private readonly SimulationRuntime Runtime;

    /// <summary>
    /// Incremented per requested cycle and decremented per EndOfScan; zero or below means no cycle
    /// is pending.
    /// </summary>
    private long ActiveScanRequests;

    public SingleScan(SimulationRuntime runtime, SimulationRuntimeEvents events, CurrentOperatingMode mode)
    {
        Runtime = runtime;
        Events  = events;
        Mode    = mode;
    }

    public void Dispose()
    {
        Events.EndOfScan -= AcknowledgeScan;
    }

    public void Begin()
    {
        Runtime.Scan_Freeze();
        Runtime.RequestRunMode();

        Thread.Sleep(500);

        Events.EndOfScan += AcknowledgeScan;
    }

    private void AcknowledgeScan()
    {
        Interlocked.Decrement(ref ActiveScanRequests);
    }

    public bool ScanOnce(ref bool cancel)
    {
        Interlocked.Increment(ref ActiveScanRequests);

        Runtime.Scan_RunOneCycle();

        // Waits in 20 ms slices so the cancel flag is rechecked between them.
        do
        {
            if (cancel)
                return false;
        } while (!SpinWait.SpinUntil(() => Interlocked.Read(ref ActiveScanRequests) <= 0L, TimeSpan.FromMilliseconds(20)));

        return true;
    }
}
