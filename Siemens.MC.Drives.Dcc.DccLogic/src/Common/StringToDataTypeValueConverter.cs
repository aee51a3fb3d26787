using Siemens.Automation.Basics;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Utility class for converting a string to acx data types
    /// </summary>
    internal static class StringToDataTypeValueConverter
    {
        /// <summary>
        /// Every failed conversion throws ArgumentException with this same text, so callers cannot
        /// tell which type failed.
        /// </summary>
        private const string s_InvalidStringValueErrorMessage = "Invalid string value!";

        /// <summary>
        /// Convert string to acxdatatype
        /// </summary>
        /// <param name="valueAsString">Input value which will be converted</param>
        /// <returns>Converted value as acxdatatype</returns>
        internal static acxdatatype StringToAcxDataType(string valueAsString)
        {
            acxdatatype convertedValue;

            // Matching ignores case. A null, empty or unknown name throws. Enum.TryParse also
            // accepts numeric strings, so "7" succeeds even when no member has that value.
            if (Enum.TryParse(valueAsString, true, out convertedValue) == false)
            {
                throw new ArgumentException(s_InvalidStringValueErrorMessage);
            }

            return convertedValue;
        }

        /// <summary>
        /// Convert string to acxdisplaytype
        /// </summary>
        /// <param name="valueAsString">Input value which will be converted</param>
        /// <returns>Converted value as acxdisplaytype</returns>
        internal static acxdisplaytype StringToAcxDisplayType(string valueAsString)
        {
            acxdisplaytype convertedValue;

            // The same rules apply here: case is ignored and numeric strings are accepted.
            if (Enum.TryParse(valueAsString, true, out convertedValue) == false)
            {
                throw new ArgumentException(s_InvalidStringValueErrorMessage);
            }

            return convertedValue;
        }

        /// <summary>
        /// Convert string to BicoInputType
        /// </summary>
        /// <param name="valueAsString">Input value which will be converted</param>
        /// <returns>Converted value as BicoInputType</returns>
        internal static BicoInputType StringToBicoInputType(string valueAsString)
        {
            BicoInputType convertedValue;

            if (Enum.TryParse(valueAsString, true, out convertedValue) == false)
            {
                throw new ArgumentException(s_InvalidStringValueErrorMessage);
            }

            return convertedValue;
        }

        /// <summary>
        /// Convert string to BicoOutputFlags
        /// </summary>
        /// <param name="valueAsString">Input value which will be converted</param>
        /// <returns>Converted value as BicoOutputFlags</returns>
        internal static BicoOutputFlags StringToBicoOutputFlags(string valueAsString)
        {
            BicoOutputFlags convertedValue;

            // For this flags enum, a comma-separated list of member names parses to their bitwise
            // OR.
            if (Enum.TryParse(valueAsString, true, out convertedValue) == false)
            {
                throw new ArgumentException(s_InvalidStringValueErrorMessage);
            }

            return convertedValue;
        }
    }
}
