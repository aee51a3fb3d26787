/*
 * Turns binary and hexadecimal digit strings, and prefixed or plain integer text, into numbers.
 * Failures are reported in band: the converters return InValidInput (-2) for empty or non-matching
 * text and ConversionError (-1) when parsing fails. Neither can clash with a valid result, which
 * is never negative. StringToInt picks the base from a "2#" or "16#" substring, has DataExtractor
 * pull the digits out, calls the matching converter and turns the sentinels into false.
 */
using System;
using System.Numerics;
using System.Text.RegularExpressions;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Constants;

namespace Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses
{
    /// <summary>
    /// This class is helpful to convert the input strings to different types of values.
    /// I.e. Binary Strings to Value , Hex String to Value, Decimal to Value
    /// </summary>
    public class ValueConvertor
    {
        /// <summary>
        /// This method converts the Binary string to Long value
        /// </summary>
        /// <param name="binaryValue">Binary String </param>                       
        public long BinaryToLong(string binaryValue)
        {
            if (string.IsNullOrWhiteSpace(binaryValue))
            {
                return ConversionConstants.InValidInput;
            }

            // The regex admits only 0 and 1, so each decimal digit of the parsed number stands for
            // a single bit.
            if (!Regex.IsMatch(binaryValue, RegularEx.BinaryFormatRegx))
            {
                return ConversionConstants.InValidInput;
            }

            var resultValue = 0L;
            var power = 1;
            long maskedResult;
            // The bit string is read as a decimal number, so more than 19 significant digits
            // overflow long and return ConversionError.
            if (!long.TryParse(binaryValue, out long longValue))
            {
                return ConversionConstants.ConversionError;
            }

            // Base-10 digits are peeled from the right with weights 1, 2, 4 and so on: "1011" is
            // 1*1 + 1*2 + 0*4 + 1*8 = 11.
            while (longValue > 0)
            {
                maskedResult = longValue % 10;
                longValue = longValue / 10;
                resultValue += maskedResult * power;
                power = power * 2;
            }

            return resultValue;
        }

        public BigInteger BinaryToBigInteger(string binaryValue)
        {
            if (string.IsNullOrWhiteSpace(binaryValue))
            {
                return ConversionConstants.InValidInput;
            }

            if (!Regex.IsMatch(binaryValue, RegularEx.BinaryFormatRegx))
            {
                return ConversionConstants.InValidInput;
            }

            BigInteger resultValue = ConversionConstants.Zero;
            BigInteger power = BigInteger.One;
            BigInteger maskedResult;
            // BigInteger has no length limit, so this variant accepts bit strings of any length
            // with the same digit loop.
            if (!BigInteger.TryParse(binaryValue, out var longValue))
            {
                return ConversionConstants.ConversionError;
            }

            while (longValue > 0)
            {
                maskedResult = longValue % 10;
                longValue = longValue / 10;
                resultValue += maskedResult * power;
                power = power * 2;
            }

            return resultValue;
        }

        /// <summary>
        /// This method converts the hexadecimal string to BigInteger.
        /// </summary>
        /// <param name="hexInput">hexadecimal string </param>                        
        public BigInteger HexToDecimal(string hexInput)
        {
            if (string.IsNullOrWhiteSpace(hexInput))
            {
                return ConversionConstants.InValidInput;
            }

            if (!Regex.IsMatch(hexInput, RegularEx.HexFormatRegx))
            {
                return ConversionConstants.InValidInput;
            }

            // BigInteger reads hex text with a high first digit as negative two's complement: "FF"
            // alone would give -1, while "0FF" gives 255.
            hexInput = ConversionConstants.ZeroString + hexInput;
            if (!BigInteger.TryParse(hexInput, System.Globalization.NumberStyles.HexNumber, null, out var hexData))
            {
                return ConversionConstants.ConversionError;
            }

            return hexData;
        }

        /// <summary>
        /// This method converts the given string to int value after identifying the base numerals.
        /// </summary>
        /// <param name="value">Input String</param>
        /// <param name="convertedValue">Value of the input string</param>
        /// <returns>True if successfully converted , otherwise false.</returns>
        public bool StringToInt(string value, out BigInteger convertedValue)
        {
            // The out value must be set before the early returns, and every failure path leaves it
            // at 0.
            convertedValue = ConversionConstants.Zero;
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            var dataExtractor = new DataExtractor();

            // Binary is tested first, and both tests use Contains, so the prefix is found anywhere
            // in the text.
            if (value.Contains(ConversionConstants.BinaryPrefix))
            {
                var binaryValue = dataExtractor.ExtractValueFromBinaryInput(value);
                convertedValue = BinaryToBigInteger(binaryValue);
                // Valid converted values are never negative, so a sentinel match means the digits
                // were rejected.
                if (convertedValue == ConversionConstants.InValidInput || convertedValue == ConversionConstants.ConversionError)
                {
                    convertedValue = ConversionConstants.Zero;
                    return false;
                }

                return true;
            }

            if (value.Contains(ConversionConstants.HexPrefix))
            {
                var hexValue = dataExtractor.ExtractValueFromHexInput(value);
                convertedValue = HexToDecimal(hexValue);
                if (convertedValue == ConversionConstants.InValidInput || convertedValue == ConversionConstants.ConversionError)
                {
                    convertedValue = ConversionConstants.Zero;
                    return false;
                }

                return true;
            }

            // Plain text goes to BigInteger.TryParse with the default integer style and current
            // culture, which accepts a leading sign, as in "-42".
            if (BigInteger.TryParse(value, out convertedValue))
            {
                return true;
            }

            return false;
        }
    }
}
