namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Siemens.MC.Drives.Dcc.Common;
    using Siemens.MC.Drives.Dcc.Common.DataType;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

    /// <summary>
    /// Encapsulates logic around the SD time type
    /// </summary>
    internal static class SDTimeHandler
    {
        /// <summary>
        /// The method for parsing a value to the correct SDTime-format
        /// </summary>
        /// <param name="value">SD-time value to be parsed (format: something like "1ms")</param>
        /// <param name="minimumValue">Proposal for new minimum value of the SD-time</param>
        /// <param name="maximumValue">Proposal for new maximum value of the SD-time</param>
        /// <param name="outputValue">an output parameter to be given back containing the modified value</param>
        /// <param name="iecAttributes">iecAttributes of actual pin-type (values are changed in this function)</param>
        public static void ParseSDTime(string value, string minimumValue, string maximumValue, ref string outputValue, ref IDictionary<int, object> iecAttributes)
        {
            // Minimum and maximum proposals are clamped before the value, because the value is
            // clamped against them.
            float standardMinValue = (float)DataTypeHelper.GetMinValue(DccDataType.SDTimeValue);
            float standardMaxValue = (float)DataTypeHelper.GetMaxValue(DccDataType.SDTimeValue);

            float newMinimumValue;
            if (float.TryParse(minimumValue, NumberStyles.Float, DccConstants.DccCultureInfo, out newMinimumValue))
            {
                // Bounds check for extreme values
                if (newMinimumValue < standardMinValue)
                {
                    newMinimumValue = standardMinValue;
                }
                else if (newMinimumValue > standardMaxValue)
                {
                    // A proposed minimum above the standard maximum falls back to the standard
                    // minimum, not the maximum.
                    newMinimumValue = standardMinValue;
                }
            }
            else
            {
                newMinimumValue = standardMinValue;
            }

            float newMaximumValue;
            if (float.TryParse(maximumValue, NumberStyles.Float, DccConstants.DccCultureInfo, out newMaximumValue))
            {
                // Bounds check for extreme values
                if (newMaximumValue > standardMaxValue)
                {
                    newMaximumValue = standardMaxValue;
                }
                else if (newMaximumValue < standardMinValue)
                {
                    // A proposed maximum below the standard minimum falls back to the standard
                    // maximum.
                    newMaximumValue = standardMaxValue;
                }
            }
            else
            {
                newMaximumValue = standardMaxValue;
            }

            float newValue;
            // The ms suffix is stripped before parsing, so "1ms" parses as 1. A null value throws
            // here.
            if (float.TryParse(value.Replace("ms", string.Empty), NumberStyles.Float, DccConstants.DccCultureInfo, out newValue))
            {
                // Handling for values out of range, make sure we respect user-proposed min and max values here
                if (newValue < newMinimumValue)
                {
                    newValue = newMinimumValue;
                }

                // When the minimum ends above the maximum, the maximum wins. For example, min 5,
                // max 2 and value 3 give 5 and then 2.
                if (newValue > newMaximumValue)
                {
                    newValue = newMaximumValue;
                }
            }
            else
            {
                // An unparseable value becomes the minimum.
                newValue = newMinimumValue;
            }

            outputValue = DataTypeHelper.GetSdTimeCfcString(newValue);

            string[] newRsGeneralMinMaxValues = new[] { DataTypeHelper.GetSdTimeCfcString(newMinimumValue), DataTypeHelper.GetSdTimeCfcString(newMaximumValue) };
            // Add throws if the dictionary already holds this key.
            iecAttributes.Add(DomainObjectIds.Common.Attributes.DataTypeSubrange, newRsGeneralMinMaxValues);
        }
    }
}
