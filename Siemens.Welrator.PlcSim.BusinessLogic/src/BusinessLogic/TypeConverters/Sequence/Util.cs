using System;
using System.Diagnostics.CodeAnalysis;

using Siemens.Welrator.PlcSim.Common.Constants;

namespace Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence
{
    public static class Util
    {
        public static Int32 RoundToNearestPermissibleTime(Int32 timeMs)
        {
            // The cast back drops any fraction of a millisecond.
            return (Int32) RoundToNearestPermissibleTime(TimeSpan.FromMilliseconds(timeMs)).TotalMilliseconds;
        }

        /// <summary> Round a timespan to the nearest time allowed by the sequence engine.</summary>
        /// <returns> A timespan that is rounded to the nearest multiple of the minimum step interval.</returns>
        public static TimeSpan RoundToNearestPermissibleTime(this TimeSpan time)
        {
            var ticks = time.Ticks;
            var step = SequenceConstants.MinimumStepInterval.Ticks;

            var modulo = ticks % step;
            ticks -= modulo;

            var halfStep = step / 2;

            // With a 100 ms step, 149 ms gives 100 and 150 ms gives 200. For a one-tick step
            // halfStep is 0, and the check stops a tick from being added to every value.
            if (halfStep != 0 && modulo >= halfStep)
            {
                ticks += step;
            }

            return TimeSpan.FromTicks(ticks);
        }
    }
}
