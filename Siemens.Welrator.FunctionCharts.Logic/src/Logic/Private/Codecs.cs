/*
 * Codec classes that read a value's text from an InputScanner and format a value back to text, one
 * class per value kind. Each ReadValue consumes characters at the scanner position and returns a
 * ParseResult holding a status (Ok, Syntax, Range or Precision) and the boxed value. FormatValue
 * casts the boxed value and renders it. The codecs derived from UnsignedIntCodec first try their
 * own keywords or prefixes, then fall back to the base numeric parse. On a syntax error, NameCodec
 * moves the scanner position to the character at fault.
 */
using System;
using System.Globalization;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class BitstringCodec : UnsignedIntCodec
	{
		public BitstringCodec(int size)
			: base(size)
		{
		}

		public override string FormatValue(object value)
		{
			string format;
			// The digit count follows the bit size, so with size 8 the value 255 formats as
			// "16#FF"; any size other than 8, 16 or 32 gets 16 digits.
			switch(m_Size)
			{
			case  8: format = "X2";  break;
			case 16: format = "X4";  break;
			case 32: format = "X8";  break;
			default: format = "X16"; break;
			}
			ulong longValue = FromObject(m_Size, value);
			return "16#" + longValue.ToString(format, CultureInfo.InvariantCulture);
		}
	}

	internal sealed class BlockNumberCodec : UnsignedIntCodec
	{
		private readonly string[] m_Names;

		/// <summary>
		/// FormatValue always writes m_Names[0] as the prefix, so at least one name is needed.
		/// </summary>
		public BlockNumberCodec(params string[] names)
			: base(16)
		{
			m_Names = names;
		}

		public override ParseResult<object> ReadValue(InputScanner input)
		{
			// SkipToken matches case-insensitively, and a name ending in a letter is not matched
			// when a letter follows it, so "DB5" matches "DB" but "DBX5" does not.
			foreach(string name in m_Names)
			{
				if(input.SkipToken(name))
				{
					input.SkipSpace();
					// The number after the prefix is limited to 16 bits, and its status is passed
					// on even when it is not Ok.
					ParseResult<ulong> pr = ValueParser.ReadUnsignedInteger(input, false, false, m_Size);
					return new ParseResult<object>(pr.Status, ToObject(m_Size, pr.Value));
				}
			}
			// Text with no name prefix is parsed as a plain unsigned number.
			return base.ReadValue(input);
		}

		public override string FormatValue(object value)
		{
			return m_Names[0] + base.FormatValue(value);
		}
	}

	internal sealed class BoolCodec : UnsignedIntCodec
	{
		public BoolCodec() : base(1) { }

		public override ParseResult<object> ReadValue(InputScanner input)
		{
			// The single letters match only when no letter follows them, so "Fx" is not read as
			// false; anything else goes to the 1-bit numeric parse.
			if(input.SkipToken("false") || input.SkipToken("F"))
				return new ParseResult<object>(ParseStatus.Ok, false);
			if(input.SkipToken("true") || input.SkipToken("T"))
				return new ParseResult<object>(ParseStatus.Ok, true);
			return base.ReadValue(input);
		}

	}

	internal sealed class CharCodec : TypeCodec
	{
		private readonly bool m_Wide;

		public CharCodec(bool wide)
			: base('\0', wide ? '\xD7FF' : '\xFF', ' ')
		{
			m_Wide = wide;
		}

		public override ParseResult<object> ReadValue(InputScanner input)
		{
			// Either quote is accepted as the delimiter; with neither present, NoChar is passed to
			// ReadString.
			char delim = input.SkipChar("'\"");
			ParseResult<string> pr = ValueParser.ReadString(input, delim, m_Wide);
			if(pr.Status != ParseStatus.Ok)
				return new ParseResult<object>(pr.Status);

			// The literal must decode to exactly one character, so both "''" and "'ab'" give
			// Range.
			if(pr.Value.Length != 1)
				return new ParseResult<object>(ParseStatus.Range);

			return new ParseResult<object>(ParseStatus.Ok, pr.Value[0]);
		}

		public override string FormatValue(object value)
		{
			return ValueFormatter.FormatChar((char) value, m_Wide);
		}
	}

	internal sealed class LRealCodec : TypeCodec
	{
		public LRealCodec()
			: base(Double.MinValue, Double.MaxValue, 0.0)
		{
		}

		public override ParseResult<object> ReadValue(InputScanner input)
		{
			ParseResult<double> pr = ValueParser.ReadLReal(input);
			return new ParseResult<object>(pr.Status, pr.Value);
		}

		public override string FormatValue(object value)
		{
			return ValueFormatter.FormatLReal((double) value);
		}
	}

	internal sealed class NameCodec : TypeCodec
	{
		private readonly int m_MaxLength;
		private readonly string m_DefaultText;

		public NameCodec(int maxLength, string defaultText)
			: base(null, null, String.Empty)
		{
			m_MaxLength = maxLength;
			m_DefaultText = defaultText;
		}

		public override ParseResult<object> ReadValue(InputScanner input)
		{
			// Note, this shouldn't be used to parse actual IEC names (TypeAlias)
			string name = input.ReadName();
			// Both empty input and the default text map to the empty string, which FormatValue
			// turns back into m_DefaultText.
			if(name.Length == 0 || name.Equals(m_DefaultText, StringComparison.OrdinalIgnoreCase))
				return new ParseResult<object>(ParseStatus.Ok, String.Empty);

			if(InputScanner.IsDigit(name[0]))
			{
				// On error, Pos is set to an offset counted from the start of the name: 0 for a
				// leading digit.
				input.Pos = 0;
				return new ParseResult<object>(ParseStatus.Syntax);
			}

			if(name[name.Length - 1] == '_')
			{
				// For "ab_" Pos becomes 2, the trailing underscore.
				input.Pos = name.Length - 1;
				return new ParseResult<object>(ParseStatus.Syntax);
			}

			// For "a__b", p is 1 and Pos becomes 2.
			int p = name.IndexOf("__", StringComparison.Ordinal);
			if(p >= 0)
			{
				input.Pos = p + 1; // point to second underscore
				return new ParseResult<object>(ParseStatus.Syntax);
			}
			return new ParseResult<object>(ParseStatus.Ok, name);
		}

		public override IEsResult CheckLength(object value, int length)
		{
			// The length argument is not used; only the string's own length is checked.
			if(((string) value).Length > m_MaxLength)
				return new EsResult(ResultCode.MAX_LENGTH_EXCEEDED_1009, m_MaxLength);
			return EsResult.OK;
		}

		public override string FormatValue(object value)
		{
			var s = (string) value;
			return s.Length > 0 ? s : m_DefaultText;
		}
	}

	internal sealed class S5TimeCodec : TypeCodec
	{
		// The maximum value allowed for an S5TIME type is 2H46M30S
		// = 2 hours and 46 minutes and 30 seconds
		// = 9990000000000 nanoseconds
		// For the minimum, a value of T#0s is implicitly equivalent to 0.0s.
		public S5TimeCodec()
			: base(new IecTimeSpan(), new IecTimeSpan(9990000000000L), new IecTimeSpan())
		{
		}

		public override ParseResult<object> ReadValue(InputScanner input)
		{
			ParseResult<IecTimeSpan> pr = ValueParser.ReadTime(input);
			if(pr.Status != ParseStatus.Ok)
				return new ParseResult<object>(pr.Status);

			// Validate non-secondary-units
			long ns = pr.Value.TotalNanoseconds;
			// Only values from 0 to the maximum are checked; values outside that span are returned
			// Ok from here.
			if(ns >= 0 && ns <= 9990000000000L)
			{
				// The step grows with magnitude: 10 ms below 10 s, 100 ms below 100 s, 1 s below
				// 1000 s, and 10 s above that. For example, 12.34 s gives 12340000000 ns, which
				// has a 100 ms step, leaves a remainder of 40000000, and so returns Precision.
				long resolution = (ns < 10000000000L ? 10000000L
					: ns < 100000000000L ? 100000000L
					: ns < 1000000000000L ? 1000000000L
					: 10000000000L);
				if((ns % resolution) != 0)
					return new ParseResult<object>(ParseStatus.Precision);
			}

			return new ParseResult<object>(ParseStatus.Ok, pr.Value);
		}
	}

	internal sealed class DateCodec : TypeCodec
	{
		public DateCodec()
			: base(new IecDateTime(1990, 1, 1), new IecDateTime(2168, 12, 31), new IecDateTime(1990, 1, 1))
		{
		}

		public override ParseResult<object> ReadValue(InputScanner input)
		{
			ParseResult<IecDateTime> pr = ValueParser.ReadDate(input);
			return new ParseResult<object>(pr.Status, pr.Value);
		}

		public override string FormatValue(object value)
		{
			return ((IecDateTime) value).ToDateString();
		}
	}

	internal sealed class DateTimeCodec : TypeCodec
	{
		private readonly int m_Precision;

		public DateTimeCodec(IComparable min, IComparable max, int precision)
			: base(min, max, min)
		{
			m_Precision = precision;
		}

		public override ParseResult<object> ReadValue(InputScanner input)
		{
			ParseResult<IecDateTime> dr = ValueParser.ReadDate(input);
			if(dr.Status != ParseStatus.Ok)
				return new ParseResult<object>(dr.Status);

			// Date and time of day must be joined by a '-' with no space.
			if(!input.SkipChar('-'))
				return new ParseResult<object>(ParseStatus.Syntax);

			ParseResult<IecTimeSpan> tr = ValueParser.ReadTimeOfDay(input);
			if(tr.Status != ParseStatus.Ok)
				return new ParseResult<object>(tr.Status);

			// Validate precision
			if((tr.Value.TotalNanoseconds % m_Precision) != 0)
				return new ParseResult<object>(ParseStatus.Precision);

			return new ParseResult<object>(ParseStatus.Ok, new IecDateTime(dr.Value.DateIndex, tr.Value));
		}
	}
}
