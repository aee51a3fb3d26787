using System;
using System.Numerics;

namespace Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses
{
    using Resources.Constants;
    using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Constants;
    using System.Globalization;

    /// <summary>
    /// Range-checks integer literals written in decimal, binary ("2#") or hex ("16#") and reports
    /// the outcome as ErrorCodes.
    /// </summary>
    public class SemanticHelper
    {
        #region member variables
        private readonly DataExtractor m_DataExtractor;
        private readonly ValueConvertor m_Convertor;
        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        public SemanticHelper()
        {
            m_DataExtractor = new DataExtractor();
            m_Convertor = new ValueConvertor();
        }
        /// <summary>
        /// General function to check the values Decimal, binary, hexadecimal
        /// </summary>
        /// <param name="value">actual value</param>
        /// <param name="BinAndHexMin">Minimum value limit of hexadecimal &amp; binary</param>
        /// <param name="decimalMin">Minimum value limit of decimal</param>
        /// <param name="max">Maximum value limit</param>
        /// <returns>Errorcode</returns>
        public ErrorCodes ValidateValue(string value, long BinAndHexMin, long decimalMin, long max)
        {
            // Binary and hex text converts to a non-negative value, so their lower limit is passed
            // apart from the decimal one. Blank text, before or after underscores are removed, is
            // an invalid format.
            if (string.IsNullOrWhiteSpace(value))
                return ErrorCodes.InvalidFormat;

            // Underscores are digit separators: "16#FF_FF" is checked as "16#FFFF".
            value = value.Replace("_", "");

            //////If the value is empty throw invalid format error//////
            if (string.IsNullOrWhiteSpace(value))
                return ErrorCodes.InvalidFormat;

            //////If value is zero need not be checked for anything return success//////
            if (value.Equals("0"))
                return ErrorCodes.Success;


            //////Checking if the value belongs to binary or not///////
            if (value.Contains("2#"))
                return ValidateBinaryValue(value, BinAndHexMin, max);

            //////Checking if value is hexadecimal or not//////
            if (value.Contains("16#"))
                return ValidateHexadecimalValue(value, BinAndHexMin, max);

            //////If not binary/hexadecimal set the parameters to validate the value as decimal//////
            return ValidateIntegerValue(value, decimalMin, max);

        }

        /// <summary>
        /// Validation method for Byte, Word, USInt, UDInt, UInt
        /// </summary>
        /// <param name="value">actual value</param>
        /// <param name="min">Minimum value limit</param>
        /// <param name="max">Maximum value limit</param>
        /// <returns>Errorcode</returns>
        public ErrorCodes ValidateValue(string value, long min, long max)
        {
            // Same flow as the overload above, with one lower limit for all three notations.
            if (string.IsNullOrWhiteSpace(value))
                return ErrorCodes.InvalidFormat;

            value = value.Replace("_", "");

            //////If the value is empty throw invalid format error//////
            if (string.IsNullOrWhiteSpace(value))
                return ErrorCodes.InvalidFormat;

            //////If value is zero need not be checked for anything return success//////
            if (value.Equals("0"))
                return ErrorCodes.Success;


            //////Checking if the value belongs to binary or not///////
            if (value.Contains("2#"))
                return ValidateBinaryValue(value, min, max);

            //////Checking if value is hexadecimal or not//////
            if (value.Contains("16#"))
                return ValidateHexadecimalValue(value, min, max);



            //////If not binary/hexadecimal set the parameters to validate the value as decimal//////
            return ValidateIntegerValue(value, min, max);


        }

        /// <summary>
        /// Unsigned overload for ranges past long.MaxValue, up to 18,446,744,073,709,551,615.
        /// </summary>
        [System.CLSCompliant(false)]
        public ErrorCodes ValidateValue(string value, ulong min, ulong max)
        {
            if (string.IsNullOrWhiteSpace(value))
                return ErrorCodes.InvalidFormat;

            value = value.Replace("_", "");

            //////If the value is empty throw invalid format error//////
            if (string.IsNullOrWhiteSpace(value))
                return ErrorCodes.InvalidFormat;

            //////If value is zero need not be checked for anything return success//////
            if (value.Equals("0"))
                return ErrorCodes.Success;


            //////Checking if the value belongs to binary or not///////
            if (value.Contains("2#"))
                return ValidateBinaryValue(value, min, max);

            //////Checking if value is hexadecimal or not//////
            if (value.Contains("16#"))
                return ValidateHexadecimalValue(value, min, max);



            //////If not binary/hexadecimal set the parameters to validate the value as decimal//////
            return ValidateIntegerValue(value, min, max);
        }

