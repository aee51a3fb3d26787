namespace Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Linq;
    using System.Numerics;
    using System.Text.RegularExpressions;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Constants;

    /// <summary>
    /// Predefined type which contain different methods to extract the data from string.
    /// </summary>
    public class DataExtractor
    {
        /// <summary>
        /// This method extracts value from a binary string input.
        /// </summary>
        /// <param name="binaryString">Value as formatted binary string.</param>
        /// <example>
        /// <code language="PreventNUnitOnly1">
        /// string value = dataExtractor.ExtractValueFromBinaryInput("2#0010_1010");
        /// </code>
        /// </example>
        /// <returns>Extracted value will be returned as a string</returns>
        public string ExtractValueFromBinaryInput(string binaryString)
        {
            if (System.String.IsNullOrEmpty(binaryString))
            {
                return System.String.Empty;
            }

            // Underscores are digit separators and are removed before the prefix is cut, so
            // "2#0010_1010" becomes "00101010". The first two characters are always dropped,
            // whatever they are.
            binaryString = binaryString.Replace("_", string.Empty);
            return binaryString?.Substring(ConversionConstants.BinPrefixLength, binaryString.Length - ConversionConstants.BinPrefixLength);
        }

        /// <summary>
        /// This method extracts value from a hex string input.
        /// </summary>
        /// <param name="hexString">Value as formatted hex string.</param>
        /// <example>
        /// <code language="PreventNUnitOnly1">
        /// string value = dataExtractor.ExtractValueFromHexInput("16#AB_CD");
        /// </code>
        /// </example>
        /// <returns>Extracted value will be returned as a string</returns>
        public string ExtractValueFromHexInput(string hexString)
        {
            if (System.String.IsNullOrEmpty(hexString))
            {
                return System.String.Empty;
            }

            hexString = hexString.Replace("_", string.Empty);
            // Same as the binary case with a three-character prefix: "16#AB_CD" becomes "ABCD".
            return hexString?.Substring(ConversionConstants.HexPrefixLength, hexString.Length - ConversionConstants.HexPrefixLength);
        }

        /// <summary>
        /// This method calculates the total milli seconds for the given time stamp.
        /// </summary>
        /// <param name="timeValue">Time value for which the conversion needs to be done</param>
        /// <example>
        /// <code language="PreventNUnitOnly1">
        /// double totalMilliSeconds = dataExtractor.GetTotalMilliSeconds("1d_3h_25m_45s_12ms");
        /// </code>
        /// </example>
        /// <returns>Returns the total milli seconds for the given time. 
        /// TimeValue should be in the below format
        /// [-]1d_2h_3m_4s_5ms    </returns>
        public double GetTotalMilliSeconds(string timeValue)
        {
            bool hasAnyGroupValue = false;
            if (System.String.IsNullOrEmpty(timeValue))
            {
                return 0;
            }

            // Lower-casing lets "1D3H" match the lowercase unit letters in the pattern.
            timeValue = timeValue.ToLower(CultureInfo.CurrentCulture);

            // The units must appear in the fixed order d, h, m, s, ms, and each is optional. A
            // string that does not match leaves every group empty and ends in -2. A number too
            // large for int ends in -1.
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(
                timeValue,
                "^[+]?[-]?[_]?([0-9]+d)?(?:_?([0-9]+h))?(?:_?([0-9]+m))?(?:_?([0-9]+s))?(?:_?([0-9]+ms))?$",
                RegexOptions.Singleline);

            int days, hours, minutes, seconds, milliseconds;
            days = hours = minutes = seconds = milliseconds = 0;

            // group(5) - GetMillisec
            if (DoesGroupHaveValue(match, 5))
            {
                hasAnyGroupValue = true;

                // Remove ms from the string and convert the value to integer
                string value = match.Groups[5].Value;

                // The two-character suffix "ms" is cut, so "12ms" parses as 12.
                if (!int.TryParse(value.Substring(0, value.Length - 2), out milliseconds))
                {
                    return TimeConstants.ConversionError;
                }
            }

            // group(4) - GetSec
            if (DoesGroupHaveValue(match, 4))
            {
                hasAnyGroupValue = true;

                // Remove s from the string and convert the value to integer
                string value = match.Groups[4].Value;

                if (!int.TryParse(value.Substring(0, value.Length - 1), out seconds))
                {
                    return TimeConstants.ConversionError;
                }
            }

            // group(3) - GetMin
            if (DoesGroupHaveValue(match, 3))
            {
                hasAnyGroupValue = true;

                // Remove m from the string and convert the value to integer
                string value = match.Groups[3].Value;
                if (!int.TryParse(value.Substring(0, value.Length - 1), out minutes))
                {
                    return TimeConstants.ConversionError;
                }
            }

            // group(2) - GetHrs
            if (DoesGroupHaveValue(match, 2))
            {
                hasAnyGroupValue = true;

                // Remove h from the string and convert the value to integer
                string value = match.Groups[2].Value;
                if (!int.TryParse(value.Substring(0, value.Length - 1), out hours))
                {
                    return TimeConstants.ConversionError;
                }
            }

            // group(1) - GetDays
            if (DoesGroupHaveValue(match, 1))
            {
                hasAnyGroupValue = true;

                // Remove D from the string and convert the value to integer
                string value = match.Groups[1].Value;
                if (!int.TryParse(value.Substring(0, value.Length - 1), out days))
                {
                    return TimeConstants.ConversionError;
                }
            }

            // Results: 0 for empty input, -1 when a number cannot be parsed, -2 when no unit was
            // recognised.
            if (!hasAnyGroupValue)
            {
                return TimeConstants.NoMatch;
            }

            // The TimeSpan constructor carries overflowing fields, so 90s counts as 1m30s. For
            // example, "1d3h25m45s12ms" gives 98745012. A total beyond the TimeSpan range throws
            // ArgumentOutOfRangeException instead of returning a code.
            System.TimeSpan timeSpan = new System.TimeSpan(days, hours, minutes, seconds, milliseconds);

            // Include negative time stamp value
            if (timeValue.Contains("-"))
            {
                timeSpan = -timeSpan;
            }

            return timeSpan.TotalMilliseconds;
        }

        /// <summary>
        /// This method calculates the total nano seconds for the given time stamp.
        /// </summary>
        /// <param name="timeValue">Time value for which the conversion needs to be done</param>
        /// <example>
        /// <code language="PreventNUnitOnly1">
        /// BigInteger totalNs = dataExtractor.GetTotalNanoSeconds("1d_2h_13m_45s_122ms_11us_12ns");
        /// </code>
        /// </example>
        /// <returns>Returns the total nano seconds for the given time. 
        ///  timeValue should be in the below format
        ///  1d_2h_3m_4s_5ms_6us_7ns
        /// </returns>
        public BigInteger GetTotalNanoSeconds(string timeValue)
        {
            bool hasAnyGroupValue = false;
            if (System.String.IsNullOrEmpty(timeValue))
            {
                return BigInteger.Zero;
            }

            timeValue = timeValue.ToLower(CultureInfo.CurrentCulture);

            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(
                timeValue,
                "^[+]?[-]?[_]?([0-9]+d)?(?:_?([0-9]+h))?(?:_?([0-9]+m))?(?:_?([0-9]+s))?(?:_?([0-9]+ms))?(?:_?([0-9]+us))?(?:_?([0-9]+ns))?$",
                RegexOptions.Singleline);

            int days, hours, minutes, seconds, milliseconds, microseconds, nanoseconds;
            days = hours = minutes = seconds = milliseconds = microseconds = nanoseconds = 0;

            // group(7) - GetNanoSeconds
            // group(6) - GetMicroSeconds
            if (ExtractNanoAndMicroseconds(match, ref hasAnyGroupValue, out nanoseconds, out microseconds) != 0)
            {
                return TimeConstants.ConversionError;
            }

            // group(5) - GetMillisec
            // group(4) - GetSec
            if (ExtractMillisecondsAndSeconds(match, ref hasAnyGroupValue, out milliseconds, out seconds) != 0)
            {
                return TimeConstants.ConversionError;
            }

            // group(3) - GetMin
            if (DoesGroupHaveValue(match, 3))
            {
                hasAnyGroupValue = true;

                // Remove m from the string and convert the value to integer
                string value = match.Groups[3].Value;
                if (!int.TryParse(value.Substring(0, value.Length - 1), out minutes))
                {
                    return TimeConstants.ConversionError;
                }
            }

            // group(2) - GetHrs
            if (DoesGroupHaveValue(match, 2))
            {
                hasAnyGroupValue = true;

                // Remove h from the string and convert the value to integer
                string value = match.Groups[2].Value;
                if (!int.TryParse(value.Substring(0, value.Length - 1), out hours))
                {
                    return TimeConstants.ConversionError;
                }
            }

            // group(1) - GetDays
            if (DoesGroupHaveValue(match, 1))
            {
                hasAnyGroupValue = true;

                // Remove D from the string and convert the value to integer
                string value = match.Groups[1].Value;
                if (!int.TryParse(value.Substring(0, value.Length - 1), out days))
                {
                    return TimeConstants.ConversionError;
                }
            }

            if (!hasAnyGroupValue)
            {
                return TimeConstants.NoMatch;
            }

            // TimeSpan holds only millisecond precision here, so microseconds and nanoseconds are
            // added afterwards. For example, "1s5us" gives 1000 * 1000000 + 5000 = 1000005000.
            System.TimeSpan timeSpan = new System.TimeSpan(days, hours, minutes, seconds, milliseconds);

            ////Need to consider only milli seconds from timeSpan. Microseconds and nanoseconds are added separately
            return ((BigInteger)timeSpan.TotalMilliseconds * 1000000) + (microseconds * 1000) + nanoseconds;
        }

        /// <summary>
        /// Extracts milliseconds and seconds from the given input
        /// </summary>
        /// <param name="match">TimeFormat as string which needs to be parsed</param>
        /// <param name="hasmatched">Flag to identify weather the Regex match does have any values</param>
        /// <param name="milliseconds">out value which contains the parsed value of milli seconds</param>
        /// <param name="seconds">out value which contains the parsed value of seconds</param>
        /// <returns>Returns 0 on success and -1 if a value could not be parsed</returns>
        private BigInteger ExtractMillisecondsAndSeconds(System.Text.RegularExpressions.Match match, ref bool hasmatched, out int milliseconds, out int seconds)
        {
            // The out values start at zero, so an absent unit counts as zero. The flag is only
            // ever set to true, so the caller's earlier state is kept.
            seconds = 0;
            milliseconds = 0;

            // group(5) - GetMillisec
            if (DoesGroupHaveValue(match, 5))
            {
                hasmatched = true;

                // Remove ms from the string and convert the value to integer
                string value = match.Groups[5].Value;
                if (!int.TryParse(value.Substring(0, value.Length - 2), out milliseconds))
                {
                    return TimeConstants.ConversionError;
                }
            }

            // group(4) - GetSec
            if (DoesGroupHaveValue(match, 4))
            {
                hasmatched = true;

                // Remove s from the string and convert the value to integer
                string value = match.Groups[4].Value;

                if (!int.TryParse(value.Substring(0, value.Length - 1), out seconds))
                {
                    return TimeConstants.ConversionError;
                }
            }

            return 0;
        }

        /// <summary>
        /// Extracts nanoseconds and microseconds from the given input
        /// </summary>
        /// <param name="match">TimeFormat as string which needs to be parsed</param>
        /// <param name="hasmatched">Flag to identify weather the Regex match does have any values</param>
        /// <param name="nanoseconds">out value which contains the parsed value of nano seconds</param>
        /// <param name="microseconds">out value which contains the parsed value of micro seconds</param>
        /// <returns>Returns 0 on success and -1 if a value could not be parsed</returns>
        private BigInteger ExtractNanoAndMicroseconds(System.Text.RegularExpressions.Match match, ref bool hasmatched, out int nanoseconds, out int microseconds)
        {
            // The out values start at zero, so an absent unit counts as zero. The flag is only
            // ever set to true, never cleared.
            nanoseconds = 0;
            microseconds = 0;

            // group(7) - GetNanoSeconds
            if (DoesGroupHaveValue(match, 7))
            {
                hasmatched = true;

                // Remove ns from the string and convert the value to integer
                string value = match.Groups[7].Value;
                if (!int.TryParse(value.Substring(0, value.Length - 2), out nanoseconds))
                {
                    return TimeConstants.ConversionError;
                }
            }

            // group(6) - GetMicroSeconds
            if (DoesGroupHaveValue(match, 6))
            {
                hasmatched = true;

                // Remove us from the string and convert the value to integer
                string value = match.Groups[6].Value;

                if (!int.TryParse(value.Substring(0, value.Length - 2), out microseconds))
                {
                    return TimeConstants.ConversionError;
                }
            }

            return 0;
        }

        /// <summary>
        /// Converts the time of day string value to nano seconds value.
        /// </summary>
        /// <param name="value">Time value string to convert. Valid format hh:mm:ss.nanoseconds</param>
        /// <example>
        /// <code language="PreventNUnitOnly1">
        /// double ns = dataExtractor.GetTotalNanoSecondsForLtod("12:25:52.352")
        /// </code>
        /// </example>
        /// <returns>nano seconds value of the given time string.</returns>
        public double GetTotalNanoSecondsForLtod(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return TimeConstants.ConversionError;
            }

            // Text after the first dot is taken as a raw nanosecond count, not as a fraction to
            // scale. For example, "12:25:52.352" gives 44752 * 1000000000 + 352 = 44752000000352.
            string[] timeValues = value.Split('.');
            string totalHour = timeValues[0];
            string nanoSeconds = "0";
            if (timeValues.Length > 1)
            {
                nanoSeconds = timeValues[1];
                nanoSeconds = nanoSeconds.Replace("_", string.Empty);
            }

            string[] splitTimeStampString = totalHour.Split(':');
            double timeStampInMilliseconds;

            try
            {
                // The part before the dot must hold three colon-separated numbers. Hours over 23
                // carry into days instead of failing.
                TimeSpan timeSpan = new TimeSpan(0, int.Parse(splitTimeStampString[0]), int.Parse(splitTimeStampString[1]), int.Parse(splitTimeStampString[2]), 0);
                timeStampInMilliseconds = (timeSpan.TotalMilliseconds * 1000000) + double.Parse(nanoSeconds);
            }
            catch (Exception ex) when (ex is ArgumentNullException || ex is OverflowException || ex is FormatException)
            {
                return TimeConstants.ConversionError;
            }

            return timeStampInMilliseconds;
        }

        /// <summary>
        /// Converts any given DateTime value to nano seconds value.
        /// </summary>
        /// <param name="year">The year parameter</param>
        /// <param name="month">The month parameter</param>
        /// <param name="day">The day parameter</param>
        /// <param name="hour">The hour parameter</param>
        /// <param name="minute">The minute parameter</param>
        /// <param name="seconds">The seconds parameter</param>
        /// <param name="nanoseconds">The nanoseconds parameter</param>
        ///    /// <example>
        /// <code language="PreventNUnitOnly1">
        /// BigInteger result = dataExtractor.ConvertDateTimeInNanoSeconds(1972, 2, 21, 23, 30, 57, 60003);
        /// </code>
        /// </example>
        /// <returns>BigInteger value in nano seconds</returns>
        public BigInteger ConvertDateTimeInNanoSeconds(int year, int month, int day, int hour, int minute, int seconds, long nanoseconds)
        {
            // The DateTime built here has an unspecified kind, and ToUniversalTime treats that
            // kind as local time. The result therefore depends on the machine's time zone.
            DateTime dateTime = new DateTime(year, month, day, hour, minute, seconds);

            // The milliseconds are whole seconds here, so the nanoseconds argument alone supplies
            // the sub-second part.
            return new BigInteger((long)dateTime.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds * 1000000L) + nanoseconds;
        }

        /// <summary>
        /// Converts any given DateTime value to nano seconds value.
        /// </summary>
        /// <param name="dateTime">DateTime value</param>
        /// <param name="timePartInNanoseconds">Time present in the DateTime to collect the accurate time span of the DateTime</param>
        ///    /// <example>
        /// <code language="PreventNUnitOnly1">
        /// BigInteger result = dataExtractor.ConvertDateTimeInNanoSeconds(new DateTime(1990, 11, 21, 13, 26, 358, 60003), 360000);
        /// </code>
        /// </example>
        /// <returns>BigInteger value in nano seconds</returns>
        public BigInteger ConvertDateTimeInNanoSeconds(DateTime dateTime, BigInteger timePartInNanoseconds)
        {
            // A Local or Unspecified value is shifted to UTC, and a Utc value is used as it is.
            // Constructing the BigInteger from the double drops any fraction of a millisecond.
            double time = dateTime.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;

            return new BigInteger(time) * 1000000 + timePartInNanoseconds;
        }

        /// <summary>
        /// Converts any given DateTime value to milliseconds value.
        /// </summary>
        /// <param name="dateTime">DateTime value</param>
        ///<param name="milliseconds">The milliseconds parameter</param>
        ///    /// <example>
        /// <code language="PreventNUnitOnly1">
        /// double convertedResult = dataExtractor.ConvertDateTimeInMilliseconds(new DateTime(1990, 11, 21, 13, 26, 352, 60003), milliseconds);
        /// </code>
        /// </example>
        /// <returns>double value in milliseconds</returns>
        public double ConvertDateTimeInMilliseconds(DateTime dateTime, long milliseconds)
        {
            // The extra milliseconds are added to the epoch-based total without any range check.
            return dateTime.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds + milliseconds;
        }

        /// <summary>
        /// Splits the millisecond part of DateTime value.
        /// </summary>
        /// <param name="dateTimeValue">DateTime value as string</param>
        ///    /// <example>
        /// <code language="PreventNUnitOnly1">
        /// ArrayList result = dataExtractor.GetMillisecondPart("1990-02-21-21:26:58.354");
        /// </code>
        /// </example>
        /// <returns>Returns a list which contains the miliiseconds value.</returns>
        public ArrayList GetMillisecondPart(string dateTimeValue)
        {
            // The result always has two entries: the text before the first dot, and the text after
            // it ("0" when there is no dot). Text after a second dot is dropped. For example,
            // "1990-02-21-21:26:58.354" gives "1990-02-21-21:26:58" and "354".
            ArrayList millisecondPart = new ArrayList();
            string[] dateTimeParts = dateTimeValue.Split('.');
            millisecondPart.Add(dateTimeParts[0]);

            if (dateTimeParts.Length == 1)
            {
                millisecondPart.Add("0");
            }
            else
            {
                millisecondPart.Add(dateTimeParts[1]);
            }

            return millisecondPart;
        }

        /// <summary>
        /// Find the index of nth occurance of the given character in a string.
        /// </summary>
        /// <example>
        /// <code language="PreventNUnitOnly1">
        /// int result = dataExtractor.GetNthIndex("TIME#1d-2h-3m-4s5ms", '-', 2);
        /// result == 10;
        /// </code>
        /// </example>
        /// <param name="s">The string for which, the given char needs to be find</param>
        /// <param name="t">The character to be find</param>
        /// <param name="n">The iterration number</param>
        /// <returns>The index position of the given character.</returns>
        public int GetNthIndex(string s, char t, int n)
        {
            // n counts from 1, so n of 0 or less never matches and the method returns -1. In
            // "TIME#1d-2h-3m-4s5ms" the second '-' is at index 10.
            int count = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == t)
                {
                    count++;
                    if (count == n)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// This method gets the test suite information attribute value.
        /// </summary>
        /// <example>
        /// <code language="PreventNUnitOnly1">
        /// bool result = dataExtractor.GetTestSuiteInformationAttributeValue(testsuiteInformation, AttributeNameConstants.LanguageId, out languageId);
        /// </code>
        /// </example>
        /// <param name="testsuiteInformation">Test suite information to get the attributes.</param>
        /// <param name="attribute">An attribute (key) in the test suite information.</param>
        /// <param name="value">Out parameter to return the value of the attribute.</param>
        /// <returns>A boolean value indicating whether the attribute present.</returns>
        /// <exception cref="T:System.ArgumentNullException">Thrown when the <c>testsuiteInformation</c> is null.</exception>
        public bool GetTestSuiteInformationAttributeValue(TestsuiteInformation testsuiteInformation, string attribute, out string value)
        {
            if (testsuiteInformation == null)
            {
                throw new System.ArgumentNullException("testsuiteInformation");
            }

            // When the attribute is absent, value stays empty and the method returns false.
            value = string.Empty;

            if (testsuiteInformation.Data.ContainsKey(attribute))
            {
                // After the key check, the entry is looked up ignoring case. If several keys
                // differ only in case, the first in enumeration order wins.
                System.Collections.Generic.KeyValuePair<string, object> dataElement = (from s in testsuiteInformation.Data where s.Key.Equals(attribute, System.StringComparison.InvariantCultureIgnoreCase) select s).First();
                value = dataElement.Value.ToString();
                return true;
            }

            return false;
        }

        private bool DoesGroupHaveValue(Match match, int groupIndex)
        {
            // Optional groups that took no part in the match report Success as false. The empty
            // check also covers a group that captured nothing.
            return (match.Groups[groupIndex].Success && !string.IsNullOrEmpty(match.Groups[groupIndex].Value));
        }

        /// <summary>
        /// Returns the total as a digit string: whole seconds followed by three-digit millisecond,
        /// microsecond and nanosecond fields. For example, "1m2s3ms4us5ns" gives "62" + "003004005"
        /// = "62003004005", and "-1m2s3ms4us5ns" gives "-62003004005". The error results are the
        /// strings "-1" and "-2".
        /// </summary>
        public string GetTotalNanoSecondsInLtimeFormat(string timeValue)
        {
            bool hasAnyGroupValue = false;
            if (System.String.IsNullOrEmpty(timeValue))
            {
                return TimeConstants.ConversionError.ToString();
            }

            timeValue = timeValue.ToLower(System.Globalization.CultureInfo.CurrentCulture);

            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(
                timeValue,
                "^[+]?[-]?[_]?([0-9]+d)?(?:_?([0-9]+h))?(?:_?([0-9]+m))?(?:_?([0-9]+s))?(?:_?([0-9]+ms))?(?:_?([0-9]+us))?(?:_?([0-9]+ns))?$",
                System.Text.RegularExpressions.RegexOptions.Singleline);

            int day, hour, minute, second, millisecond, microsecond, nanosecond;
            day = hour = minute = second = microsecond = nanosecond = 0;

            // group(7) - GetNanoSeconds
            // group(6) - GetMicroSeconds
            if (ExtractNanoAndMicroseconds(match, ref hasAnyGroupValue, out nanosecond, out microsecond) != 0)
            {
                return TimeConstants.ConversionError.ToString();
            }

            // group(5) - GetMillisec
            // group(4) - GetSec
            if (ExtractMillisecondsAndSeconds(match, ref hasAnyGroupValue, out millisecond, out second) != 0)
            {
                return TimeConstants.ConversionError.ToString();
            }

            // group(3) - GetMin
            if (DoesGroupHaveValue(match, 3))
            {
                hasAnyGroupValue = true;

                // Remove m from the string and convert the value to integer
                string value = match.Groups[3].Value;
                if (!int.TryParse(value.Substring(0, value.Length - 1), out minute))
                {
                    return TimeConstants.ConversionError.ToString();
                }
            }

            // group(2) - GetHrs
            if (DoesGroupHaveValue(match, 2))
            {
                hasAnyGroupValue = true;

                // Remove h from the string and convert the value to integer
                string value = match.Groups[2].Value;
                if (!int.TryParse(value.Substring(0, value.Length - 1), out hour))
                {
                    return TimeConstants.ConversionError.ToString();
                }
            }

            // group(1) - GetDays
            if (DoesGroupHaveValue(match, 1))
            {
                hasAnyGroupValue = true;

                // Remove D from the string and convert the value to integer
                string value = match.Groups[1].Value;
                if (!int.TryParse(value.Substring(0, value.Length - 1), out day))
                {
                    return TimeConstants.ConversionError.ToString();
                }
            }

            if (!hasAnyGroupValue)
            {
                return TimeConstants.NoMatch.ToString();
            }

            // Sub-second parts are left out of the TimeSpan, because they are appended as text
            // below.
            System.TimeSpan timeSpan = new System.TimeSpan(day, hour, minute, second);

            // TotalSeconds is whole here, so the rounding done by Convert.ToInt64 never changes
            // the value.
            var seconds = System.Convert.ToInt64(timeSpan.TotalSeconds);
            string ltimeString = seconds.ToString();

            // Each field keeps exactly three digits only while its value is between 0 and 999.
            var millisecondsString = GetFormattedThreeDigitValue(millisecond) + GetFormattedThreeDigitValue(microsecond) + GetFormattedThreeDigitValue(nanosecond);

            // Include negative time stamp value
            return (timeValue.Contains("-") ? "-" : string.Empty) + ltimeString + millisecondsString;
        }

        /// <summary>
        /// Pads to at least three digits, so 7 becomes "007" and 45 becomes "045". The regex admits
        /// digits only, so the value is never negative.
        /// </summary>
        private static string GetFormattedThreeDigitValue(int value)
        {
            if (value < 10)
            {
                return "00" + value.ToString();
            }

            if (value < 100)
            {
                return "0" + value.ToString();
            }

            return value.ToString();
        }

        public BigInteger GetTotalNanoSecondsFromLDTFormat(string ldtString)
        {
            if (string.IsNullOrEmpty(ldtString))
            {
                throw new System.ArgumentNullException("ldtString");
            }

            // The first four characters are dropped as a prefix, whatever they are.
            int startIndex = "ldt#".Length;
            string cleanedUpString = ldtString.Substring(startIndex, ldtString.Length - startIndex);

            // The date and the time are separated by the third hyphen, as in
            // "yyyy-mm-dd-hh:mm:ss.fff".
            int hyphenIndex = GetNthIndex(cleanedUpString, '-', 3);
            string dateString = cleanedUpString.Substring(0, hyphenIndex);
            string[] timeStringParts = cleanedUpString.Substring(hyphenIndex + 1).Split('.');

            string nanoSeconds = "0";
            if (timeStringParts.Length > 1)
            {
                nanoSeconds = timeStringParts[1].Replace("_", string.Empty);
                // The fraction is padded on the right to nine digits, so ".5" means 500000000 ns.
                // A fraction longer than nine digits is used as it is.
                nanoSeconds = nanoSeconds.PadRight(9, '0');
            }

            // Non-digit text throws FormatException, and more digits than ulong can hold throw
            // OverflowException.
            ulong wholeNanoSeconds = System.Convert.ToUInt64(nanoSeconds);

            var timeStringForDoubleValue = timeStringParts[0];
            string[] timeStringSplitChunks = timeStringForDoubleValue.Split(':');
            int hour = int.Parse(timeStringSplitChunks[0]);
            int minute = int.Parse(timeStringSplitChunks[1]);
            int second = int.Parse(timeStringSplitChunks[2]);

            string[] dateParts = dateString.Split('-');
            int year = int.Parse(dateParts[0]);
            int month = int.Parse(dateParts[1]);
            int day = int.Parse(dateParts[2]);

            // The DateTime has an unspecified kind, so DateTimeOffset applies the machine's local
            // offset. The epoch value therefore depends on the time zone.
            System.DateTimeOffset dateOffset = new System.DateTimeOffset(new System.DateTime(year, month, day, hour, minute, second));

            var timeSinceEpochMilliseconds = dateOffset.ToUnixTimeMilliseconds();

            // The epoch milliseconds are whole seconds here, so the parsed fraction supplies every
            // digit below one second.
            return ((BigInteger)timeSinceEpochMilliseconds * 1000000) + wholeNanoSeconds;
        }
    }
}
