/*
 * Turns SectionType values into fixed English names, one per listed member, whatever destination
 * type or culture is requested. Values that are not a SectionType, or a member missing from the
 * switch, go to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class SectionTypeConverter : TypeConverter
    {
        public SectionTypeConverter() { }

        /// <summary>
        /// Converts the section type value into its readable string.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The check matches only a boxed SectionType, so a name string passed in is not
            // handled here.
            if (value is SectionType)
            {
                switch ((SectionType)value)
                {
                    case SectionType.Input:
                        return "Input";
                    case SectionType.InOut:
                        return "InOut";
                    case SectionType.Output:
                        return "Output";
                    case SectionType.Result:
                        return "Result";
                    case SectionType.Static:
                        return "Static";
                    case SectionType.Temp:
                        return "Temp";
                }
            }
            
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
