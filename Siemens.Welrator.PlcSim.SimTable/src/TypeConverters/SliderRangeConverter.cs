/*
 * Converts slider range values of a sim table row between UI strings and raw byte arrays. Each
 * call reads the row's selected format and bit width from its attributes, so results follow the
 * row's current settings. Parsing first guesses the format of the input and then uses that
 * format's entry in a static converter table. Display uses the row's own format, and a BigInteger
 * target goes through the padding byte converter.
 */
namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Collections.Generic;
    using System.Numerics;

    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

    class SliderRangeConverter : TypeConverter
    {
        /// <summary>
        /// Built once for the type from the Ioc-registered factory. ToDictionary throws during
        /// static initialization if two converters report the same Format.
        /// </summary>
        private static readonly List<IValueConverter> Converters = CreateValueConverters();
        private static readonly Dictionary<Format, IValueConverter> ValueConvertersByFormat = Converters.ToDictionary(c => c.Format);

        /// <summary>
        /// Core object of the table row; its format and address attributes are read again on every
        /// conversion.
        /// </summary>
        private readonly ICoreObject Row;
        private Common.Util.PaddingByteConverter ByteConverter;

        public SliderRangeConverter(ISimTableRow row)
        {
            this.Row = row.CoreObject;
            this.ByteConverter = Ioc.Resolve<Common.Util.PaddingByteConverter>();
        }

        private static List<IValueConverter> CreateValueConverters()
        {
            return Ioc.Resolve<ValueConverters>().Create();
        }

        /// <summary>
        /// Test if it is possible to convert from the other type
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Test if it is possible to convert to the other type
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            return false;
        }

        static Format GuessFormat(string inputString, Format expectedFormat)
        {
            return Ioc.Resolve<Common.Validators.FormatValidator>().GuessFormat(inputString, expectedFormat);
        }

        /// <summary>
        /// Converting value from the outside (e.g. UI) to a byte array value
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any errors during conversion should be handled.")]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var dtRow = this.Row.GetAttributes<IFormattableRow>();
            var address = this.Row.GetAttributes<IAddress>();

            var format = dtRow.FormatSelection;
            long bitCount = address.BitWidth;

            string inputString = (string)value;
            try
            {
                // check the input against all possible format parsers
                var guessedFormat = GuessFormat(inputString, format);
                // A bit width of 0 is parsed as 64 bits. An unknown guessed format, or any parse
                // failure, lands in the catch below.
                return ValueConvertersByFormat[guessedFormat].ConvertFromString(bitCount == 0 ? 64 : bitCount, inputString);
            }
            catch
            {
                // When an error occurs return a zeroed byte array (at least one byte).
                var size = Math.Max(address.BitWidth / 8, 1);
                // Example: width 1 gives 1 / 8 = 0, which is raised to 1 byte; width 16 gives 2
                // zero bytes.
                var byteArray = new byte[size];
                Array.Clear(byteArray, 0, (int)size);
                return byteArray;
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var dtRow = this.Row.GetAttributes<IFormattableRow>();
            var address = this.Row.GetAttributes<IAddress>();

            var format = dtRow.FormatSelection;
            long bitCount = address.BitWidth;

            var bytes = (byte[])value;

            // With width 0 the bytes are formatted as 64-bit hex, but the string branch then
            // returns an empty string anyway.
            if (bitCount == 0)
            {
                format = Format.Hexadecimal;
            }
            // An empty array is replaced by one zero byte, so converters always get at least one
            // byte.
            if (bytes.Length == 0)
            {
                bytes = new byte[1];
            }

            if (destinationType == typeof(string))
            {   
                string result = ValueConvertersByFormat[format].GetString(bitCount == 0 ? 64 : bitCount, bytes);

                if (bitCount==0)
                    return "";
                else
                    return result;
            }
            else if (destinationType == typeof(BigInteger))
            {
                // The flag passed is true only when the row format is Signed.
                return ByteConverter.GetProcessValueInt(bytes, format == Format.Signed);
            }

            // Any target other than string or BigInteger throws, and CanConvertTo only reports
            // string as supported.
            throw new TypeConversionException(string.Format("{0} is not a valid target type for {1}", destinationType, nameof(SliderRangeConverter)));
        }
    }
}
