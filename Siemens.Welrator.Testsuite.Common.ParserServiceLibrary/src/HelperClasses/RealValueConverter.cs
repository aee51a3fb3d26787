/*
 * Normalises REAL and LREAL text to float and double by rounding the fractional digits to a fixed
 * count before parsing, so that texts differing only beyond that count yield the same number. Both
 * public methods parse with invariant culture, reformat the double and split it at the dot. When
 * an exponent is present, they round only the mantissa's fraction and then append the exponent
 * again. RoundOffValue rounds half up on the digit after the kept ones and carries into the
 * integer part. GetDoubleValue patches a few extreme magnitudes before the final parse. The class
 * holds no state.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses
{
    /// <summary>
    /// This class returns a float value for the given input real value string to avoid
    /// ambiguity while comparing the values
    /// </summary>
    public class RealValueConverter
    {
        /// <summary>
        /// Process the Real value to find float value
        /// </summary>
        /// <param name="value">real value</param>
        /// <returns>float value without ambiguity in comparison</returns>
        public float ProcessRealValue(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));

            }

            string roundOffPrecisionArg = "D6";
            int roundOff = 6;
            // The TryParse result is ignored, so unparseable text continues as 0 and the method
            // returns 0.
            double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double doubleValue);
            string[] splitValues = doubleValue.ToString(CultureInfo.InvariantCulture).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

            var valueBeforeDot = splitValues[0];
            // No dot in the reformatted text, as in "42" or "1E+20", means there is nothing to
            // round, and the text is parsed as it is.
            if (splitValues.Length == 1)
            {
                return GetFloatValue(valueBeforeDot);
            }

            var valueAfterDot = splitValues[1];

            string finalValue;

            // In text such as "1.2345678E+20" the exponent sits after the dot. It is split off,
            // the digits before it are rounded, and "E" plus the exponent is appended, giving
            // "1.234568E+20" here.
            if (valueAfterDot.Contains('e') || valueAfterDot.Contains('E'))
            {
                string[] values = valueAfterDot.Split(new char[] { 'E', 'e' }, StringSplitOptions.RemoveEmptyEntries);
                string valueAfterEOrE = values[0];
                string exponent = values[1];

                var roundedOffValue = RoundOffValue(valueBeforeDot, valueAfterEOrE, roundOff, roundOffPrecisionArg);
                finalValue = roundedOffValue.Item1 + "." + roundedOffValue.Item2 + "E" + exponent;
                return GetFloatValue(finalValue);
            }
            else
            {
                // For example, "0.1234567" rounds to "0.123457" for REAL.
                var roundedOffValue = RoundOffValue(valueBeforeDot, valueAfterDot, roundOff, roundOffPrecisionArg);
                finalValue = roundedOffValue.Item1 + "." + roundedOffValue.Item2;
                return GetFloatValue(finalValue);
            }
        }

        /// <summary>
        /// Process the LReal value to find float value
        /// </summary>
        /// <param name="value">real value</param>
        /// <returns>float value without ambiguity in comparison</returns>
        public double ProcessLRealValue(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));

            }

            string roundOffPrecisionArg = "D14";
            int roundOff = 14;
            double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double doubleValue);
            string[] splitValues = doubleValue.ToString(CultureInfo.InvariantCulture).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

            var valueBeforeDot = splitValues[0];
            if (splitValues.Length == 1)
            {
                return GetDoubleValue(valueBeforeDot);
            }

            var valueAfterDot = splitValues[1];

            string finalValue;

            if (valueAfterDot.Contains('e') || valueAfterDot.Contains('E'))
            {
                string[] values = valueAfterDot.Split(new char[] { 'E', 'e' }, StringSplitOptions.RemoveEmptyEntries);
                string valueAfterEOrE = values[0];
                string exponent = values[1];
                var roundedOffValue = RoundOffValue(valueBeforeDot, valueAfterEOrE, roundOff, roundOffPrecisionArg);
                finalValue = roundedOffValue.Item1 + "." + roundedOffValue.Item2 + "E" + exponent;
                return GetDoubleValue(finalValue);
            }
            else
            {

                var roundedOffValue = RoundOffValue(valueBeforeDot, valueAfterDot, roundOff, roundOffPrecisionArg);
                finalValue = roundedOffValue.Item1 + "." + roundedOffValue.Item2;
                return GetDoubleValue(finalValue);
            }
        }

        /// <summary>
        /// Only fractions longer than roundingPrecision change, and the digit at index
        /// roundingPrecision decides how. Below 5, the fraction is cut to roundingPrecision digits.
        /// At 5 or more, one is added to the cut digits and the result is formatted with
        /// outputPrecisionRequired, D6 or D14, so that leading zeros survive: "1.0000005" gives 0 +
        /// 1 = 1, printed "000001", which makes "1.000001".
        /// </summary>
        private Tuple<string, string> RoundOffValue(string valueBeforeDot, string valueAfterDot, int roundingPrecision, string outputPrecisionRequired)
        {
            if (valueAfterDot.Length > roundingPrecision)
            {
                string finalString;
                if (Convert.ToUInt16(valueAfterDot[roundingPrecision].ToString()) >= 5)
                {
                    var valueBefore = Convert.ToDouble(valueBeforeDot.ToString(), CultureInfo.InvariantCulture);
                    var valueAfter = Convert.ToUInt64(valueAfterDot.ToString().Substring(0, roundingPrecision));
                    valueAfter++;
                    ulong pow = (ulong)Math.Pow(10, roundingPrecision);
                    // The increment carries only when all kept digits were 9. For 0.9999995,
                    // 999999 + 1 = 1000000, so the fraction becomes 000000 and the integer part
                    // moves one step away from zero, giving 1.000000.
                    if (valueAfter % pow == 0)
                    {
                        valueAfter = 0;
                        // The text check catches "-0", whose parsed value -0.0 is not below zero,
                        // so -0.9999995 becomes -1 rather than 1.
                        if (valueBefore < 0 || valueBeforeDot.StartsWith("-"))
                        {
                            valueBefore -= 1;
                        }
                        else
                        {
                            valueBefore += 1;
                        }
                    }
                    return Tuple.Create(valueBefore.ToString(CultureInfo.InvariantCulture), valueAfter.ToString(outputPrecisionRequired));
                }
                else
                {
                    finalString = valueAfterDot.ToString().Substring(0, roundingPrecision);
                    return Tuple.Create(valueBeforeDot.ToString(), finalString);
                }
            }


            return Tuple.Create(valueBeforeDot.ToString(), valueAfterDot);
        }

        private float GetFloatValue(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Text that float cannot parse yields 0.
            float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float cValue);
            return cValue;
        }

        private double GetDoubleValue(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            // The largest double, 1.7976931348623157E+308, rounded to 14 digits gives
            // 1.79769313486232E+308, which lies above double.MaxValue. Text with this mantissa
            // prefix and exponent e+308 therefore returns an in-range constant instead of being
            // parsed.
            if (value.StartsWith("+1.7976931348623") || value.StartsWith("1.7976931348623"))
            {
                if (value.ToLowerInvariant().EndsWith("e+308"))
                {
                    return 1.79769313486231e+308;
                }
            }

            // The same case, for the negative extreme.
            if (value.StartsWith("-1.7976931348623"))
            {
                if (value.ToLowerInvariant().EndsWith("e+308"))
                {
                    return -1.79769313486231e+308;
                }
            }

            // Rounding 2.2250738585072014E-308 to 14 digits cuts it to 2.22507385850720E-308. For
            // text with this prefix and exponent the full digits are restored, so the parsed value
            // equals the unrounded one.
            if (value.StartsWith("-2.2250738585072"))
            {
                if (value.ToLower().EndsWith("e-308"))
                {
                    value = "-2.2250738585072014E-308";
                }
            }

            if (value.StartsWith("+2.2250738585072") || value.StartsWith("2.2250738585072"))
            {
                if (value.ToLower().EndsWith("e-308"))
                {
                    value = "2.2250738585072014E-308";
                }
            }

            // As with float, failed parsing yields 0.
            double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double cValue);
            return cValue;
        }

    }
}
