/*
 * Converts between the plain string a dialog field shows and the SecurePassword a property adapter
 * stores, adding string to the types the base TypeConverter supports.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.DomainServices;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection
{
    /// <summary>
    /// Handles the conversion of a SecurePassword between the SecurePassword and string type.
    /// Required for example for ToolTips!
    /// </summary>
    internal class SecurePasswordTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            var result = base.CanConvertFrom(context, sourceType);

            // String is only added when the base refuses it, so every type the base accepts stays
            // accepted.
            if (!result && sourceType == typeof(string))
            {
                result = true;
            }

            return result;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            object result = null;

            if (value == null)
            {
                // Null is refused outright instead of becoming a null password.
                throw new ArgumentNullException(nameof(value));
            }

            // Any non-string input falls through and returns null; the base ConvertFrom is not
            // consulted.
            if (value is string plainString)
            {
                result = SecurePassword.Create(plainString);
            }

            return result;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            var result = base.CanConvertTo(context, destinationType);

            if (!result && destinationType == typeof(string))
            {
                result = true;
            }

            return result;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            object result = null;

            if (destinationType == typeof(string))
            {
                // Returns the password in plain text; for any other destination type the result is
                // null.
                result = ((SecurePassword) value).GetPlain();
            }

            return result;
        }
    }
}
