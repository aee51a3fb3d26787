/*
 * Advances sequence time in 0.5 ms steps on high-priority background threads and reports each step
 * as base times plus an execution time folded into the sequence length. A start from zero first
 * runs WaitingForTriggerProc, which stays in Run_Wait until the trigger is set and then hands over
 * to ClockRunProcedure, which busy-waits each interval and increments the DualTimeStreamClock.
 * Start, Pause and Stop mostly just set RequestedState; the running thread notices it and
 * publishes it as State. At the end time the clock stops or, when repeating, continues into the
 * next repetition, possibly waiting for the trigger again.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Siemens.Welrator.PlcSim.VplcApi.Sequence;

internal class SequenceClock : IDisposable
{
    /// <summary>
    /// Half a millisecond, 5000 TimeSpan ticks, used as the step size and as the rounding unit in
    /// SetTime.
    /// </summary>
    private static readonly BaseTime ClockTickInterval = new BaseTime(TimeSpan.FromMilliseconds(0.5));

    private readonly SequenceConfiguration Config;
    private readonly DualTimeStreamClock DualTimeClock;

    /// <summary>
    /// Guards ExecutionTime_, which clock threads write and callers such as Sequence.GetTime read.
    /// </summary>
    private readonly object ExecutionTimeLock = new object();
    private readonly SequenceTrigger Trigger;

    private SequenceClockState ActualState_;

    private Thread? ClockRunThread;
    private Thread? WaitingForTriggerThread;

    private SequenceExecutionTime ExecutionTime_;

    public event Action<BaseTime, BaseTime, SequenceExecutionTime> Tick = (_, _, _) => { };

    public event Action<SequenceClockState> StateChanged = _ => { };

    public SequenceClock(SequenceConfiguration config, SequenceTrigger trigger)
    {
        DualTimeClock = new DualTimeStreamClock();
        DualTimeClock.Tick += OnClockTick;

        Config = config;
        Trigger = trigger;
    }

    private void OnClockTick(BaseTime last, BaseTime current, AlternateTime alternateTime)
    {
        ExecutionTime = UpdateExecutionTime(alternateTime);

        Tick(last, current, ExecutionTime);
    }

    /// <summary>
    /// Set by the public control methods and polled by the clock threads, which copy it into State
    /// when it leaves Run.
    /// </summary>
    private SequenceClockState RequestedState { get; set; }

    public SequenceClockState State
    {
        get => ActualState_;
        private set
        {
            if (ActualState_ != value)
            {
                ActualState_ = value;
                // Raised only on an actual change, on the thread that made it.
                StateChanged(ActualState_);
            }
        }
    }

    public bool IsRepeat { get; set; }

    /// <summary>
    /// Requests stop and gives each thread up to a second to observe it.
    /// </summary>
    public void Dispose()
    {
        RequestedState = SequenceClockState.Stop;

        ClockRunThread?.Join(1000);
        WaitingForTriggerThread?.Join(1000);
    }

    private void WaitingForTriggerProc()
    {
        // Waits briefly for a handing-over run thread to finish so the two do not overlap.
        ClockRunThread?.Join(500);

        State = SequenceClockState.Run_Wait;

        bool commandTriggered;

        do
        {
            // Polls every 100 ms so a Pause or Stop request still ends the wait.
            commandTriggered = Trigger.Wait(100);

            if (RequestedState != SequenceClockState.Run)
            {
                State = RequestedState;
                return;
            }
        } while (!commandTriggered);

        // StartThread leaves an existing run thread alone while it is still alive.
        StartThread(ref ClockRunThread, ClockRunProcedure);
    }

    private void ClockRunProcedure()
    {
        WaitingForTriggerThread?.Join(500);

        State = SequenceClockState.Run;

        Stopwatch w = new Stopwatch();
        w.Start();

        while (true)
        {
            if (RequestedState != SequenceClockState.Run)
            {
                State = RequestedState;
                return;
            }

            // Busy-waits because Thread.Sleep works in whole milliseconds, too coarse for a 0.5 ms
            // step; this keeps one core busy while running.
            while (w.Elapsed < ClockTickInterval.Time)
            {
            }

            w.Restart();

            // True on the step reaching the end time. When repeating with the trigger already set,
            // running continues straight into the next repetition; otherwise a waiting thread
            // takes over and this one exits, and without repeat the loop ends.
            if (IncrementClock())
            {
                if (IsRepeat)
                {
                    if (Trigger.Wait(0))
                        continue;

                    StartThread(ref WaitingForTriggerThread, WaitingForTriggerProc);
                    return;
                }

                break;
            }
        }

        // Both are set so a later Start sees Stop and rewinds the clock.
        State           = RequestedState = SequenceClockState.Stop;
    }

    private bool IncrementClock()
    {
        // With end 10 ms and execution time 9.7 ms, 0.3 ms remains, so the last step shrinks to
        // 0.3 ms and time lands exactly on the end, which UpdateExecutionTime folds to zero with
        // one more repetition.
        TimeSpan remainingTime = Config.EndTime.Subtract(ExecutionTime.Time);
        if (remainingTime < TimeSpan.Zero)
            remainingTime = TimeSpan.Zero;

        var interval = ClockTickInterval;

        bool pastEnd = remainingTime <= ClockTickInterval.Time;
        if (pastEnd)
            interval = new BaseTime(remainingTime);

        DualTimeClock.Increment(interval);
        return pastEnd;
    }

    public SequenceExecutionTime ExecutionTime
    {
        get
        {
            lock (ExecutionTimeLock)
                return ExecutionTime_;
        }
        private set
        {
            lock (ExecutionTimeLock)
                ExecutionTime_ = value;
        }
    }

    private SequenceExecutionTime UpdateExecutionTime(AlternateTime alternateTime)
    {
        var t = alternateTime.Time;

        var total = t.Ticks;
        var cycle = Config.EndTime.Ticks;

        // With end 10 ms and alternate time 23 ms this gives Time 3 ms and Repetitions 2; an
        // EndTime of zero throws DivideByZeroException.
        var employed = total % cycle;
        var duration = total / cycle;

        return new SequenceExecutionTime
        {
            Time        = TimeSpan.FromTicks(employed),
            Repetitions = duration
        };
    }

    /// <summary>
    /// Starts proc on a new high-priority background thread stored in t, unless the thread already
    /// in t is still running, in which case nothing happens.
    /// </summary>
    private static void StartThread(ref Thread? t, ThreadStart proc)
    {
        if (t != null)
        {
            if (!t.Join(0))
                return;
        }

        t = new Thread(proc)
        {
            IsBackground = true,
            Priority     = ThreadPriority.Highest
        };
        t.Start();
    }

    public void Start()
    {
        switch (State)
        {
            case SequenceClockState.Run:
            case SequenceClockState.Run_Wait:
                break;
            case SequenceClockState.Stop:
            case SequenceClockState.Pause:
                RequestedState = SequenceClockState.Run;

                // Resuming from Pause keeps the current time; only a start from Stop resets it to
                // zero.
                if (State == SequenceClockState.Stop)
                    DualTimeClock.Reset();

                // A run at time zero begins by waiting for the trigger; a resumed run skips that
                // wait.
                if (ExecutionTime.Time.Ticks == 0)
                    StartThread(ref WaitingForTriggerThread, WaitingForTriggerProc);
                else
                    StartThread(ref ClockRunThread, ClockRunProcedure);

                break;
            default:
                return;
        }
    }

    public void Pause()
    {
        switch (State)
        {
            case SequenceClockState.Run:
            case SequenceClockState.Run_Wait:
                RequestedState = SequenceClockState.Pause;
                break;
            case SequenceClockState.Stop:
            case SequenceClockState.Pause:
                break;
            default:
                return;
        }
    }

    public void Stop()
    {
        switch (State)
        {
            case SequenceClockState.Run:
            case SequenceClockState.Run_Wait:
                RequestedState = SequenceClockState.Stop;
                break;
            case SequenceClockState.Pause:
                // A paused clock has no running thread to observe the request, so State is set
                // here directly.
                State          = RequestedState = SequenceClockState.Stop;
                break;
            default:
                return;
        }
    }

    public void SetTime(SequenceExecutionTime userTime)
    {
        // Only a paused clock can be repositioned.
        if (State != SequenceClockState.Pause)
            return;

        // Turns repetitions and in-sequence time into continuous time, rounds down to a whole step
        // and clamps below zero; end 10 ms, 2 repetitions and 3.7 ms give 23.5 ms.
        var              repeatTime = TimeSpan.FromTicks(Config.EndTime.Ticks * userTime.Repetitions);
        TimeSpan         baseTime   = userTime.Time + repeatTime;
        long             remainder  = baseTime.Ticks % ClockTickInterval.Time.Ticks;
        TimeSpan         offset     = TimeSpan.FromTicks(remainder);
        TimeSpan         signedTime = baseTime.Subtract(offset);
        TimeSpan         truncTime  = signedTime >= TimeSpan.Zero ? signedTime : TimeSpan.Zero;
        AlternateTime alternate  = new AlternateTime(truncTime);

        // Changes only the offset, so base time is kept; the tick it raises updates ExecutionTime.
        DualTimeClock.SetAlternateTime(alternate);
    }
}
