using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>Tolerant integer converter</summary>
    public class TolerantInt32Converter : Int32Converter
    {
        /// <summary>Check for valid string to convert to integer</summary>
        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            string stringValue = value as string;
            if (stringValue != null)
            {
                int testValue;
                // Parsing uses integer style and the current culture: "12" and " -3 " are valid,
                // while "1.5", "0x10" and values beyond Int32 are not.
                return int.TryParse(stringValue, out testValue);
            }
            return base.IsValid(context, value);
        }

        /// <summary>
        /// Converts valid string to integer
        /// If a string cannot be converted to integer, integer value 0 is provided
        /// since during conversion a message is issued, but should not attempt to convert
        /// to an integer
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string stringValue = value as string;
            if (stringValue != null)
            {
                int result;
                // On failure the result stays 0, so "abc" or "99999999999" becomes 0 instead of
                // throwing. IsValid is what reports such input.
                int.TryParse(stringValue, out result);
                return result;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
