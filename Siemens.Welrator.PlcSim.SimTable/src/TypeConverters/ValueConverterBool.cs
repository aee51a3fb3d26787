/*
 * Converts between boolean text and a single byte using the framework's bool TypeConverter.
 * Parsing gives 0x01 for true and 0x00 for false. Formatting looks only at the lowest bit of the
 * first padded byte and returns "TRUE" or "FALSE". bitCount is not used.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    internal class ValueConverterBool : PaddingValueConverter
    {
        public override Format Format
        {
            get { return Format.Boolean; }
        }
        
        private readonly TypeConverter Converter = TypeDescriptor.GetConverter(typeof (bool));

        public override byte[] ConvertFromString(long bitCount, string inputString)
        {
            // Text the bool converter cannot read, such as "1" or "yes", throws;
            // ValueConverter.ConvertFrom catches it and stores the text as invalid input.
            var value = ((bool) Converter.ConvertFrom(null, CultureInfo.InvariantCulture, inputString)) ? (byte) 0x01 : (byte) 0x00; 
            return new[] {value};
        }

        protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
        {
            // Only bit 0 counts, so 0x02 displays as "FALSE" and 0x03 as "TRUE".
            var value = (bytes[0] & 0x01);
            return ((string)Converter.ConvertTo(null, CultureInfo.InvariantCulture, value > 0, typeof(string))).ToUpperInvariant();
        }
    }
}
