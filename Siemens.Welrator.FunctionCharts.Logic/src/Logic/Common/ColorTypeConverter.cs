/*
 * Color picker converter that can put an extra entry with ARGB value zero at the top of the
 * standard colors. Any zero-valued color is shown as a localized default-color label. ConvertTo
 * accepts only Color values and throws NotSupportedException for anything else, including null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.UI.Controls;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class ColorTypeConverter : ColorPickerTypeConverter
    {
        /// <summary>
        /// Set once by the constructor; decides whether GetStandardValues prepends the zero-value
        /// entry.
        /// </summary>
        private bool m_AddDefaultEntry;

        public ColorTypeConverter(bool addDefaultEntry)
        {
            m_AddDefaultEntry = addDefaultEntry;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var oldStandardColors = base.GetStandardValues(context);
            if (m_AddDefaultEntry)
            {
                // The list grows by one: base colors are copied starting at index 1, so index 0
                // holds Color.FromArgb(0). For example, 20 base colors become 21 entries.
                var newStandardColors = new Color[oldStandardColors.Count + 1];
                newStandardColors[0] = Color.FromArgb(0);
                oldStandardColors.CopyTo(newStandardColors, 1);
                return new TypeConverter.StandardValuesCollection(newStandardColors);
            }
            return oldStandardColors;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is Color)
            {
                // Transparent color has a zero value, thus can possibly indicate as well the "default"
                // color semantics and has to be handled as a special case.
                if (((Color)value).ToArgb() == 0)
                {
                    if (destinationType == typeof(MultiLanguageString))
                    {
                        return new MultiLanguageString("DefaultColor", typeof(ColorTypeConverter));
                    }
                    if (destinationType == typeof(string))
                    {
                        return (new MultiLanguageString("DefaultColor", typeof(ColorTypeConverter))).ToString();
                    }
                }
                // Nonzero colors, and zero colors requested as other destination types, use the
                // base picker conversion.
                return base.ConvertTo(context, culture, value, destinationType);
            }
            throw new NotSupportedException();
        }
    }
}
