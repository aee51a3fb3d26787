/*
 * Plays a sorted list of timed entries against the simulation runtime, driven by SequenceClock
 * ticks. On each tick while not paused it executes every entry whose time lies before the current
 * execution time, moving ExecutionPointer past it, then writes input bits for square-wave edges
 * from SignalGenerator. An entry either starts a signal generator or writes a value to a
 * peripheral input or a tag. Play, Pause, Stop and SetTime forward to the clock, with Play and
 * SetTime also repositioning the pointer.
 */
using System;

namespace Siemens.Welrator.PlcSim.VplcApi.Sequence;

internal class Sequence
{
    private readonly SequenceClock Clock;
    private readonly SequenceConfiguration Config;
    private readonly SimulationRuntime Runtime;
    private readonly SignalGenerator Signal;
    private readonly SequenceTrigger Trigger;

    /// <summary>
    /// Index into Config.Content of the next entry not yet executed in the current repetition;
    /// because Content is sorted by time, every entry before it has run.
    /// </summary>
    private int ExecutionPointer;

    public event Action<SequenceState> StateChanged = _ => { };

    public Sequence(SequenceConfiguration config, SimulationRuntime runtime)
    {
        Config = config;
        Runtime = runtime;
        Trigger = new SequenceTrigger();
        Clock = new SequenceClock(config, Trigger);

        // the sequenceClock thread reports SequenceClockState
        // which sequence translates into generic sequenceState
        Clock.StateChanged += _ => StateChanged(GetState());

        Clock.Tick += OnTick;

        Signal = new SignalGenerator();
    }

    public bool IsRepeating
    {
        get => Clock.IsRepeat;
        set => Clock.IsRepeat = value;
    }

    public SequenceState GetState()
    {
        // Run_Wait, where the clock waits for the trigger, is reported as Running like Run.
        switch (Clock.State)
        {
            case SequenceClockState.Stop:
                return SequenceState.Stopped;
            case SequenceClockState.Run_Wait:
                return SequenceState.Running;
            case SequenceClockState.Run:
                return SequenceState.Running;
            case SequenceClockState.Pause:
                return SequenceState.Paused;
            default:
                throw new ArgumentOutOfRangeException("Clock.State");
        }
    }

    private void OnTick(BaseTime baseLastTick, BaseTime baseNow, SequenceExecutionTime executionNow)
    {
        // Paused ticks, such as the one SetTime raises, execute no entries and produce no edges.
        if (GetState() == SequenceState.Paused)
            return;

        // We need to perform two tasks:
        // - generate SignalEdge, that is change the bit on a regular interval as configured

        // - execute SequenceEntry, where Entry's timepoint is >=  last execution's timepoint (per execution time repetition)

        if (executionNow.Time == TimeSpan.Zero && ExecutionPointer > 0)
            ExecuteOnClockWraparound(baseNow);

        // Strictly less than: with 0.5 ms steps, an entry at 1.0 ms is not run at the tick
        // reaching 1.0 ms but at the one reaching 1.5 ms.
        while (ExecutionPointer < Config.Content.Count && Config.Content[ExecutionPointer].Time < executionNow.Time)
        {
            Execute(baseNow, Config.Content[ExecutionPointer]);
            ExecutionPointer += 1;
        }

        // Edges use the continuous base time, so a signal keeps its phase across repetitions and
        // across SetTime.
        foreach (var e in
            Signal.GetEdges(baseLastTick, baseNow))
            Runtime.SetInputBit(e.Address, e.Value);
    }

    /// <summary>
    /// Called when execution time wraps to zero at a repetition boundary: runs every entry still
    /// pending in the finished repetition, including those at the end time, then rewinds the
    /// pointer for the next one.
    /// </summary>
    private void ExecuteOnClockWraparound(BaseTime baseTime)
    {
        while (ExecutionPointer < Config.Content.Count)
        {
            Execute(baseTime, Config.Content[ExecutionPointer]);
            ExecutionPointer += 1;
        }

        ExecutionPointer = 0;
    }

    private void Execute(BaseTime baseTime, SequenceEntry e)
    {
        var content = e.Value;

        // The bit is set high at once because Sample at zero elapsed time is high, so GetEdges
        // reports no edge for the start.
        if (e.Type == SequenceEntry.Kind.StartSignalGenerator)
        {
            Signal.Begin(content, baseTime);
            Runtime.SetInputBit(content.Address, 1);
        }
        else
        {
            // values might conflict with generated signal
            SetValue(content);
        }
    }

    private void SetValue(Types.ProcessValue value)
    {
        var addr = value.Address;
        // Stops any generator on the same input bit so a later tick does not overwrite the written
        // value.
        Signal.StopConflictingSignals(addr);
        // Only peripheral input addresses are written as inputs, booleans from the first value
        // byte; every other address goes through the tag path.
        if (addr.IsPeripheral && addr.Area == Types.RuntimeArea.Input)
        {
            if (addr.IsBool)
                Runtime.SetInputBit(value.Address, value.Value[0]);
            else
                Runtime.SetInput(value);
        }
        else
        {
            Runtime.SetTagValue(value);
        }
    }

    public void Play()
    {
        // rewind on start
        if (Clock.State == SequenceClockState.Stop) ExecutionPointer = 0;

        Clock.Start();
    }

    public void Stop()
    {
        Clock.Stop();
    }

    public void Pause()
    {
        Clock.Pause();
    }

    public void SetTime(SequenceExecutionTime newTime)
    {
        Clock.SetTime(newTime);

        // reset execution pointer
        ExecutionPointer = 0;

        // skirt over events previous to selected time
        while ((ExecutionPointer < Config.Content.Count)
               && (Config.Content[ExecutionPointer].Time < newTime.Time))
            ExecutionPointer += 1;
    }

    /// <summary>
    /// Clearing the ready flag makes a run starting at time zero, or a repeat without a set
    /// trigger, hold in Run_Wait until the flag is set again.
    /// </summary>
    public void WaitForTrigger(bool isWaiting)
    {
        if (isWaiting)
            Trigger.ClearReadyFlag();
        else
            Trigger.SetReadyFlag();
    }

    public SequenceExecutionTime GetTime()
    {
        return Clock.ExecutionTime;
    }
}
