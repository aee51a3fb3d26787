/*
 * Maps values of T to multi-language display strings for property editing. ConvertTo looks the
 * value up in the supplied dictionary and returns either the MultiLanguageString or its text.
 * ConvertFrom only passes through values that already are T. The offered choices are the
 * collection given to the constructor or, by default, every key of the dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.PlcSim.Common.TypeConverters
{
    public class EnumTypeConverter<T> : TypeConverter
    {
        public EnumTypeConverter(IDictionary<T, MultiLanguageString> stringMappings, StandardValuesCollection standardValues = null)
        {
            StringMappings = stringMappings;
            // Without an explicit collection, the dictionary's keys become the standard values, so
            // every mapped value is offered.
            StandardValues = standardValues ?? new StandardValuesCollection(StringMappings.Keys.ToArray());
        }
        private readonly IDictionary<T,MultiLanguageString> StringMappings;
        private readonly StandardValuesCollection StandardValues;

        /// <inheritdoc />
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(T);
        }

        /// <inheritdoc />
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || destinationType == typeof(MultiLanguageString);
        }

        /// <inheritdoc />
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is T)
            {
                return (T)value;
            }
            // Any input that is not already a T, including a string, yields null rather than a
            // parsed value.
            return null;
        }

        /// <inheritdoc />
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
                return null;
            
            // A non-null value that is not a T throws InvalidCastException here.
            var enumVal = (T)value;

            // An unmapped value falls back to the first mapping the dictionary enumerates. An
            // empty dictionary gives null, so the string case then also returns null.
            var multiLanguageString = StringMappings.ContainsKey(enumVal) ? StringMappings[enumVal] : StringMappings.Values.FirstOrDefault();

            if (destinationType == typeof(MultiLanguageString))
            {
                return multiLanguageString;
            }
            else if (destinationType == typeof(string))
            {
                return multiLanguageString?.ToString();
            }
            else
            {
                throw new InvalidOperationException("Unsupported destinationType: " + destinationType.FullName);
            }
        }

        /// <inheritdoc />
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <inheritdoc />
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return StandardValues;
        }
    }
}
