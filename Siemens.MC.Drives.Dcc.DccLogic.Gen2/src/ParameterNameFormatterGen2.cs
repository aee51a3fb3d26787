/*
 * Builds the parameter text shown for a DCC pin from an optional BICO prefix and a 'p' or 'r'
 * identifier. FormatParameterText joins the two public helpers and returns an empty string when no
 * parameter number is given.
 */
using System.Text;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2
{
    internal class ParameterNameFormatterGen2 : IParameterNameFormatter
    {
        public string FormatParameterText(bool isPinBico, DccDataType pinDataType, bool isPinInput, ushort? parameterNumber)
        {
            if (!parameterNumber.HasValue)
            {
                return string.Empty;
            }

            StringBuilder parameterTextBuilder = new StringBuilder(10);

            parameterTextBuilder.Append(GetBicoPrefix(isPinBico, pinDataType, isPinInput));
            parameterTextBuilder.Append(GetParameterIdentifier(isPinBico, isPinInput, parameterNumber.Value));

            return parameterTextBuilder.ToString();
        }

        public string GetBicoPrefix(bool isPinBico, DccDataType pinDataType, bool isPinInput)
        {
            if (isPinBico)
            {
                StringBuilder bicoPrefixBuilder = new StringBuilder();
                // Only BOOL yields 'B' and every other data type yields 'C'. The prefix ends with
                // a space, so a BOOL input gives "BI ".
                char bicoType = pinDataType == DccDataType.BOOL ? 'B' : 'C';
                char inputOutput = isPinInput ? 'I' : 'O';
                bicoPrefixBuilder.Append(bicoType);
                bicoPrefixBuilder.Append(inputOutput);
                bicoPrefixBuilder.Append(" ");
                return bicoPrefixBuilder.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Inputs get 'p' and outputs get 'r' before the number, which is written
        /// culture-insensitively. A BICO BOOL input numbered 2900 formats as "BI p2900", and a
        /// plain output numbered 42 as "r42".
        /// </summary>
        public string GetParameterIdentifier(bool isPinBico, bool isPinInput, ushort parameterNumber)
        {
            char prefix = GetParameterPrefix(isPinInput);
            StringBuilder paraNameBuilder = new StringBuilder();
            paraNameBuilder.Append(prefix);
            paraNameBuilder.Append(CultureInsensitiveStringFormatter.ToCIString(parameterNumber));
            return paraNameBuilder.ToString();
        }

        private char GetParameterPrefix(bool isPinInput)
        {
            return isPinInput ? 'p' : 'r';
        }

    }
}
