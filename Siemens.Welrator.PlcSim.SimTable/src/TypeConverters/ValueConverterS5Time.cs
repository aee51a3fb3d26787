/*
 * Converts S5TIME values between time text and BCD bytes holding a resolution code nibble followed
 * by three value digits. Parsing picks the finest resolution whose count fits in 999, and throws
 * when the time has digits below that resolution. Formatting multiplies the stored count by the
 * code's time base and prints the result through TimeUnit.GetTimeString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
	public class ValueConverterS5Time : PaddingValueConverter
	{
		enum ResolutionCode : byte
		{
			TenMs = 0,
			HundredMs = 1,
			OneS = 2,
			TenS = 3
		}

		private static readonly string[] Prefixes = { "S5T", "S5TIME" };
		/// <summary>
		/// Maps each code to the length of one count in nanoseconds. ConvertFromString tries the
		/// keys in enumeration order and expects them from finest to coarsest, each ten times the
		/// one before.
		/// </summary>
		private static readonly Dictionary<ResolutionCode, decimal> NanosecondsByResolutionCode = new Dictionary<ResolutionCode, decimal>
		{
			{ ResolutionCode.TenMs, 10 * TimeUnit.Millisecond.Nanoseconds},
			{ ResolutionCode.HundredMs, 100 * TimeUnit.Millisecond.Nanoseconds},
			{ ResolutionCode.OneS, TimeUnit.Second.Nanoseconds},
			{ ResolutionCode.TenS, 10 * TimeUnit.Second.Nanoseconds}
		};
		/// <summary>
		/// The number of decimal digits between a nanosecond and a millisecond, used to scale
		/// parsed nanoseconds to milliseconds.
		/// </summary>
		private static readonly int DigitsAfterMillisecondPlace = (int)Math.Log10((double)TimeUnit.Millisecond.Nanoseconds);
		private readonly Bcd Bcd;
		private readonly TimeStringParser TimeParser;
		public ValueConverterS5Time(TimeStringParser timeParser, Bcd bcd)
		{
			TimeParser = timeParser;
			Bcd = bcd;
		}
		public override Format Format => Format.S5Time;

		public override byte[] ConvertFromString(long bitCount, string inputString)
		{
			// scaledTimeValue is in milliseconds here; a non-zero sub-millisecond remainder
			// throws.
			var scaledTimeValue = Base10RightShift(TimeParser.GetNanoseconds(inputString, TimeUnit.Millisecond, Prefixes), DigitsAfterMillisecondPlace);

			foreach (var res in NanosecondsByResolutionCode.Keys)
			{
				// Each step divides by ten before testing, so the first try counts 10 ms units.
				// For example, 2500 ms gives 250, which fits with code 0. 15000 ms gives 1500, too
				// many, and then 150 with code 1. 12345 ms throws at the first step.
				scaledTimeValue = Base10RightShift(scaledTimeValue, 1);
				if (GetBytes(scaledTimeValue, res, out byte[] bytes))
					return bytes;
			}

			throw new TypeConversionException("");
		}

		private bool GetBytes(decimal timeValue, ResolutionCode code, out byte[] bytes)
		{
			bytes = null;
			if (timeValue > 999)
			{
				return false;
			}

			bytes = GetBytes(timeValue, (byte)code);
			return true;
		}

		private byte[] GetBytes(decimal value, byte resolutionCode)
		{
			var bytes1 = Bcd.GetBcdDigitsAsBytes(value, 3);
			// The code nibble comes first, ahead of the three value digits, because
			// GetStringFromPaddedBytes reads the code from the first nibble.
			return Bcd.CompactNibbles(new[] { resolutionCode }.Concat(bytes1));
		}

		private static decimal Base10RightShift(decimal value, int digitsToShiftOff)
		{
			var shiftFactor = (decimal)Math.Pow(10, digitsToShiftOff);
			if (value % shiftFactor > decimal.Zero)
				throw new TypeConversionException("");
			return value / shiftFactor;
		}

		protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
		{
			var datBytes = Bcd.ExpandNibbles(bytes).ToList();
			// Only the low two bits select the code, so the result is always a key of
			// NanosecondsByResolutionCode.
			var intResolutionCode = (byte)(datBytes.First() & 0x3);
			var resolutionCode = (ResolutionCode)intResolutionCode;
			var timeValue = decimal.Parse(Bcd.GetBcdAsString(datBytes.Skip(1)).Aggregate((l, r) => l + r));
			var nanosecondMultiple = NanosecondsByResolutionCode[resolutionCode];

			var timeString = TimeUnit.GetTimeString(timeValue * nanosecondMultiple);
			// A zero time prints as "0MS" instead of an empty string.
			if (timeString.Length == 0)
				timeString = "0MS";

			return Prefixes[0] + "#" + timeString;
		}
	}
}
