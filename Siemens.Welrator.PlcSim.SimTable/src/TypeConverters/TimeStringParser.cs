/*
 * Turns a duration text made of number-unit pairs, such as "-1H30M", into a signed nanosecond
 * count held as a decimal. GetNanoseconds first normalizes the text: it trims, uppercases, strips
 * a matching prefix, maps µ to U, and removes underscores, spaces and plus signs. It then takes
 * off one leading minus as the sign for the whole value. TimeValuesByUnit splits the rest into
 * pairs with a regex, and each pair is scaled by its TimeUnit size in nanoseconds, signed and
 * summed. A number with no unit is read in baseUnit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    public class TimeStringParser
    {
        public string NormalizeFormatting(string input, IEnumerable<string> validPrefixes) => RemovePrefix(input.Trim().ToUpperInvariant(), validPrefixes)
            .Replace("µ", "U")
            .Replace("_", "").Replace(" ", "")
            .Replace("+", "");

        private string RemovePrefix(string input, IEnumerable<string> validPrefix)
        {
            // Removes the matched prefix plus the one character after it. For example, with prefix
            // "T" the text "T#5S" becomes "5S".
            string suppliedPrefix = validPrefix.FirstOrDefault(input.StartsWith);
            if (suppliedPrefix != null)
                return input.Substring(suppliedPrefix.Length + 1);
            return input;
        }


        /// <summary>
        /// Group 1 is an optional minus, digits, any number of dots and optional digits; group 2 is
        /// the run of non-digits after it. So "1H30M" yields ("1","H") and ("30","M"), and "5MS"
        /// yields ("5","MS") because the unit group is greedy.
        /// </summary>
        private static readonly Regex TimeRegex = new Regex(@"(-?\d+\.*\d*)(\D+)?");

        public decimal GetNanoseconds(string input, TimeUnit baseUnit, IEnumerable<string> validPrefixes)
        {
            var normalized = NormalizeFormatting(input, validPrefixes);
            var negative = IsNegative(normalized);
            long sign = 1;
            if (negative)
            {
                normalized = normalized.Substring(1);
                sign = -1;
            }
            // The sign applies to every part. For example, "-1H30M" gives -(3,600,000,000,000 +
            // 1,800,000,000,000) = -5,400,000,000,000 ns.
            return TimeValuesByUnit(normalized, baseUnit).Select(GetNanoseconds).Select(ns => sign*ns).Sum();
        }

        private bool IsNegative(string input) => input.StartsWith("-");

        private decimal GetNanoseconds(KeyValuePair<TimeUnit, decimal> time) => time.Value*time.Key.Nanoseconds;

        private IEnumerable<KeyValuePair<TimeUnit, decimal>> TimeValuesByUnit(string input, TimeUnit baseUnit)
        {
            var matches = TimeRegex.Matches(input);
            foreach (Match match in matches)
            {
                var valueString = match.Groups[1].Value;
                var unitString = match.Groups[2].Value;
                if (unitString.Length == 0)
                    unitString = baseUnit.UnitText;
                // Single throws InvalidOperationException when the unit text matches no known
                // unit, for example "X". Note that "M" means minutes and "MS" means milliseconds.
                TimeUnit unit = TimeUnit.Units.Single(u => u.UnitText == unitString);
                // Parsed with the invariant culture, so a '.' is always the decimal separator,
                // e.g. "1.5S".
                var value = decimal.Parse(valueString, CultureInfo.InvariantCulture);
                yield return new KeyValuePair<TimeUnit, decimal>(unit, value);
            }
        }
    }
}
