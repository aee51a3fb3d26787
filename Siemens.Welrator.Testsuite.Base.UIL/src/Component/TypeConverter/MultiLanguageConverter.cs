using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.TypeConverter
{
    /// <summary>
    /// TypeConverter for <see cref="MultiLanguageString"/>
    /// </summary>
    public class MultiLanguageConverter : System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// Converts the <see cref="MultiLanguageString"/> to a string if it's possible. 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Null is rejected before the destination type is checked, so even a conversion that
            // would return the value unchanged throws for null.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // For any destination other than string, the value is handed back unconverted.
            if (destinationType != typeof(string))
            {
                return value;
            }

            // The text comes from the value's own ToString, so the culture argument has no effect
            // on the result.
            return value.ToString();
        }

        /// <summary>
        /// Converts a string to a <see cref="MultiLanguageString"/> if it's possible. 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The input is returned as given and a string is not wrapped here; the adapter's
            // PropertyValue setter builds the MultiLanguageString from non-MultiLanguageString
            // input.
            return value;
        }

        /// <summary>
        /// Returns whether this converter can convert the object to the specified type.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(MultiLanguageString));
        }

        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string is accepted as a source type.
            return sourceType == typeof(string);
        }
    }
}