        /// <summary>
        /// Method to do the value validation for Binary input
        /// </summary>
        /// <param name="value">Entered binary value</param>
        /// <param name="minLimit">Minimum value limit</param>
        /// <param name="maxLimit">Maximum value limit</param>
        /// <returns>Error numerics</returns>
        public ErrorCodes ValidateBinaryValue(string value, long minLimit, long maxLimit)
        {
            //////First we need to extract the actual binary data from the input//////
            string binaryAsString = m_DataExtractor.ExtractValueFromBinaryInput(value);
            // The converter returns -1 when the digits cannot be parsed and -2 for blank or
            // non-binary digits; converted values are never negative, so these cannot be mistaken
            // for values.
            BigInteger convertedValue = m_Convertor.BinaryToBigInteger(binaryAsString);

            if (convertedValue == ConversionConstants.ConversionError)
            {
                return ErrorCodes.SyntaxErrorOutOfRange;
            }

            if (convertedValue == ConversionConstants.InValidInput)
            {
                return ErrorCodes.InvalidInput;
            }

            // Comparing as BigInteger keeps literals wider than 64 bits from wrapping: 2# followed
            // by a 1 and 64 zeros (2^64) is out of range.
            if (convertedValue >= minLimit && convertedValue <= maxLimit)
            {
                return ErrorCodes.Success;
            }


            return ErrorCodes.SyntaxErrorOutOfRange;
        }

        [CLSCompliant(false)]
        public ErrorCodes ValidateBinaryValue(string value, ulong minLimit, ulong maxLimit)
        {
            //////First we need to extract the actual binary data from the input//////
            string binaryAsString = m_DataExtractor.ExtractValueFromBinaryInput(value);
            // Same sentinels as the signed overload: -1 means out of range, -2 invalid input.
            BigInteger convertedValue = m_Convertor.BinaryToBigInteger(binaryAsString);

            if (convertedValue == ConversionConstants.ConversionError)
            {
                return ErrorCodes.SyntaxErrorOutOfRange;
            }

            if (convertedValue == ConversionConstants.InValidInput)
            {
                return ErrorCodes.InvalidInput;
            }

            if (convertedValue >= minLimit && convertedValue <= maxLimit)
            {
                return ErrorCodes.Success;
            }
            return ErrorCodes.SyntaxErrorOutOfRange;
        }

        /// <summary>
        /// Function to do the value validation for hexadecimal input
        /// </summary>
        /// <param name="value">Entered hexadecimal value</param>
        /// <param name="minLimit">Minimum value limit.</param>
        /// <param name="maxLimit">Maximum value limit</param>
        /// <returns>Error numerics</returns>
        public ErrorCodes ValidateHexadecimalValue(string value, long minLimit, long maxLimit)
        {
            //////First we need to extract the actual hex data from the input//////
            var hexAsString = m_DataExtractor.ExtractValueFromHexInput(value);
            // The converter adds a leading "0" before the hex parse, so results are never negative
            // and -1 and -2 stay sentinels.
            BigInteger convertedValue = m_Convertor.HexToDecimal(hexAsString);

            if (convertedValue == ConversionConstants.ConversionError)
            {
                return ErrorCodes.SyntaxErrorOutOfRange;
            }

            if (convertedValue == ConversionConstants.InValidInput)
            {
                return ErrorCodes.InvalidInput;
            }

            //////Check whether the hex value is in range or not//////
            if (convertedValue >= minLimit && convertedValue <= maxLimit)
            {
                return ErrorCodes.Success;
            }


            return ErrorCodes.SyntaxErrorOutOfRange;
        }

