/*
 * Reads and writes two's-complement integers of 8, 16, 32 or 64 bits, boxed as sbyte, Int16, Int32
 * or Int64. The width fixed at construction picks both the base limits and the boxed type.
 * ToObject and FromObject convert between that boxed type and long.
 */
using System;
using System.Globalization;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Type information and functions for SInt, Int, DInt and LInt.
    /// </summary>
    internal class SignedIntCodec : TypeCodec
    {
        protected readonly int m_Size;

        /// <summary>
        /// Arithmetic right shifts of the long sign bit and of its complement give the limits; for
        /// size 16 the shift is 48, giving -32768 and 32767. Other sizes throw
        /// NotSupportedException from ToObject here.
        /// </summary>
        public SignedIntCodec(int size) : base(ToObject(size, unchecked((long)0x8000000000000000) >> (64 - size)),
                    ToObject(size, unchecked((long)0x7fffffffffffffff) >> (64 - size)),
                    ToObject(size, 0))
        {
            m_Size = size;
        }

        public override ParseResult<object> ReadValue(InputScanner input)
        {
            // Radix prefixes such as 16# and a sign are accepted; a failed read yields 0, still
            // boxed to the sized type.
            ParseResult<long> value = ValueParser.ReadSignedInteger(input, true, true, m_Size);

            return new ParseResult<object>(value.Status, ToObject(m_Size, value.Value));
        }

        public override string FormatValue(object value)
        {
            return FromObject(m_Size, value).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Unboxing needs the exact type, so a boxed Int32 passed with size 16 throws
        /// InvalidCastException.
        /// </summary>
        protected static long FromObject(int size, object value)
        {
            switch (size)
            {
                case 8:
                    return (sbyte)value;
                case 16:
                    return (Int16)value;
                case 32:
                    return (Int32)value;
                case 64:
                    return (Int64)value;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The unchecked casts keep only the low size bits, so an out-of-range long wraps instead
        /// of throwing.
        /// </summary>
        protected static IComparable ToObject(int size, long value)
        {
            switch (size)
            {
                case 8:
                    return unchecked((sbyte)value);
                case 16:
                    return unchecked((Int16)value);
                case 32:
                    return unchecked((Int32)value);
                case 64:
                    return unchecked((Int64)value);
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
