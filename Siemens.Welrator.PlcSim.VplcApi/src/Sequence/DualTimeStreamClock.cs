/*
 * Keeps a base time that moves only by increments and an alternate time equal to base time plus an
 * offset, raising Tick with the previous base, current base and alternate time after each change.
 */
using System;

namespace Siemens.Welrator.PlcSim.VplcApi.Sequence;

internal class DualTimeStreamClock
{
    private TimeSpan BaseTime { get; set; }

    private TimeSpan TimeOffset { get; set; }

    private BaseTime Now => new BaseTime(BaseTime);

    private AlternateTime AlternateNow => new AlternateTime(Now, TimeOffset);

    public event Action<BaseTime, BaseTime, AlternateTime> Tick = (_, _, _) => { };

    public void Increment(BaseTime tickInterval)
    {
        var lastTick = Now;

        BaseTime += tickInterval.Time;

        Tick(lastTick, Now, AlternateNow);
    }

    public void SetAlternateTime(AlternateTime alternateTime)
    {
        // The offset makes the alternate time equal the requested value; with base 3 s and request
        // 10 s the offset is 7 s, and later increments advance both.
        TimeOffset = alternateTime.Time - BaseTime;

        Tick(Now, Now, AlternateNow);
    }

    public void Reset()
    {
        BaseTime = TimeOffset = TimeSpan.Zero;

        Tick(Now, Now, AlternateNow);
    }
}
