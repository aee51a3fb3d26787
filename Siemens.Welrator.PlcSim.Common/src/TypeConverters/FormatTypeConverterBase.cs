/*
 * Abstract base that converts Format values to and from their MultiLanguageString names. Each
 * conversion asks the subclass for a fresh Format-to-name map through GetFormatStandardValues, so
 * the map may depend on the context. The same map's keys are offered as the standard values.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Siemens.Welrator.PlcSim.Common.TypeConverters
{
    public abstract class FormatTypeConverterBase : TypeConverter
    {
        protected abstract Dictionary<Format, MultiLanguageString> GetFormatStandardValues(ITypeDescriptorContext context);

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(MultiLanguageString))
                return true;
            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(MultiLanguageString))
                return true;
            return false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The map is fetched on every call rather than cached, so a context-dependent map is
            // honored.
            Dictionary<Format, MultiLanguageString> FormatMappings = GetFormatStandardValues(context);

            MultiLanguageString formatName = value as MultiLanguageString;

            // Null or non-MultiLanguageString input yields Format.Signed instead of failing.
            if (formatName == null)
                return Format.Signed;

            // Names are matched by ResourceId, not by text. Single throws if no entry, or more
            // than one entry, has that id.
            return FormatMappings.Single(kvp => kvp.Value.ResourceId == formatName.ResourceId).Key;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            Dictionary<Format, MultiLanguageString> FormatMappings = GetFormatStandardValues(context);

            Format format = (Format)value;
            // The default is the map's first entry, so an unmapped format still gets a name. First
            // throws on an empty map.
            MultiLanguageString resultValue = FormatMappings.First().Value;

            if (FormatMappings.ContainsKey(format))
                resultValue = FormatMappings[format];

            if (destinationType == typeof(MultiLanguageString))
            {
                return resultValue;
            }

            // A string destination is also handled when a caller asks for it directly.
            if (destinationType == typeof(string))
            {
                return resultValue.ToString();
            }

            // Any other destination type throws.
            throw new Exception("Unsupported Format type conversion.");
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var standardFormats = GetFormatStandardValues(context);
            return new TypeConverter.StandardValuesCollection(standardFormats.Keys);
        }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
