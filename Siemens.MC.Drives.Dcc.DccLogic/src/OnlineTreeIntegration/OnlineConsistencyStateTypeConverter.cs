using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.UI;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration
{
    /// <summary>
    /// Converts an int compare state into an icon as Image or ImageResource. Conversion from any
    /// type is refused.
    /// </summary>
    internal class OnlineConsistencyStateTypeConverter : TypeConverter
    {
        // Returns whether this converter can convert an object of the given type to the type of this
        // converter, using the specified context.
        public override bool CanConvertFrom(ITypeDescriptorContext context,
            Type sourceType)
        {
            return false;
        }

        // Returns whether this converter can convert the object to the specified type, using the specified
        // context.
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if(destinationType == null)
            {
                // The null check on the destination type runs before any comparison.
                throw new ArgumentNullException("destinationType");
            }
            return ((destinationType.Equals(typeof(ImageResource))) ||
                    (destinationType.Equals(typeof(Image))));
        }

        // Converts the given object to the type of this converter, using the specified context and
        // culture information.
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture,
            object value)
        {
            // no conversion needed since we don't draw this state in a grid
            return null;
        }

        //Converts the given value object to the specified type, using the specified context and culture information.
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            if(value == null)
            {
                return null;
            }
            // Anything other than a boxed int yields null rather than an exception.
            if(!(value is int))
            {
                return null;
            }

            var consistencyState = (int)value;

            ImageResource mainStateImageResource;
            if(destinationType == typeof(Image))
            {
                mainStateImageResource = ConvertToImageResource(consistencyState);
                // Image output is a bitmap of the same resource. A state without an icon gives
                // null.
                return mainStateImageResource?.Bitmap();
            }
            if(destinationType == typeof(ImageResource))
            {
                return ConvertToImageResource(consistencyState);
            }
            return null;
        }

        // Returns whether this object supports a standard set of values, using the specified context.
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        // Returns whether the collection of standard values is an exclusive list, using the specified context.
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        // Returns a collection of standard values for the data type this type converter is designed for when provided with a format context.
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // we do not support GetStandardValuesExclusive => we do not need to implement this.
            throw new NotSupportedException();
        }

        // Returns whether the specified value is valid for this converter, using the specified context.
        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            return true;
        }

        private ImageResource ConvertToImageResource(int consistencyState)
        {
            return GetMainStateImageResource(consistencyState);
        }

        private Icon ConvertToResourceId(int consistencyState)
        {
            // State 0 and unlisted values map to no icon. 100 shares the not-compared icon with 1.
            switch(consistencyState)
            {
                case 0:
                    return null;
                case 1:
                    return Resources.ICO_PE_CompareOnNotCompared;
                case 2:
                    return Resources.ICO_PE_CompareOnEqual;
                case 3:
                    return Resources.ICO_PE_CompareOnOnly1;
                case 4:
                    return Resources.ICO_PE_CompareOnOnly2;
                case 5:
                    return Resources.ICO_PE_CompareOnUnEqual;
                case 6:
                    return Resources.ICO_PE_IncompatibleVersion;
                case 100:
                    return Resources.ICO_PE_CompareOnNotCompared;
            }
            return null;
        }

        private ImageResource GetMainStateImageResource(int consistencyState)
        {
            // Negative states are rejected before the lookup.
            if(consistencyState < 0)
            {
                return null;
            }

            Icon id = ConvertToResourceId(consistencyState);
            if(id == null)
            {
                return null;
            }

            return new ImageResource(id);
        }
    }
}
