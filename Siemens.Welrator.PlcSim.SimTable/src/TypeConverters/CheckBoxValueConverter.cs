/*
 * Specializes the row value converter for checkbox cells: a string target always gets an empty
 * string, so the grid shows no text next to the box, and every other target falls through to the
 * base conversion.
 */
namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    using Siemens.Welrator.PlcSim.Common;

    internal class CheckboxValueConverter : ValueConverterRedesign
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Checkbox in grid does need a string representation ... so return an empty string for that scenario
            if (destinationType == typeof(string))
            {
                return "";
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
        public static CheckboxValueConverter GetBl(Automation.ObjectFrame.ICoreObject co)
        {
            // Looks up the business-logic object registered under this checkbox key for the given
            // core object.
            return co.GetBl<CheckboxValueConverter>("PlcSim.SimTable.TypeConverters.Checkbox");
        }
    }
}
