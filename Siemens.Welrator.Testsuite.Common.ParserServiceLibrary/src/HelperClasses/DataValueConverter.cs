#region Using Directives
////////////////////////////////////////////////////////////////////////////////
//using directives
////////////////////////////////////////////////////////////////////////////////
using System;
using System.Globalization;

using Siemens.Welrator.Testsuite.Common.Resources.DataType;
#endregion Using Directives

namespace Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses
{
    /// <summary>
    /// Class DataValueConverter for converting string to standard value.
    /// </summary>
    public class DataValueConverter
    {
        /// <summary>
        /// Gets the output value format.
        /// </summary>
        /// <param name="value">Specifies the input value.</param>
        /// <param name="dataType">Specifies the data type.</param>
        /// <returns> output value</returns>
        public string GetOutputValueFormat(string value, DataType dataType)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The text is first turned into a typed value by GetStandardValue and then formatted
            // per type, so the output follows the parsing rules rather than the input spelling: a
            // Word given as "65535" or "16#FF_FF" both come out as "16#FFFF".
            switch (dataType)
            {
                case DataType.Bool:
                    // GetStandardValue returns a bool here, so the text is "True" or "False";
                    // unparsable input gives False, except where ConvertToBool throws
                    // InvalidCastException.
                    return GetStandardValue(value, dataType).ToString();
                case DataType.Byte:
                case DataType.Word:
                case DataType.DWord:
                case DataType.LWord:
                    // Bit strings are printed in hexadecimal with uppercase digits and no padding,
                    // e.g. Byte "-1" is first wrapped to 255 and printed as "16#FF", and Byte "10"
                    // as "16#A".
                    return "16#" + GetStandardValue(value, dataType).ToString("X");
                case DataType.Real:
                    // Invariant culture keeps the decimal separator a dot on every machine; "E"
                    // gives six fractional digits, and "E14" below gives fourteen for LReal.
                    return GetStandardValue(value, dataType).ToString("E", CultureInfo.InvariantCulture);
                case DataType.LReal:
                    return GetStandardValue(value, dataType).ToString("E14", CultureInfo.InvariantCulture);
                case DataType.Time:
                    // Time is reduced to a millisecond count first and then rendered by
                    // TimerFormatter, so each accepted input spelling of one duration gives the
                    // same output.
                    return new TimerFormatter().ConvertToTimeFormat(GetStandardValue(value, dataType));
                case DataType.Char:
                    // GetStandardValue gives the character code as an sbyte, and Convert.ToChar
                    // turns it back into a character, so "'A'" and "65" both print as "'A'"; a
                    // negative code makes Convert.ToChar throw OverflowException.
                    return "'" + Convert.ToChar(GetStandardValue(value, dataType)).ToString() + "'";
                case DataType.WChar:
                    // WChar does not go through GetStandardValue: the raw text goes to
                    // ControlCharacterConverter and the result is wrapped in single quotes.
                    ControlCharacterConverter convertControlCharacter = new ControlCharacterConverter();
                    value = convertControlCharacter.ConvertToControlCharacter(value);
                    return "'" + value + "'";
                default:
                    // dynamic lets the boxed result of any other type be printed, e.g. SInt
                    // "16#FF" prints as "-1"; types GetStandardValue does not handle return null
                    // and become an empty string.
                    dynamic standardValue = GetStandardValue(value, dataType);
                    return standardValue == null ? string.Empty : standardValue.ToString();
            }
        }

        /// <summary>
        /// Gets the standard value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="dataType">The data type.</param>
        /// <returns>Standard output value</returns>
        public dynamic GetStandardValue(string value, DataType dataType)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Negative text for a bit-string type is mapped onto the unsigned range first,
            // otherwise the unsigned parsers below would reject it and return 0.
            value = RetrieveDataTypeForBitString(value, dataType);

