namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using Siemens.MC.Drives.Dcc.Common.DataType;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;

    /// <summary>
    /// Provides support for correctly display hexadecimal values.
    /// </summary>
    internal class HexadecimalConverter : StringConverter
    {
        /// <summary>
        /// The data type.
        /// </summary>
        private readonly DccDataType m_DccDataType;

        /// <summary>
        /// Initializes a new instance of the <see cref="HexadecimalConverter" /> class.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        public HexadecimalConverter(DccDataType dataType)
        {
            m_DccDataType = dataType;
        }

        /// <summary>
        /// Converts from.
        /// </summary>
        /// <param name="context">A formatting context.</param>
        /// <param name="culture">A culture info.</param>
        /// <param name="value">value.</param>
        /// <returns>returns a converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A non-string value becomes null here, so it is treated as empty input, just like
            // null or whitespace.
            string input = value as string;

            if (string.IsNullOrWhiteSpace(input))
            {
                return string.Empty;
            }

            input = input.Trim();

            // Decimal input is turned into hex; for example, "255" on a WORD gives "16#00FF".
            // Negative or unparsable text stays unchanged and then fails the final pattern.
            if (!input.StartsWith("16#", StringComparison.Ordinal))
            {
                long longValue;
                if (long.TryParse(input, out longValue))
                {
                    if (longValue >= 0)
                    {
                        // The X format only pads to a minimum width and never truncates; 300 on a
                        // BYTE gives "16#12C".
                        input = "16#" + longValue.ToString(this.GetHexaFormat(), DccConstants.DccCultureInfo);
                    }
                }
            }
            else
            {
                // The prefix is removed and the digits are re-padded; "16#ff" on a BYTE gives
                // "16#FF". Text that fails the hex check is left without its prefix and then fails
                // the final pattern.
                input = input.Substring(3);
                if (Regex.IsMatch(input, @"\A\b[0-9a-fA-F]+\b\Z", RegexOptions.Compiled))
                {
                    // GetHexaFormat throws InvalidEnumArgumentException for every data type except
                    // BYTE, WORD and DWORD, even when the input is valid. Convert.ToInt64 throws
                    // OverflowException for more than 16 hex digits.
                    input = "16#" + Convert.ToInt64(input, 16).ToString(this.GetHexaFormat(), DccConstants.DccCultureInfo);
                }
            }

            // Only a canonical "16#" followed by hex digits is returned trimmed; anything else
            // returns the original value, untouched and untrimmed.
            if (Regex.IsMatch(input, @"\A\b16#[0-9a-fA-F]+\b\Z", RegexOptions.Compiled))
            {
                return input;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Gets the hexa format depending on the type.
        /// </summary>
        /// <returns>Returns the hexa format as string.</returns>
        private string GetHexaFormat()
        {
            switch (m_DccDataType)
            {
                case DccDataType.BYTE:
                    return "X2";
                case DccDataType.WORD:
                    return "X4";
                case DccDataType.DWORD:
                    return "X8";
                default:
                    throw new InvalidEnumArgumentException("m_DccDataType");
            }
        }
    }
}
