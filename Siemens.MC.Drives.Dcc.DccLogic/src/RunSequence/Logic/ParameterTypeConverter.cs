/*
 * Maps a parameter's integer enum keys to display text using the EnumValueStrings dictionary of
 * one parameter description. ConvertTo renders a known key as "[key] text" and ConvertFrom accepts
 * only keys present in the dictionary. The standard-value methods offer exactly those keys as an
 * exclusive list, so a grid cell shows formatted names while storing integers. For example, with
 * entries {1:"Fast", 2:"Slow"}, the value 2 displays as "[2] Slow".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic
{
    public class ParameterTypeConverter : TypeConverter
    {
        /// <summary>
        /// ConvertTo and ConvertFrom dereference this directly, and only GetStandardValues checks
        /// it for null.
        /// </summary>
        readonly IDccParameterDescription m_ParameterDescription = null;

        /// <summary>
        /// Converter constructor.
        /// </summary>
        /// <param name="parameterDescription">Parameter description, which shall be converted.</param>
        public ParameterTypeConverter(IDccParameterDescription parameterDescription)
        {
            m_ParameterDescription = parameterDescription;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null value yields null for every destination type.
            if (value == null)
            {
                return null;
            }

            if (destinationType == typeof(string))
            {
                if (!String.IsNullOrEmpty(value.ToString()))
                {
                    int val = 0;
                    foreach (var pair in m_ParameterDescription.EnumValueStrings)
                    {
                        // The value is converted inside the loop, so an empty dictionary never
                        // attempts the conversion. A value that cannot be converted to int throws
                        // only when at least one entry exists.
                        val = Convert.ToInt32(value);
                        if (pair.Key == val)
                        {
                            return string.Format("[{0}] {1}", pair.Key, pair.Value);
                        }
                    }
                }
            }

            // Unknown keys, empty text and non-string destinations all return null rather than
            // falling back to the base conversion.
            return null;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(int))
            {
                return true;
            }

            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// This conversion function is called, when the user wrote something into the string edit box
        /// and that text will be converted there to the internal value to set on the editors object
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Convert.ToInt32 accepts both strings and numbers, so "2" and 2 each become 2 and
            // return key 2 if it exists.
            int val = Convert.ToInt32(value);
            if (value != null)
            {
                foreach (var pair in m_ParameterDescription.EnumValueStrings)
                {
                    if (pair.Key == val)
                    {
                        return pair.Key;
                    }
                }
            }

            // Values whose key is absent fall through to TypeConverter.ConvertFrom, which throws
            // NotSupportedException for ordinary values.
            return base.ConvertFrom(context, culture, value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (m_ParameterDescription != null)
            {
                // Keys become the standard values in the dictionary's enumeration order, and their
                // display text comes from ConvertTo.
                Dictionary<int, string> enumStrings =
                   m_ParameterDescription.EnumValueStrings;

                IList list = new ArrayList(enumStrings.Count);
                foreach (int i in enumStrings.Keys)
                {
                    list.Add(i);
                }
                return new StandardValuesCollection(list);
            }

            // Without a description, the base implementation supplies the standard values.
            return base.GetStandardValues(context);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive means the editor limits input to the listed keys instead of accepting free
            // text.
            return true;
        }
    }
}
