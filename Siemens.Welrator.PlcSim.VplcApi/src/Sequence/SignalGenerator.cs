/*
 * Generates square waves on input bits. Each active Signal has a start time, period and transition
 * point, and GetEdges samples every signal at two base times to report bit changes. Begin adds a
 * signal after removing any on the same input bit, and StopConflictingSignals removes signals that
 * a direct write would collide with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.VplcApi.Sequence;

internal struct Signal
{
    public ProcessValueAddress Address;
    public TimeSpan            Period;
    public BaseTime            StartTime;
    public TimeSpan            TransitionPoint;

    public bool Sample(BaseTime t)
    {
        // Duration takes the absolute value, so times before the start sample as well.
        var passedTime = (t.Time - StartTime.Time).Duration();
        // High during the first part of each period; with a 10 ms period and transition at 5 ms, 3
        // ms after start is high and 7 ms is low.
        return (passedTime.Ticks % Period.Ticks) < TransitionPoint.Ticks;
    }
}

internal class SignalGenerator
{
    private readonly List<Signal> ActiveSignals = new List<Signal>();

    public void Begin(ProcessValue value, BaseTime startTime)
    {
        StopConflictingSignals(value.Address);

        var signal = new Signal
        {
            Address   = value.Address,
            StartTime = startTime
        };
        // The first four value bytes are read as the frequency in hertz, in machine byte order; 50
        // gives a 20 ms period with the transition at 10 ms.
        var f = BitConverter.ToUInt32(value.Value, 0);
        signal.Period          = TimeSpan.FromMilliseconds(1000.0 / f);
        signal.TransitionPoint = TimeSpan.FromTicks(signal.Period.Ticks / 2);
        ActiveSignals.Add(signal);
    }

    public void StopConflictingSignals(ProcessValueAddress address)
    {
        // Iterates over a copy so entries can be removed during the loop.
        foreach (var active in ActiveSignals.ToArray())
            if (HasCollision(active, address))
                ActiveSignals.Remove(active);
    }

    private static bool HasCollision(Signal signal, ProcessValueAddress address)
    {
        // Only boolean input addresses collide, matched on byte offset and bit number alone.
        if (!address.IsBool || address.Area != RuntimeArea.Input) return false;
        return (signal.Address.ByteOffset == address.ByteOffset) && (signal.Address.BitNumber == address.BitNumber);
    }

    public void Reset()
    {
        ActiveSignals.Clear();
    }

    public IEnumerable<SignalEdge> GetEdges(BaseTime last, BaseTime current)
    {
        foreach (var signal in ActiveSignals)
        {
            var currentState = signal.Sample(current);
            // An edge is reported only when the level differs between the two samples.
            if (currentState != signal.Sample(last))
                yield return new SignalEdge
                {
                    Address = signal.Address,
                    Value   = currentState ? (byte) 1 : (byte) 0
                };
        }
    }
}
