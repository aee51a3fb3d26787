/*
 * Holds the timing limits for sequence steps and signals, and derives the millisecond and
 * frequency limits from the 5 ms minimum step.
 */
using System;

namespace Siemens.Welrator.PlcSim.Common.Constants
{
    public class SequenceConstants
    {
        /// <summary>
        /// PlcSim VPLC access minimum step time is 5 ms.
        /// </summary>
        public static readonly TimeSpan MinimumStepInterval = TimeSpan.FromMilliseconds(5);
        public static readonly int MinimumSequenceStepIntervalMs = (int)MinimumStepInterval.TotalMilliseconds;
        /// <summary>
        /// Each signal period needs two minimum steps, so 10,000,000 ticks / (50,000 × 2) = 100 Hz.
        /// </summary>
        public static readonly int MaximumSequenceSignalHz = (int)(TimeSpan.FromSeconds(1).Ticks / (MinimumStepInterval.Ticks * 2));

        /// <summary>
        /// Kept 50 ms below one full day.
        /// </summary>
        public static readonly TimeSpan MaximumStepTime = new TimeSpan(0, 23, 59, 59, 950); // 23:59:59:950
    }
}
