/*
 * Runs a fixed number of single PLC scan cycles on a dedicated thread, counting finished cycles
 * and recomputing Remainder from that count. Start resets the count and launches the thread, while
 * Cancel sets a flag that SingleScan.ScanOnce polls and then waits up to 20 seconds for the thread
 * to end.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Welrator.PlcSim.VplcApi.Scan;

internal class CountBoundedExecution : INotifyPropertyChanged
{
    private readonly SimulationRuntimeEvents Events;

    private readonly long Length;
    private readonly SimulationRuntime Runtime;

    /// <summary>
    /// Passed by reference into ScanOnce, so a write made by Cancel is seen inside its wait loop.
    /// </summary>
    private bool CancelScan;
    private long ScanCount;
    private Thread? ScanThread;

    private readonly CurrentOperatingMode Mode;

    public CountBoundedExecution(SimulationRuntime runtime, long scans, SimulationRuntimeEvents events, CurrentOperatingMode mode)
    {
        Runtime = runtime;
        Events  = events;
        Mode = mode;

        // Remainder starts at the requested count; with 5 scans and 2 finished, UpdateRemainder
        // gives 3.
        Remainder = Length = scans;
    }

    public long Remainder { get; private set; }

    public event PropertyChangedEventHandler? PropertyChanged;

    public void Start()
    {
        CancelScan = false;
        Interlocked.Exchange(ref ScanCount, 0L);

        ScanThread = new Thread(Scan);
        ScanThread.Start();
    }

    private void Scan()
    {
        using (SingleScan scan = new SingleScan(Runtime, Events, Mode))
        {
            scan.Begin();

            while (ScanCount < Length)
            {
                // ScanOnce returns false when cancelled, so ScanCount holds only cycles that
                // actually completed.
                if (!scan.ScanOnce(ref CancelScan))
                    break;

                Interlocked.Increment(ref ScanCount);
                // Recomputed off the scan thread so the next cycle is not delayed; the call after
                // the loop sets the final value.
                Task.Run(UpdateRemainder);
            }
        }

        UpdateRemainder();
    }

    private void UpdateRemainder()
    {
        // Clamped so the result never drops below zero.
        Remainder = Math.Max(0L, Length - Interlocked.Read(ref ScanCount));
    }

    public void Cancel()
    {
        CancelScan = true;
        ScanThread!.Join(TimeSpan.FromSeconds(20));
    }
}
