/*
 * Controls freezing, unfreezing and bounded runs of the simulation runtime, limited either by a
 * scan count or by a time span. Each RunFor overload first cancels any bounded run, zeroes the
 * other limit, then creates the matching execution object and copies its Remainder into
 * CountRemaining or TimeRemaining from its PropertyChanged handler. IsRunningBoundedScan turns
 * false when both remaining values are zero or when the run is cancelled.
 */
using System;
using System.ComponentModel;

namespace Siemens.Welrator.PlcSim.VplcApi.Scan;

internal class ScanControl : INotifyPropertyChanged
{
    private readonly SimulationRuntimeEvents Events;
    private readonly CurrentOperatingMode OperatingMode;
    private readonly SimulationRuntime Runtime;
    private CountBoundedExecution? CountedScan;
    private TimeBoundedExecution?  TimedScan;

    public ScanControl(SimulationRuntime runtime, CurrentOperatingMode operatingMode, SimulationRuntimeEvents events)
    {
        Runtime       = runtime;
        OperatingMode = operatingMode;
        Events        = events;
    }

    public TimeSpan TimeRemaining { get; private set; } = TimeSpan.Zero;

    public long CountRemaining { get; private set; }

    public bool IsRunningBoundedScan { get; private set; }

    public event PropertyChangedEventHandler? PropertyChanged;

    public void Freeze()
    {
        Runtime.Scan_Freeze();
        CancelBoundedScan();
    }

    private void CancelBoundedScan()
    {
        // Cancels and disposes the timed run, then cancels the counted run and keeps its
        // unfinished cycle count as CountRemaining, or 0 when no counted run exists.
        TimedScan?.Cancel();
        TimedScan?.Dispose();

        CountedScan?.Cancel();
        CountRemaining = CountedScan?.Remainder ?? 0;

        IsRunningBoundedScan = false;
    }

    public void RunFor(long scans)
    {
        CancelBoundedScan();

        TimeRemaining        = TimeSpan.Zero;
        CountRemaining = scans;
        IsRunningBoundedScan = true;

        CountedScan                               = new CountBoundedExecution(Runtime, scans, Events, OperatingMode);
        CountedScan.PropertyChanged += (_, _) =>
        {
            // Reads the field at event time, not a captured local, so it refers to whichever
            // counted run is current.
            CountRemaining = CountedScan.Remainder;
            UpdateCompletionStatus();
        };
        CountedScan.Start();
    }

    private void UpdateCompletionStatus()
    {
        // Both limits must be exhausted, and since each RunFor zeroes the other limit, the active
        // one alone decides.
        if (CountRemaining == 0 && TimeRemaining == TimeSpan.Zero)
        {
            IsRunningBoundedScan = false;
        }
    }

    public void RunFor(TimeSpan time)
    {
        CancelBoundedScan();

        CountRemaining = 0;
        // A timed run starts with CountRemaining at zero so only TimeRemaining governs completion.
        TimeRemaining        = time;
        IsRunningBoundedScan = true;

        TimedScan                    = new TimeBoundedExecution(Runtime, time, OperatingMode, Events);
        TimedScan.PropertyChanged += (_, _) =>
        {
            TimeRemaining = TimedScan.Remainder;
            UpdateCompletionStatus();
        };
        TimedScan.Start();
    }

    public void Unfreeze()
    {
        // Any bounded run is cancelled before the runtime resumes free scanning.
        CancelBoundedScan();
        Runtime.Scan_Unfreeze();
    }
}
