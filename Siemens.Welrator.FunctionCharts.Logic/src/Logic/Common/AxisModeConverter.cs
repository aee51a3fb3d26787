/*
 * Converts axis modes between the AxisMode enum, a byte code, localized display text and
 * MultiLanguageString objects for property editing. The constructor builds one resource-backed
 * MultiLanguageString per mode. GetStandardValues offers those two objects as the choice list.
 * ConvertFrom and IsValid recognise them by comparing against the same two instances, and
 * ConvertTo hands those instances back out, so a value picked from the list converts back to its
 * mode. Any combination not handled here falls to EnumConverter.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using System.ComponentModel;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;


namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// Converters needed to format adapter value.
    /// The values of the ENUMs are just interpreted as numerical values. The values are
    /// judged by their value and not by by their names.
    /// </summary>
    public class AxisModeConverter : EnumConverter
    {

        // the various Display Names of the Enum Values
        private List<MultiLanguageString> m_Modes = null;


        // taken from the ID of the resx file
        private MultiLanguageString multiLinear;
        private MultiLanguageString multiLogarthmic;

        /// <summary>
        /// Default Constructor of this Class
        /// </summary>
        public AxisModeConverter() : base(typeof(AxisMode))
        {
            // Array of all Enums to Convert
            this.m_Modes = new List<MultiLanguageString>();

            // Both display texts are resolved by resource ID through this converter's type.
            multiLinear = new MultiLanguageString("ModeLinear", typeof(AxisModeConverter));
            multiLogarthmic = new MultiLanguageString("ModeLogarithmic", typeof(AxisModeConverter));

            // The order of insertion is the order of the choice list: linear first, then
            // logarithmic.
            m_Modes.Add(multiLinear);
            m_Modes.Add(multiLogarthmic);
        }

        // Combobox values
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(this.m_Modes);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // String is not named here, so whether string is a valid target is left to
            // EnumConverter.
            if (destinationType == typeof(AxisMode) || destinationType == typeof(byte) ||
                (destinationType == typeof(MultiLanguageString)))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
                return null;
            // Only the byte codes 0 and 1 map to a mode. Any other byte skips the switch and,
            // because the destination is AxisMode, reaches the base converter at the end.
            if (destinationType == typeof(AxisMode) && value.GetType() == typeof(byte))
            {
                switch ((byte)value)
                {
                    case 0:
                        return AxisMode.Linear;
                    case 1:
                        return AxisMode.Logarithmic;
                }
            }
            // An AxisMode becomes the current text of its MultiLanguageString, and a string is
            // returned unchanged. Any other source type falls through to the later checks.
            if (destinationType == typeof(string))
            {
                if (value.GetType() == typeof(AxisMode))
                {
                    AxisMode mode = (AxisMode)value;
                    switch (mode)
                    {
                        case AxisMode.Linear:
                            return multiLinear.ToString();
                        case AxisMode.Logarithmic:
                            return multiLogarthmic.ToString();

                    }
                }
                if (value.GetType() == typeof(string))
                {
                    return value;
                }
            }
            if (destinationType == typeof(byte))
            {
                // The value must be boxed as an int to unbox here; for example, a boxed 1 becomes
                // the byte 1.
                int intValue = (int)value;
                return (byte)intValue;
            }
            if (destinationType == typeof(MultiLanguageString))
            {
                // Returns the cached instances rather than new ones, so the result is again
                // recognised by ConvertFrom and IsValid.
                if (value.GetType() == typeof(AxisMode))
                {
                    switch ((AxisMode)value)
                    {
                        case AxisMode.Linear:
                            return multiLinear;
                        case AxisMode.Logarithmic:
                            return multiLogarthmic;

                    }
                }
                // Any plain string maps to an empty MultiLanguageString, whatever its content.
                if (value.GetType() == typeof(string))
                {
                    return new MultiLanguageString("");
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        //----------------------------------------------
        // converts to primary data type from string
        // usage is Import from XML

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(AxisMode) ||
               sourceType == typeof(MultiLanguageString))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value == null)
                return null;
            // An AxisMode is returned as is; input other than MultiLanguageString goes to the base converter.
            // A name matching neither mode returns null.
            if (value is AxisMode)
                return value;
            if (!(value is MultiLanguageString))
                return base.ConvertFrom(context, culture, value);
            MultiLanguageString name = (MultiLanguageString)value;
            // Only the constructor's two instances match, such as an object taken from
            // GetStandardValues or from ConvertTo.
            if (name == multiLinear)
                return AxisMode.Linear;
            else if (name == multiLogarthmic)
                return AxisMode.Logarithmic;

            return null;
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            // A MultiLanguageString is valid only if it is one of the two mode names. Values of
            // other types are judged by EnumConverter.
            if (value is MultiLanguageString)
            {
                MultiLanguageString name = (MultiLanguageString)value;
                if (name == multiLinear)
                    return true;
                else if (name == multiLogarthmic)
                    return true;

                return false;
            }
            return base.IsValid(context, value);
        }
    }
}
