/*
 * Fixed set of duration units from day down to nanosecond, each holding its text code and its size
 * in nanoseconds. The static constructor builds them, deriving each size from the next smaller
 * unit. TimeStringParser looks units up by UnitText. GetTimeString does the reverse: it splits a
 * nonnegative nanosecond count greedily from the largest unit down and joins the nonzero parts
 * with "_".
 */
using Siemens.Automation.Basics.DataBinding;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    public class TimeUnit
    {
        public static readonly IEnumerable<TimeUnit> Units;

        public static readonly TimeUnit Day;
        public static readonly TimeUnit Hour;
        public static readonly TimeUnit Minute;
        public static readonly TimeUnit Second;
        public static readonly TimeUnit Millisecond;
        public static readonly TimeUnit Microsecond;
        public static readonly TimeUnit Nanosecond;

        public decimal Nanoseconds { get; private set; }
        public string UnitText { get; private set; }

        /// <summary>
        /// Creation order matters because each size is built from the previously created unit's
        /// Nanoseconds, so Nanosecond must come first. Day ends up as 86,400,000,000,000 ns.
        /// </summary>
        static TimeUnit()
        {
            Nanosecond = new TimeUnit("NS", decimal.One);
            Microsecond = new TimeUnit("US", 1000*Nanosecond.Nanoseconds);
            Millisecond = new TimeUnit("MS", 1000*Microsecond.Nanoseconds);
            Second = new TimeUnit("S", 1000*Millisecond.Nanoseconds);
            Minute = new TimeUnit("M", 60*Second.Nanoseconds);
            Hour = new TimeUnit("H", 60*Minute.Nanoseconds);
            Day = new TimeUnit("D", 24*Hour.Nanoseconds);

            // Listed from largest to smallest; GetTimeParts still sorts by size rather than
            // relying on this order.
            Units = new[]
            {
                Day,
                Hour,
                Minute,
                Second,
                Millisecond,
                Microsecond,
                Nanosecond
            };
        }

        private TimeUnit(string unitText, decimal nanoseconds)
        {
            UnitText = unitText;
            Nanoseconds = nanoseconds;
        }

        /// <summary>
        /// The remainder is reduced only when a unit has a nonzero count, and zero counts are
        /// skipped. For example, 90,061,000,000,000 ns yields 1 D, 1 H, 1 M and 1 S. Any fraction
        /// below one nanosecond is dropped by Truncate.
        /// </summary>
        private static IEnumerable<KeyValuePair<TimeUnit, decimal>> GetTimeParts(decimal nanoseconds)
        {
            var orderedUnits = Units.OrderByDescending(u => u.Nanoseconds);
            foreach (var unit in orderedUnits)
            {
                var time = (nanoseconds/unit.Nanoseconds);
                time = Math.Truncate(time);

                if (time != 0)
                {
                    nanoseconds %= unit.Nanoseconds;
                    yield return new KeyValuePair<TimeUnit, decimal>(unit, time);
                }
            }
        }

        /// <summary>
        /// A negative input throws TypeConversionException. Zero gives an empty string, because no
        /// unit has a nonzero count. The example above becomes "1D_1H_1M_1S".
        /// </summary>
        public static string GetTimeString(decimal absoluteValueNanoseconds)
        {
            if(absoluteValueNanoseconds < 0)
                throw new TypeConversionException("");
            var timeComponents = GetTimeParts(absoluteValueNanoseconds).Select(GetTimeString);
            return string.Join("_", timeComponents.ToArray());
        }

        private static string GetTimeString(KeyValuePair<TimeUnit, decimal> time) => time.Value.ToString(CultureInfo.InvariantCulture) + time.Key.UnitText;
    }
}
