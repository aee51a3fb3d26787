namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    using System;

    /// <summary>
    /// Expects the layout year-month-day-hour:minute:second with an optional .fraction. It is read
    /// as UTC.
    /// </summary>
    public class DateAndTimeStringParser
    {
        public const ulong NanosecondsPerSecond = 1000000000;

        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public ulong GetNanosecondsSinceEpoch(string input)
        {
            string year, month, day, hour, minute, second, subsecond;
            ParseDateTime(input, out year, out month, out day, out hour, out minute, out second, out subsecond);
            // The fraction is padded on the right to nine digits, so ".5" becomes 500000000 ns.
            subsecond = subsecond.PadRight(9, '0');

            var date = CreateDateTime(year, month, day, hour, minute, second);

            var seconds = (ulong)(date - Epoch).TotalSeconds;

            // For example, one second after the epoch with ".5" gives 1000000000 + 500000000 =
            // 1500000000.
            return ulong.Parse(subsecond) + (seconds * NanosecondsPerSecond);
        }

        /// <summary>
        /// Parses the date time.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="year">The year.</param>
        /// <param name="month">The month.</param>
        /// <param name="day">The day.</param>
        /// <param name="hour">The hour.</param>
        /// <param name="minute">The minute.</param>
        /// <param name="second">The second.</param>
        /// <param name="subsecond">The subsecond.</param>
        private static void ParseDateTime(string input, out string year, out string month, out string day, out string hour, out string minute, out string second, out string subsecond)
        {
            // Fewer than four '-' parts or three ':' parts throw IndexOutOfRangeException. Extra
            // parts are ignored.
            var datetime = input.Split('-');
            year = datetime[0];
            month = datetime[1];
            day = datetime[2];

            var time = datetime[3].Split(':');
            hour = time[0];
            minute = time[1];
            second = time[2];

            var secondAndSub = second.Split('.');
            second = secondAndSub[0];
            subsecond = "0";

            if (secondAndSub.Length > 1)
            {
                subsecond = secondAndSub[1];
            }
        }

        /// <summary>
        /// Creates the date time.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="month">The month.</param>
        /// <param name="day">The day.</param>
        /// <param name="hour">The hour.</param>
        /// <param name="minute">The minute.</param>
        /// <param name="second">The second.</param>
        /// <returns></returns>
        private DateTime CreateDateTime(string year, string month, string day, string hour, string minute, string second)
        {
            var y = int.Parse(year);
            var mon = int.Parse(month);
            var d = int.Parse(day);
            var h = int.Parse(hour);
            var min = int.Parse(minute);
            var s = int.Parse(second);

            // Out-of-range fields, such as month 13, make the DateTime constructor throw.
            return new DateTime(y, mon, d, h, min, s, DateTimeKind.Utc);
        }



        public DateTime GetDateTime(string input)
        {
            string year, month, day, hour, minute, second, subsecond;
            ParseDateTime(input, out year, out month, out day, out hour, out minute, out second, out subsecond);
            // The fraction is padded or cut to three digits and read as milliseconds, so ".5" becomes 500
            // ms.
            subsecond = subsecond.PadRight(3, '0').Substring(0, 3);

            var date = this.CreateDateTime(year, month, day, hour, minute, second);
            var msec = ulong.Parse(subsecond);

            return date.AddMilliseconds(msec);
        }
    }
}