            switch (dataType)
            {
                // Each integer branch works the same way: ConvertToNumber rewrites the text as a
                // decimal string, then TryParse reads it; on failure TryParse leaves the out
                // variable at its default, so bad or out-of-range input returns 0 (or false)
                // instead of throwing.
                case DataType.Bool:
                    bool boolVal;
                    bool.TryParse(ConvertToNumber(value, DataType.Bool), out boolVal);
                    return boolVal;
                case DataType.SInt:
                    sbyte sbyteVal;
                    sbyte.TryParse(ConvertToNumber(value, dataType), out sbyteVal);
                    return sbyteVal;
                case DataType.Int:
                    short shortVal;
                    short.TryParse(ConvertToNumber(value, dataType), out shortVal);
                    return shortVal;
                case DataType.DInt:
                    int intVal;
                    int.TryParse(ConvertToNumber(value, dataType), out intVal);
                    return intVal;
                // Paired types share one parser; the type handed to ConvertToNumber only has to
                // fall in the same case group of GetConvertedValue, so Byte versus USInt makes no
                // difference there.
                case DataType.Byte:
                case DataType.USInt:
                    byte byteVal;
                    byte.TryParse(ConvertToNumber(value, DataType.Byte), out byteVal);
                    return byteVal;
                case DataType.Word:
                case DataType.UInt:
                    ushort ushortVal;
                    ushort.TryParse(ConvertToNumber(value, DataType.UInt), out ushortVal);
                    return ushortVal;
                case DataType.DWord:
                case DataType.UDInt:
                    uint uintVal;
                    uint.TryParse(ConvertToNumber(value, DataType.UDInt), out uintVal);
                    return uintVal;
                case DataType.LInt:
                    long longVal;
                    long.TryParse(ConvertToNumber(value, dataType), out longVal);
                    return longVal;
                case DataType.LWord:
                case DataType.ULInt:
                    ulong ulongVal;
                    ulong.TryParse(ConvertToNumber(value, DataType.ULInt), out ulongVal);
                    return ulongVal;
                case DataType.Real:
                    // Real and LReal text is passed to RealValueConverter; the bit-string step
                    // above leaves these types unchanged.
                    return new RealValueConverter().ProcessRealValue(value);
                case DataType.LReal:
                    return new RealValueConverter().ProcessLRealValue(value);
                case DataType.Char:
                    // Char yields an sbyte character code, while WChar below yields a boxed char.
                    return ConvertToChar(value);
                case DataType.WChar:
                    return ConvertToWChar(value);
                case DataType.Time:
                    return ConvertTimeFormatToMilliseconds(value);
                case DataType.String:
                    return ConvertToString(value);
                case DataType.WString:
                    return ConvertToWString(value);
                // Types without a branch return null, which GetOutputValueFormat turns into an
                // empty string.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Convert the value to a number.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="type">The type.</param>
        /// <exception cref="System.ArgumentNullException">value</exception>
        /// <returns>The number representation of the value for the specified data type.</returns>
        public string ConvertToNumber(string value, DataType type)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Default base type
            int baseType = 10;
            // Underscores act as digit separators and are dropped before the radix check, e.g.
            // "2#1010_0101" becomes "2#10100101".
            value = value.Replace("_", "");

            // Check whether this value is binary
            if (value.StartsWith("2#"))
            {
                // A "2#" prefix selects base 2; Replace removes every occurrence of "2#", not only
                // the leading one.
                baseType = 2;
                value = value.Replace("2#", "");
            }

            // Check whether this value is hexadecimal
            if (value.StartsWith("16#"))
            {
                // A "16#" prefix selects base 16; other prefixes such as "8#" stay in the text,
                // which then fails to convert and comes back unchanged.
                baseType = 16;
                value = value.Replace("16#", "");
            }

            // The result is the decimal form when conversion succeeds, or the prefix-stripped text
            // when it fails.
            return GetConvertedValue(value, type, baseType);
        }

        /// <summary>
        /// Gets the converted value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="type">The type.</param>
        /// <param name="baseType">Type of the base.</param>
        /// <returns>Converted value</returns>
        private string GetConvertedValue(string value, DataType type, int baseType)
        {
            // Convert with an explicit base reads base-2 and base-16 digits as two's complement
            // for signed targets, so Int "16#FFFF" gives "-1" while UInt "16#FFFF" gives "65535".
            try
            {
                switch (type)
                {
                    case DataType.Bool:
                        return ConvertToBool(value, baseType);
                    case DataType.SInt:
                        return Convert.ToSByte(value, baseType).ToString();
                    case DataType.Byte:
                    case DataType.USInt:
                        return Convert.ToByte(value, baseType).ToString();
                    case DataType.Int:
                        return Convert.ToInt16(value, baseType).ToString();
                    case DataType.Word:
                    case DataType.UInt:
                        return Convert.ToUInt16(value, baseType).ToString();
                    case DataType.DWord:
                    case DataType.UDInt:
                        return Convert.ToUInt32(value, baseType).ToString();
                    case DataType.DInt:
                        return Convert.ToInt32(value, baseType).ToString();
                    case DataType.LWord:
                    case DataType.ULInt:
                        return Convert.ToUInt64(value, baseType).ToString();
                    case DataType.LInt:
                        return Convert.ToInt64(value, baseType).ToString();
                    // Types outside the integer list pass through unchanged.
                    default:
                        return value;
                }
            }
            catch (ArgumentException)
            {
                // Argument, format and overflow failures all return the input unchanged, leaving
                // the caller's TryParse to decide: Byte "300" overflows, comes back as "300", and
                // byte.TryParse then rejects it, giving 0. An InvalidCastException from
                // ConvertToBool is not caught here.
                return value;
            }
            catch (FormatException)
            {
                return value;
            }
            catch (OverflowException)
            {
                return value;
            }
        }