        [CLSCompliant(false)]
        public ErrorCodes ValidateHexadecimalValue(string value, ulong minLimit, ulong maxLimit)
        {
            //////First we need to extract the actual hex data from the input//////
            var hexAsString = m_DataExtractor.ExtractValueFromHexInput(value);
            BigInteger convertedValue = m_Convertor.HexToDecimal(hexAsString);

            if (convertedValue == ConversionConstants.ConversionError)
            {
                return ErrorCodes.SyntaxErrorOutOfRange;
            }

            if (convertedValue == ConversionConstants.InValidInput)
            {
                return ErrorCodes.InvalidInput;
            }

            //////Check whether the hex value is in range or not//////
            if (convertedValue >= minLimit && convertedValue <= maxLimit)
            {
                return ErrorCodes.Success;
            }


            return ErrorCodes.SyntaxErrorOutOfRange;
        }

        /// <summary>
        /// Function to do the value validation for decimal input
        /// </summary>
        /// <param name="value">Entered decimal value</param>
        /// <param name="minLimit">Minimum value limit.</param>
        /// <param name="maxLimit">Maximum value limit</param>
        /// <returns>Error numeric</returns>
        public ErrorCodes ValidateIntegerValue(string value, long minLimit, long maxLimit)
        {
            
            //////Parsing the value to a interger since tryParse validates the decimal input//////

            if (BigInteger.TryParse(value, out var convertedValue))
            {
                // BigInteger.TryParse takes any length, so an over-long decimal is out of range
                // rather than invalid; a leading sign and surrounding whitespace are accepted.
                if (convertedValue >= minLimit && convertedValue <= maxLimit)
                {
                    return ErrorCodes.Success;
                }

                return ErrorCodes.SyntaxErrorOutOfRange;
            }

            return ErrorCodes.InvalidInput;
        }

        [CLSCompliant(false)]
        public ErrorCodes ValidateIntegerValue(string value, ulong minLimit, ulong maxLimit)
        {
            //////Parsing the value to a interger since tryParse validates the decimal input//////

            if (BigInteger.TryParse(value, out var convertedValue))
            {
                if (convertedValue >= minLimit && convertedValue <= maxLimit)
                {
                    return ErrorCodes.Success;
                }

                return ErrorCodes.SyntaxErrorOutOfRange;
            }

            return ErrorCodes.InvalidInput;
        }

        /// <summary>
        /// Function to compare two int based values
        /// </summary>
        /// <param name="value1">value 1</param>
        /// <param name="value2">value 2</param>
        /// <returns>Boolean</returns>
        public bool CompareIntBasedValues(string value1, string value2)
        {
            // Returns true only when the second value is strictly greater than the first; blank
            // input gives false.
            if (string.IsNullOrWhiteSpace(value1) || string.IsNullOrWhiteSpace(value2))
            {
                return false;
            }

            value1 = value1?.Replace("_", "");
            value2 = value2?.Replace("_", "");

            
            // Each side may use decimal, "2#" or "16#" notation, so "16#10" and "17" compare as 16
            // against 17.
            if (m_Convertor.StringToInt(value1, out BigInteger baseValue) && m_Convertor.StringToInt(value2, out var valueToCompare))
            {
                if (valueToCompare > (baseValue))
                {
                    return true;
                }
                return false;
            }

            return false;

        }

        /// <summary>
        /// Funtion to comapre two float based values
        /// </summary>
        /// <param name="value1">value 1</param>
        /// <param name="value2">value 2</param>
        /// <returns>Boolean</returns>
        public bool CompareFloatBasedValues(string value1, string value2)
        {
            
            // Null passes through and fails the parse below, giving false.
            value1 = value1?.Replace("_", "");
            value2 = value2?.Replace("_", "");

            // NumberStyles.Any with the invariant culture also accepts thousands separators and
            // exponents, so "1,000.5" reads as 1000.5.
            if (double.TryParse(value1,NumberStyles.Any, CultureInfo.InvariantCulture, out var baseValue) && double.TryParse(value2, NumberStyles.Any, CultureInfo.InvariantCulture, out var valueToCompare))
            {
                if (valueToCompare > baseValue)
                {
                    return true;
                }
                return false;
            }

            return false;

        }
    }
}
