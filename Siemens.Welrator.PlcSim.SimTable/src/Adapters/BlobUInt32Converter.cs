/*
 * Converts between decimal text and the four-byte form of an unsigned 32-bit integer as a
 * TypeConverter, accepting only string as the source type and only string as the destination type.
 */
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.PlcSim.Common;
using System;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    internal class BlobUInt32Converter : TypeConverter
    {
        public BlobUInt32Converter()
        {
            (this).RegisterSingleton<BlobUInt32Converter>();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string textValue = (string) value;
            if(textValue.IsNullOrEmpty())
            {
                // Null or empty text is read as zero, so a cleared cell becomes four zero bytes.
                textValue = @"0";
            }
            // uint.Parse throws on non-numeric, negative or too-large text; the byte order is
            // BitConverter's platform order, e.g. "1" gives 01 00 00 00 on a little-endian
            // machine.
            return BitConverter.GetBytes(uint.Parse(textValue));
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            byte[] bytes = (byte[]) value;
            if(bytes.Length == 0)
            {
                // An empty array is read as zero rather than letting ToUInt32 throw.
                bytes = new byte[4];
            }
            // Only the first four bytes are read, so any further bytes are ignored.
            return BitConverter.ToUInt32(bytes, 0).ToString();
        }
    }
}
