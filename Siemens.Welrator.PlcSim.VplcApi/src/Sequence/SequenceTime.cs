/*
 * Time value types for the sequence: BaseTime is the continuous clock time, AlternateTime is base
 * time shifted by an offset, and SequenceExecutionTime splits a time into position within one
 * repetition and completed repetitions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Siemens.Welrator.PlcSim.VplcApi.Sequence;

internal struct BaseTime
{
    public readonly TimeSpan Time;

    public BaseTime(TimeSpan time)
    {
        Time = time;
    }
}

internal struct AlternateTime
{
    public readonly TimeSpan Time;

    /// <summary>
    /// Adds the offset, so base 3 s with offset 7 s gives 10 s.
    /// </summary>
    public AlternateTime(BaseTime time, TimeSpan offset)
    {
        Time = time.Time + offset;
    }

    public AlternateTime(TimeSpan time)
    {
        Time = time;
    }
}

[Serializable]
[StructLayout(LayoutKind.Auto)]
public struct SequenceExecutionTime
{
    /// <summary>
    /// Zero repetitions and zero time, equal to default(SequenceExecutionTime).
    /// </summary>
    public static readonly SequenceExecutionTime Zero = new SequenceExecutionTime
    {
        Repetitions = 0,
        Time        = TimeSpan.Zero
    };

    public long     Repetitions;
    public TimeSpan Time;

    /// <summary>
    /// Equal only when both repetitions and in-sequence time match, so 3 ms in repetition 1 differs
    /// from 3 ms in repetition 2.
    /// </summary>
    public static bool operator ==(SequenceExecutionTime l, SequenceExecutionTime r)
    {
        return l.Repetitions == r.Repetitions && l.Time.Equals(r.Time);
    }

    public static bool operator !=(SequenceExecutionTime l, SequenceExecutionTime r)
    {
        return !(l == r);
    }

    public override bool Equals(object? obj)
    {
        if (obj is not SequenceExecutionTime t)
            return false;

        return Repetitions == t.Repetitions && Time.Equals(t.Time);
    }

    [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
    public override int GetHashCode()
    {
        return (((unchecked(-1889595713 * -1521134295) + base.GetHashCode()) * -1521134295 + Repetitions.GetHashCode()) * -1521134295) +
               EqualityComparer<TimeSpan>.Default.GetHashCode(Time);
    }
}
