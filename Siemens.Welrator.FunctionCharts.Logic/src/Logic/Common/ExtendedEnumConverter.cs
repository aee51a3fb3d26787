using System;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// An extended EnumConverter. If the string could not be converted to an enum the property browser does not show the value it only shows an empty string.
    /// This behavior was changed so the property browser shows the original string value.
    /// </summary>
    public class ExtendedEnumConverter : EnumConverter
    {
        public ExtendedEnumConverter(Type type)
            : base(type)
        {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Values already of the enum type are accepted as a conversion source, in addition to
            // those the base converter accepts.
            return sourceType == EnumType || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // If the given value is already of the enum type return it so the PropertyGrid can refresh the value shown in the UI
            if (value?.GetType() == EnumType)
            {
                // The enum value is returned unchanged and is not checked against the defined
                // members, so undefined numeric values pass through.
                return value;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == EnumType || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == EnumType)
            {
                // Converting to the enum type is the identity for enum values. Every other value
                // or target type goes to the base converter.
                if (value?.GetType() == EnumType)
                {
                    return value;
                }
            }
         
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
