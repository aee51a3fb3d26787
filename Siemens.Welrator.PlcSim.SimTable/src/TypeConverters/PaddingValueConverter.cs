/*
 * Base class for value converters that pad raw bytes before turning them into text. GetString
 * first runs the Pad function on the bytes and then passes the result to the subclass's
 * GetStringFromPaddedBytes. Parsing text into bytes is left entirely to ConvertFromString in
 * subclasses. The pad function comes from the constructor and defaults to
 * PaddingStrategies.LeftPad.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    public abstract class PaddingValueConverter : IValueConverter
    {
        protected abstract string GetStringFromPaddedBytes(long bitCount, byte[] paddedBytes);

        [SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces")]
        public abstract Format Format { get; }

        [SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces")]
        public abstract byte[] ConvertFromString(long bitCount, string inputString);

        /// <summary>
        /// Takes the bit count and the raw bytes and returns the bytes that
        /// GetStringFromPaddedBytes will see.
        /// </summary>
        protected 
        Func<long, byte[], byte[]> Pad { get; set; }

        protected PaddingValueConverter(Func<long, byte[], byte[]> pad)
        {
            Pad = pad;
        }

        protected PaddingValueConverter()
        {
            Pad = PaddingStrategies.LeftPad;
        }

        public string GetString(long bitCount, byte[] bytes)
        {
            var padded = Pad(bitCount, bytes);
            // Subclasses receive only the padded array, so their length checks apply to the result
            // of Pad, not to the caller's bytes.
            return GetStringFromPaddedBytes(bitCount, padded);
        }
    }
}
