namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
    using Siemens.Welrator.ES.ErrorHandling;

    /// <summary>
    /// Encapsulates logic around the structured alarm ID type
    /// </summary>
    internal static class StructAlarmIdHandler
    {
        /// <summary>
        /// Min and max values are hardcoded in /UML-Studium/5 Design/5.2 Modell/FunktionaleDesign/Funktionale Beschreibung der Erweiterungsfunktionen.docx
        /// </summary>
        private const string s_MinimumStructAlarmId = "51050";

        /// <summary>
        /// Min and max values are hardcoded in /UML-Studium/5 Design/5.2 Modell/FunktionaleDesign/Funktionale Beschreibung der Erweiterungsfunktionen.docx
        /// </summary>
        private const string s_MaximumStructAlarmId = "51069";

        /// <summary>
        /// Indicates a fault. See Structured Alarm Id Formatting.
        /// </summary>
        private const string s_FaultPrefix = "F";

        /// <summary>
        /// Indicates an alarm. See Structured Alarm Id Formatting.
        /// </summary>
        private const string s_AlarmPrefix = "A";

        /// <summary>
        /// Check if StructAlarmID inputs of a block are valid
        /// </summary>
        /// <param name="pinType">block pintype</param>
        /// <param name="stringValue">string value that is checked</param>
        /// <returns>SinamicsResult.OK or! code usererror => override control of oa pin (entered string is considered as user input depending of the message), the pin is set to min value from pintype</returns>
        public static IEsResult ValidateStructAlarmId(IPinType pinType, string stringValue)
        {
            // Pin limits may carry an F or A prefix, which is removed before parsing.
            string minimumValue = RemovePrefix(pinType.MinValue.ToString());
            string maximumValue = RemovePrefix(pinType.MaxValue.ToString());

            ushort minimum;
            ushort maximum;
            if (!ushort.TryParse(minimumValue, out minimum) || !ushort.TryParse(maximumValue, out maximum))
            {
                // Limits that are not unsigned 16-bit numbers reject every value.
                return new SinamicsResult(SinamicsResultCode.Error_ValueOutOfRange);
            }

            string[] errorText;
            if (CheckRangeOfStructAlarmId(stringValue, minimum, maximum, out errorText))
            {
                return SinamicsResult.Ok;
            }

            return new SinamicsResult(SinamicsResultCode.Error_ValueOutOfRange_1s1s, errorText);
        }

        /// <summary>
        /// Encapsulates logic around the structured alarm ID type
        /// </summary>
        /// <param name="value">structured ID type (F51050 - A51069) to be parsed (format: FxxxA</param>
        /// <param name="minimumValueStr">Proposal for new minimum value of the structured ID type</param>
        /// <param name="maximumValueStr">Proposal for new maximum value of the structured ID type</param>
        /// <param name="outputValue">an output parameter to be given back containing the modified value</param>
        /// <param name="targetAttributes">iecAttributes of actual pin-type (values are changed in this function)</param>
        public static void ParseStructAlarmId(string value, string minimumValueStr, string maximumValueStr, ref string outputValue, ref IDictionary<string, object> targetAttributes)
        {
            ushort min = ValueConverter.SafeGenericConvert<ushort>(minimumValueStr ?? s_MinimumStructAlarmId);
            ushort max = ValueConverter.SafeGenericConvert<ushort>(maximumValueStr ?? s_MaximumStructAlarmId);
            ushort test = ValueConverter.SafeGenericConvert<ushort>(value);
            // The range is split at its midpoint. With the defaults, (51069 - 51050) / 2 = 9 gives
            // half = 51059, so F51050 to F51059 and A51060 to A51069.
            ushort half = (ushort)(min + ((max - min) / 2));
            if (min <= test && test <= half)
            {
                // Add the F-prefix to mark the value to be treated as structured alarm
                outputValue = s_FaultPrefix + value;
            }
            else if (half < test && test <= max)
            {
                // Add the A-prefix to mark the value to be treated as structured alarm
                outputValue = s_AlarmPrefix + value;
            }
            else
            {
                // An out-of-range value becomes the minimum as a fault ID.
                outputValue = s_FaultPrefix + min.ToString();
            }

            // Stored limits always carry F on the minimum and A on the maximum, whatever the
            // input.
            targetAttributes.Add("MinimumValue", s_FaultPrefix + min.ToString());
            targetAttributes.Add("MaximumValue", s_AlarmPrefix + max.ToString());
        }

        /// <summary>
        /// Check if the given range of a StructAlarmID is valid
        /// </summary>
        /// <param name="value">a string which represents the given value</param>
        /// <param name="minimumValue">minimum allowed value</param>
        /// <param name="maximumValue">maximum allowed</param>
        /// <param name="errorText">out StructuredAlarmId text to be used in case of an error (i.e. F51050, A51069)</param>
        /// <returns>if the String is valid to be used as a Structured Alarm ID.</returns>
        internal static bool CheckRangeOfStructAlarmId(string value, ushort minimumValue, ushort maximumValue, out string[] errorText)
        {
            // The midpoint must be the same as in ParseStructAlarmId, so that parsed values pass
            // this check.
            ushort half = (ushort)(minimumValue + ((maximumValue - minimumValue) / 2));
            errorText = new[] { s_FaultPrefix + minimumValue.ToString(), s_AlarmPrefix + maximumValue.ToString() };
            if (!string.IsNullOrEmpty(value))
            {
                // The prefix must match the half. A51055 fails even though it lies within 51050 to
                // 51069.
                string prefix = value[0].ToString();
                ushort test;
                if (ushort.TryParse(value.Substring(1), out test))
                {
                    if (prefix.Equals(s_FaultPrefix) && minimumValue <= test && test <= half)
                    {
                        return true;
                    }
                    else if (prefix.Equals(s_AlarmPrefix) && half < test && test <= maximumValue)
                    {
                        return true;
                    }
                }
            }

            // Null, empty or unparseable input, and prefixes other than uppercase F or A, fail.
            return false;
        }

        /// <summary>
        /// Removes the prefixes of an StructAlarmID.
        /// </summary>
        /// <param name="value">input value for removing the prefix.</param>
        /// <returns>a string without the prefixes</returns>
        private static string RemovePrefix(string value)
        {
            if (value.StartsWith(s_FaultPrefix) || value.StartsWith(s_AlarmPrefix))
            {
                // Only one leading prefix character is removed.
                return value.Substring(1);
            }

            return value;
        }
    }
}