        /// <summary>
        /// Convert the time format to milliseconds.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException">value</exception>
        /// <returns>Converts the time format to milliseconds.</returns>
        private long ConvertTimeFormatToMilliseconds(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Lowercasing lets "TIME#", "Time#" and "T#" match the prefix checks; it uses the
            // current culture, unlike the prefix checks in the other methods.
            value = value.ToLower(CultureInfo.CurrentCulture);
            value = value.Replace("_", "");

            // Check whether this value "TIME#", i.e. in IEC string format
            bool isConvert = false;
            // Either prefix marks text with time units; without one, the value must be a plain
            // millisecond number.
            if (value.StartsWith("time#"))
            {
                int startIndex = "time#".Length;
                value = value.Substring(startIndex, value.Length - startIndex);
                isConvert = true;
            }

            // Check whether this value "T#", i.e. in S7 string format
            if (value.StartsWith("t#"))
            {
                int startIndex = "t#".Length;
                value = value.Substring(startIndex, value.Length - startIndex);
                isConvert = true;
            }

            // Prefixed text such as "1s500ms" goes to DataExtractor for unit parsing; unprefixed
            // text is read as an integer millisecond count, and non-numeric text makes
            // Convert.ToInt64 throw a FormatException that is not caught.
            return Convert.ToInt64(isConvert ? new DataExtractor().GetTotalMilliSeconds(value) : Convert.ToInt64(value));
        }

        /// <summary>
        /// Convert the value to char.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>the number of type char.</returns>
        private sbyte ConvertToChar(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // A quoted literal is read as a character and its code returned: "'A'" gives 65. Trim
            // removes all surrounding quotes and Convert.ToChar needs exactly one character left,
            // so "'AB'" throws FormatException; codes above 127 overflow the sbyte.
            if (value.Contains("'"))
            {
                value = value.Trim('\'');
                return Convert.ToSByte(Convert.ToChar(value));
            }
            else
            {
                // Unquoted text is taken as a numeric code; anything sbyte.TryParse rejects gives
                // 0.
                sbyte sbyteVal;
                sbyte.TryParse(value, out sbyteVal);
                return sbyteVal;
            }
        }

        /// <summary>
        /// Convert the value to wide char.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>the character value.</returns>
        private object ConvertToWChar(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The prefix test ignores case; the Substring skips the prefix plus one character and
            // drops the last one, i.e. the quotes: "WCHAR#'a'" (9 characters) keeps 1 character
            // from index 7, giving "a".
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("wchar#"))
            {
                value = value.Substring("wchar#".Length + 1, value.Length - "wchar#".Length - 2);

                // Text starting with "$" is passed through ControlCharacterConverter first, so a
                // multi-character sequence can become the single character Convert.ToChar needs.
                if (value.StartsWith("$"))
                {
                    ControlCharacterConverter controlCharacter = new ControlCharacterConverter();
                    value = controlCharacter.ConvertToEscapeCharacter(value);
                }
            }

