/*
 * Builds the default lower and upper slider bounds for a value of a given bit width and display
 * format as raw bytes, and wraps them in CoreBlob objects. GetMinBlob and GetMaxBlob only pass the
 * arrays from GetMinByteArray and GetMaxByteArray to the CoreBlob constructor. Both byte methods
 * read FormatSelection and pick a branch for Float, Signed or any other format. They then switch
 * on the bit width and have a new PaddingByteConverter encode the bound in width / 8 bytes. No
 * state is shared, since each call creates its own converter.
 */
namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    using System.Numerics;

    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
    using Siemens.Welrator.PlcSim.Common.Util;

    public static class SliderDefault
    {
        /// <summary>
        /// processValueFormat must not be null, because GetMaxByteArray reads its FormatSelection
        /// right away.
        /// </summary>
        public static CoreBlob GetMaxBlob(long bitWidth, IFormattableRow processValueFormat)
        {
            return new CoreBlob(GetMaxByteArray(bitWidth, processValueFormat));
        }

        /// <summary>
        /// The minimum has the same width rules as the maximum, so for a listed width both blobs
        /// hold the same number of bytes.
        /// </summary>
        public static CoreBlob GetMinBlob(long bitWidth, IFormattableRow processValueFormat)
        {
            return new CoreBlob(GetMinByteArray(bitWidth, processValueFormat));
        }

        /// <summary>
        /// Float formats start at 0. Signed formats use the type minimum, e.g. 16 bits gives -32768
        /// in 2 bytes. Other formats start at 0. An unlisted width gives 4 zero bytes.
        /// </summary>
        public static byte[] GetMinByteArray(long bitWidth, IFormattableRow processValueFormat)
        {
            var converter = new PaddingByteConverter();
            var format = processValueFormat.FormatSelection;
            // Float has cases only for 32 and 64 bits, so an 8-bit or 16-bit width with Float
            // format goes to the default.
            if (format == Format.Float) {
                switch (bitWidth) {
                    case 32:
                        var thirtyTwoFloat = 0f;
                        return converter.GetBytes(thirtyTwoFloat, 4);
                    case 64:
                        var sixtyFourFloat = 0d;
                        return converter.GetBytes(sixtyFourFloat, 8);
                    default:
                        return new byte[4];
                }
            }

            // The Signed branch passes signed: true with the byte count. For example, 32 bits
            // encodes int.MinValue, -2147483648, in 4 bytes.
            if (format == Format.Signed) {
                switch (bitWidth) {
                    case 8:
                        return converter.GetBytes(
                            sbyte.MinValue,
                            1,
                            signed: true);
                    case 16:
                        return converter.GetBytes(
                            short.MinValue,
                            2,
                            signed: true);
                    case 32:
                        return converter.GetBytes(int.MinValue, 4, signed: true);
                    case 64:
                        return converter.GetBytes(
                            long.MinValue,
                            8,
                            signed: true);
                    // With the default in GetMaxByteArray, an unlisted signed width gives a range
                    // from 0 up to the 32-bit signed maximum.
                    default:
                        return new byte[4];
                }
            }

            // Every format that is neither Float nor Signed lands here. Each unsigned minimum is
            // 0, so 16 bits gives 2 zero-valued bytes from the converter.
            switch (bitWidth) {
                case 8:
                    return converter.GetBytes(byte.MinValue, 1);
                case 16:
                    return converter.GetBytes(ushort.MinValue, 2);
                case 32:
                    return converter.GetBytes(uint.MinValue, 4);
                case 64:
                    return converter.GetBytes(ulong.MinValue, 8);
                default:
                    return new byte[4];
            }
        }

        /// <summary>
        /// Float formats end at 1. Signed formats use the type maximum, e.g. 8 bits gives 127.
        /// Other formats use the unsigned maximum, e.g. 16 bits gives 65535.
        /// </summary>
        public static byte[] GetMaxByteArray(long bitWidth, IFormattableRow processValueFormat)
        {
            var format = processValueFormat.FormatSelection;
            var converter = new PaddingByteConverter();
            if (format == Format.Float) {
                switch (bitWidth) {
                    case 32:
                        var thirtyTwoFloat = 1f;
                        return converter.GetBytes(thirtyTwoFloat, 4);
                    case 64:
                        var sixtyFourFloat = 1d;
                        return converter.GetBytes(sixtyFourFloat, 8);
                    default:
                        // For an unlisted float width the maximum is the same 4 zero bytes as the
                        // minimum, so the range is empty.
                        return new byte[4];
                }
            }

            if (format == Format.Signed) {
                switch (bitWidth) {
                    case 8:
                        return converter.GetBytes(sbyte.MaxValue, 1, signed: true);
                    case 16:
                        return converter.GetBytes(
                            short.MaxValue,
                            2,
                            signed: true);
                    case 32:
                        return converter.GetBytes(int.MaxValue, 4, signed: true);
                    case 64:
                        return converter.GetBytes(long.MaxValue, 8, signed: true);
                    // Unlisted widths return the 32-bit maximum in 4 bytes.
                    default:
                        return converter.GetBytes(int.MaxValue, 4, signed: true);
                }
            }

            // Unsigned maxima set every value bit of the width. For example, 8 bits gives 255 in 1
            // byte, and 32 bits gives 4294967295 in 4 bytes.
            switch (bitWidth) {
                case 8:
                    return converter.GetBytes(byte.MaxValue, 1);
                case 16:
                    return converter.GetBytes(ushort.MaxValue, 2);
                case 32:
                    return converter.GetBytes(uint.MaxValue, 4);
                case 64:
                    return converter.GetBytes(ulong.MaxValue, 8);
                // Unlisted widths return the 32-bit unsigned maximum in 4 bytes.
                default:
                    return converter.GetBytes(uint.MaxValue, 4);
            }
        }
    }
}
