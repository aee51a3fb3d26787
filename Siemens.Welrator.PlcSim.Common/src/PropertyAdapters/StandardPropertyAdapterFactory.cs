/*
 * Gives short static entry points that return StandardPropertyAdapter builders already set up for
 * a value type and its type converter. Callers can chain more builder steps and then call Build.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.Common.TypeConverters;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.PlcSim.Common.PropertyAdapters
{
    public class StandardPropertyAdapterFactory
    {
        static public StandardPropertyAdapter<string>.Builder String(string name, string value = null)
        {
            return StandardPropertyAdapter<string>.GetBuilder(name, value);
        }

        public static StandardPropertyAdapter<string>.Builder ReadOnly(string name, string value = null)
        {
            // Same as String, but the adapter is already marked read-only and disabled.
            return StandardPropertyAdapter<string>.GetBuilder(name, value).AsReadOnly();
        }

        static public StandardPropertyAdapter<long>.Builder Integer(string name, long value = 0L)
        {
            // Shows the value in decimal, with numDigits set to 0.
            return Integer(name, NumberFormat.Decimal, 0, value: value);
        }

        static public StandardPropertyAdapter<long>.Builder Integer(string name, NumberFormat fromBase, 
            int numDigits, long value = 0L)
        {
            // For long, the delegates convert through System.Convert with a number base, for
            // example Convert.ToInt64("ff", 16) = 255 and Convert.ToString(255L, 2) = "11111111".
            return StandardPropertyAdapter<long>.GetBuilder(name, value)
                .WithTypeConverter(new IntegerConverter<long>(
                    (Converter, Base) => Convert.ToInt64(Converter, Base),
                    (Converter, BaseToConvert) => Convert.ToString(Converter, BaseToConvert),
                    v => Convert.ToInt64(v),
                    fromBase,
                    numDigits
                    ));
        }
        
        public static StandardPropertyAdapter<T>.Builder Integer<T>(string name, NumberFormat fromBase, 
            int numDigits, T value = default(T))
        {
            // The generic version converts through the TypeDescriptor converter for T, and that
            // converter ignores the base argument. For integer types it parses and formats in its
            // own default form.
            var baseConverter = TypeDescriptor.GetConverter(typeof(T));
            return StandardPropertyAdapter<T>.GetBuilder(name, value)
                .WithTypeConverter(new IntegerConverter<T>(
                    (Converter, Base) => (T) baseConverter.ConvertFromString(Converter),
                    (Converter, BaseToConvert) => baseConverter.ConvertToString(Converter),
                    v => (T) baseConverter.ConvertFrom(v),
                fromBase,
                    numDigits
                ));
        }

        public static StandardPropertyAdapter<bool>.Builder Boolean(string name, bool value = false)
        {
            return StandardPropertyAdapter<bool>.GetBuilder(name, value).WithTypeConverter(new BooleanConverter());
        }

        public static StandardPropertyAdapter<TEnum>.Builder Enum<TEnum>(string name,
            IDictionary<TEnum, MultiLanguageString> stringMappings,
            TypeConverter.StandardValuesCollection standardValues, TEnum value = default(TEnum))
        {
            
            // The mapping from enum values to localized display strings and the allowed values
            // both go to EnumTypeConverter<TEnum>.
            return StandardPropertyAdapter<TEnum>.GetBuilder(name, value).WithTypeConverter(new EnumTypeConverter<TEnum>(stringMappings,
                standardValues));
        }
    }
}