            // Convert.ToChar requires exactly one character; unprefixed input is used as given, so
            // "a" works but "'a'" throws FormatException.
            return Convert.ToChar(value);
        }

        /// <summary>
        /// Convert the value to bool.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="baseType">Type of the base.</param>
        /// <exception cref="System.ArgumentNullException">value</exception>
        /// <exception cref="System.InvalidCastException">Cast Exception Message</exception>
        /// <returns>BOol value</returns>
        public string ConvertToBool(string value, int baseType)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Single-character input goes straight to the switch. Longer input in base 2 or 16 is
            // read again by int.Parse as if decimal, so "2#01" (digits "01") becomes "1" and gives
            // True, while "2#10" becomes "10" and throws.
            if (value.Length != 1)
            {
                if (baseType != 10)
                {
                    value = int.Parse(value).ToString();
                }
                else
                {
                    // Longer decimal text goes to Convert.ToBoolean, which accepts "true" or
                    // "false" in any case; other text such as "10" throws FormatException, which
                    // GetConvertedValue catches, so the Bool result becomes False.
                    return Convert.ToBoolean(value).ToString();
                }
            }

            // Only "0" and "1" map to a value; any other single character, such as "2" or "t",
            // throws InvalidCastException, which GetConvertedValue does not catch.
            switch (value)
            {
                case "0":
                    return false.ToString();
                case "1":
                    return true.ToString();
                default:
                    throw new InvalidCastException();
            }
        }

        /// <summary>
        /// Convert the bit data type.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="actualDataType">Actual type of the data.</param>
        /// <exception cref="System.ArgumentNullException">value</exception>
        /// <returns>DataType for converted value.</returns>
        public string RetrieveDataTypeForBitString(string value, DataType actualDataType)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Only text starting with "-" on the four bit-string types is changed; everything
            // else, including negative signed integers, is returned as is.
            if (value.StartsWith("-"))
            {
                switch (actualDataType)
                {
                    case DataType.Byte:
                    case DataType.Word:
                    case DataType.DWord:
                    case DataType.LWord:
                        return ConvertNegativeToPositiveRange(actualDataType, value);

                    default:
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// Conversion of Negative to Possitive values
        /// </summary>
        /// <param name="dataType">Inputted DataType</param>
        /// <param name="value">Negative value to be converted.</param>
        /// <returns>Output positive value</returns>
        private string ConvertNegativeToPositiveRange(DataType dataType, dynamic value)
        {
            // The maximum comes back as a dynamic typed value and is widened to decimal, which
            // holds even the 64-bit maximum exactly.
            decimal mid = GetBitStringMaximumValue(dataType);
            // Adding max + 1 gives the two's-complement bit pattern: Byte "-1" yields 255 - 1 + 1
            // = 255, Word "-1" yields 65535. The text must be a plain decimal that
            // Convert.ToDecimal can read, otherwise its FormatException propagates.
            decimal convertedValue = mid + Convert.ToDecimal(value) + 1;

            // The wrapped value is used only when it lands above half the range, for Byte from -1
            // to -128 (-128 gives 128 > 127); "-129" gives 127, so the original text is returned
            // and the later unsigned parse turns it into 0.
            return convertedValue > Math.Floor(mid / 2) ? convertedValue.ToString(CultureInfo.InvariantCulture) : value;
        }

        /// <summary>
        /// To get Bitstring's maximum value.
        /// </summary>
        /// <param name="dataType">Inputted dataType</param>
        /// <returns>Output maximum value for specified datatype.</returns>
        private dynamic GetBitStringMaximumValue(DataType dataType)
        {
            // ConvertNegativeToPositiveRange reaches this only for the four bit-string types, so
            // the 0 default is not used on that path.
            switch (dataType)
            {
                case DataType.Byte:
                    return (byte)255; // 2^8-1
                case DataType.Word:
                    return ushort.MaxValue; // 2^16-1
                case DataType.DWord:
                    return uint.MaxValue; // 2^32-1
                case DataType.LWord:
                    return ulong.MaxValue; // 2^64-1
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Convert the value to string.
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>String value</returns>
        private string ConvertToString(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The prefix is matched case-insensitively; after it is removed, Trim strips every
            // leading and trailing single quote, so "STRING#'abc'" gives "abc".
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("string#"))
            {
                value = value.Substring(("string#".Length), value.Length - ("string#".Length));
                value = value.Trim('\'');
            }
            // Unprefixed text loses exactly one pair of enclosing quotes, so "'abc'" also gives
            // "abc" while "''abc''" keeps one pair.
            if (value.StartsWith("'") && value.EndsWith("'"))
            {
                value = value.Substring(1, value.Length - 2);
            }

            return value;
        }

        /// <summary>
        /// Convert the value to WString.
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>Wide-string value</returns>
        private string ConvertToWString(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Prefix handling matches ConvertToString, but there is no step for unprefixed quoted
            // text, so "'abc'" is returned with its quotes.
            if (value.ToLower(CultureInfo.InvariantCulture).StartsWith("wstring#"))
            {
                value = value.Substring(("wstring#".Length), value.Length - ("wstring#".Length));
                value = value.Trim('\'');
            }
            return value;
        }
    }
}
