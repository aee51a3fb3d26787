/*
 * Converts TIME and LTIME values between time text and big-endian signed integers counting base
 * units. Each instance carries its base unit, accepted prefixes and Format. The factories build a
 * millisecond TIME converter and a nanosecond LTIME converter. Parsing yields nanoseconds, divides
 * them into base units and keeps bitCount/8 bytes after checking that the value fits. Formatting
 * reads 4 or 8 bytes back, scales them to nanoseconds and prints the time with its sign.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.SimTable.BusinessLogic;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
	public class ValueConverterTime : PaddingValueConverter
	{
		private readonly TimeUnit BaseUnit;
		private readonly TimeStringParser TimeParser;
		private readonly ValueConverterUtil Util;
		private readonly string[] ValidPrefixes;
		private readonly Format Format_;

		public ValueConverterTime(TimeStringParser timeParser, ValueConverterUtil util, string[] validPrefixes, TimeUnit baseUnit, Format format)
		{
			TimeParser = timeParser;
			Util = util;
			ValidPrefixes = validPrefixes;
			BaseUnit = baseUnit;
			Format_ = format;
		}

		public override Format Format => Format_;

		public override byte[] ConvertFromString(long bitCount, string inputString)
		{
			return GetResizedValue(inputString, bitCount);
		}

		protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
		{
			// The first prefix is the output prefix, so LTIME values always print as "LT#".
			return ValidPrefixes[0] + "#" + GetTimeString(bytes, BaseUnit);
		}

		public static ValueConverterTime CreateTimeConverter()
		{
			return new ValueConverterTime(new TimeStringParser(), new ValueConverterUtil(), new[] { "T", "TIME" }, TimeUnit.Millisecond, Format.Time);
		}
		public static ValueConverterTime CreateLongTimeConverter()
		{
			// Also accepting "T" and "TIME" lets TIME text be entered into an LTIME value; output
			// still uses "LT".
			return new ValueConverterTime(new TimeStringParser(), new ValueConverterUtil(), new[] { "LT", "LTIME", "T", "TIME" }, TimeUnit.Nanosecond, Format.LongTime);
		}


		private byte[] GetResizedValue(string inputString, long bitCount)
		{

			// The cast to long truncates any fraction of a base unit.
			var longValue = TimeParser.GetNanoseconds(inputString, BaseUnit, ValidPrefixes) / BaseUnit.Nanoseconds;

			var timeBytes = BitConverter.GetBytes((long)longValue);
			return ResizeAndReorder(timeBytes, bitCount);
		}

		private byte[] ResizeAndReorder(byte[] bytes, long bitCount)
		{
			var byteCount = Util.CountSignificantBytesOfSignedValue(bytes);
			// Throws when the signed value needs more significant bytes than bitCount allows,
			// instead of dropping high-order bytes.
			if (byteCount * 8 > bitCount)
			{
				throw new TypeConversionException("");
			}

			// After reordering to most significant first, the trailing bitCount/8 bytes are the
			// low-order ones.
			var significantBytes = (BitConverter.IsLittleEndian ? bytes.Reverse() : bytes).Tail((int)(bitCount / 8));
			return significantBytes.ToArray();
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any errors during conversion should be handled.")]
		private string GetTimeString(byte[] bytes, TimeUnit baseUnit)
		{
			try
			{
				var val = ConvertToNanoseconds(bytes, baseUnit);
				// The absolute value is formatted and the minus sign added in front, so the sign
				// appears once, ahead of the whole text.
				var result = TimeUnit.GetTimeString(Math.Abs(val));

				if (result.Length == 0)
				{
					//return default value on empty string
					return "0" + baseUnit.UnitText;
				}

				var currentSign = val < 0 ? "-" : "";

				return currentSign + result;
			}
			catch
			{
				// Any failure in conversion or formatting falls back to a zero value in the base
				// unit instead of propagating.
				return "0" + baseUnit.UnitText;
			}
		}

		private static decimal ConvertToNanoseconds(byte[] bytes, TimeUnit baseUnit)
		{
			// Lengths other than 4 or 8 bytes are read as zero.
			if (bytes.Length != 8 && bytes.Length != 4)
			{
				return 0;
			}

			// Stored bytes are most significant first, so reversing them gives the order
			// BitConverter reads on little-endian hosts. For example, 4 bytes FF FF FF FF read as
			// -1, which is minus one base unit.
			var value = bytes.Reverse().ToArray();
			return ((bytes.Length == 4) ? BitConverter.ToInt32(value, 0) :
					  BitConverter.ToInt64(value, 0)
					  ) * baseUnit.Nanoseconds;
		}
	}
}
