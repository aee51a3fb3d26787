/*
 * Parses text into a double, accepting either a dot or a comma as the decimal mark. The choice
 * depends on the current thread's culture rather than on the culture argument. Empty or non-string
 * input becomes 0, and text that still cannot be parsed raises a TypeConversionException.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class TolerantDoubleConverter : DoubleConverter
    {
        public TolerantDoubleConverter()
        {}

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            double valDouble = 0;

            string valStr = value as string;
            if (string.IsNullOrEmpty(valStr))
            {
                return valDouble;
            }

            // The other mark is swapped in only when the culture's own mark is absent and the
            // other mark appears exactly once and not at the start. With "." as the separator,
            // "3,5" becomes "3.5" and parses to 3.5, while ",5" or "1,2,3" stays as it is.
            string currCultureNumberDecimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (currCultureNumberDecimalSeparator.Equals("."))
            {
                int dotIndex = valStr.IndexOf('.');
                if (dotIndex < 0)
                {
                    int commaFirstIndex = valStr.IndexOf(',');
                    int commaLastIndex = valStr.LastIndexOf(',');
                    if (commaFirstIndex > 0 && commaFirstIndex == commaLastIndex)
                    {
                        valStr = valStr.Replace(',', '.');
                    }                    
                }
            }
            else if (currCultureNumberDecimalSeparator.Equals(","))
            {
                int commaIndex = valStr.IndexOf(',');
                if (commaIndex < 0)
                {
                    int dotFirstIndex = valStr.IndexOf('.');
                    int dotLastIndex = valStr.LastIndexOf('.');
                    if (dotFirstIndex > 0 && dotFirstIndex == dotLastIndex)
                    {
                        valStr = valStr.Replace('.', ',');
                    }
                }
            }

            // TryParse without a format provider also uses the current culture.
            if (Double.TryParse(valStr, out valDouble))
            {
                return valDouble;
            }

            Automation.Basics.MultiLanguageString msg = SharedResources.GetString("InvalidDoubleValue", Double.MinValue.ToString(), Double.MaxValue.ToString());
            throw new TypeConversionException(msg);
        }
    }
}
