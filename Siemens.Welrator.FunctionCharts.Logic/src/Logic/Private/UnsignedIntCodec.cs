/*
 * A codec for unsigned integers 1, 8, 16, 32 or 64 bits wide, boxed as bool, byte, ushort, uint or
 * ulong respectively. Minimum and default are zero in that boxed type, and the maximum has every
 * bit set. Parsing and formatting go through ulong and convert at the edges, and any other width
 * throws NotSupportedException.
 */
using System;
using System.Globalization;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal class UnsignedIntCodec : TypeCodec
	{
		public UnsignedIntCodec(int size)
			: base(ToObject(size, 0), ToObject(size, GetMax(size)), ToObject(size, 0))
		{
			m_Size = size;
		}
		public override ParseResult<object> ReadValue(InputScanner input)
		{
			// The status is passed through unchanged, and the parsed ulong is boxed in the type
			// that matches the width.
			ParseResult<ulong> r = ValueParser.ReadUnsignedInteger(input, true, true, m_Size);
			return new ParseResult<object>(r.Status, ToObject(m_Size, r.Value));
		}
		public override string FormatValue(object value)
		{
			return FromObject(m_Size, value).ToString(CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Sets the lowest size bits. Size 16 shifts by 48 and gives 65535, size 1 gives 1, and
		/// size 64 shifts by 0 and gives ulong.MaxValue.
		/// </summary>
		protected static ulong GetMax(int size)
		{
			return (ulong.MaxValue >> (64 - size));
		}
		/// <summary>
		/// The boxed type must match the width exactly. An int boxed for size 32 fails the unbox to
		/// uint.
		/// </summary>
		protected static ulong FromObject(int size, object value)
		{
			switch (size)
			{
				case 1:
					return ((bool) value ? (ulong) 1 : (ulong) 0);
				case 8:
					return (byte) value;
				case 16:
					return (ushort) value;
				case 32:
					return (uint) value;
				case 64:
					return (ulong) value;
				default:
					throw new NotSupportedException();
			}
		}
		/// <summary>
		/// For size 1, any nonzero value becomes true.
		/// </summary>
		protected static IComparable ToObject(int size, ulong value)
		{
			switch (size)
			{
				case 1:
					return value != 0;
				case 8:
					return (byte) value;
				case 16:
					return (ushort) value;
				case 32:
					return (uint) value;
				case 64:
					return value;
				default:
					throw new NotSupportedException();
			}
		}

		protected readonly int m_Size;
	}
}
