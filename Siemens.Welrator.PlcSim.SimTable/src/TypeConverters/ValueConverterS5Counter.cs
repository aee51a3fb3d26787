/*
 * Converts S5 counter values from 0 to 999 between text such as "C#42" and BCD bytes. Parsing
 * packs four BCD digits. Formatting skips the first digit and reads the remaining three back as a
 * decimal number.
 */
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
	public class ValueConverterS5Counter : PaddingValueConverter
	{
		private readonly Bcd Bcd;
		public ValueConverterS5Counter(Bcd bcd)
		{
			Bcd = bcd;
		}

		public override Format Format => Format.S5Counter;

		public override byte[] ConvertFromString(long bitCount, string inputString)
		{
			inputString = NormalizeInput(inputString);
			// decimal.Parse follows the current culture. Values above 999 are rejected because
			// only three digits are read back.
			var cntValue = decimal.Parse(inputString);
			if (cntValue > 999)
			{
				throw new TypeConversionException("");
			}
			var byteValue = Bcd.GetBcdDigitsAsBytes(cntValue, 4);
			return Bcd.CompactNibbles(byteValue);
		}

		private static readonly string[] Prefixes = { "C", "Counter" };

		private string NormalizeInput(string inputString)
		{
			return RemovePrefix(inputString.ToUpperInvariant()).Replace(" ", "");
		}

		private string RemovePrefix(string inputString)
		{
			foreach (var prefix in Prefixes)
			{
				if (inputString.StartsWith(prefix))
				{
					// The +1 also skips the separator after the prefix, so "C#42" leaves "42".
					return inputString.Substring(prefix.Length + 1);
				}
			}
			return inputString;
		}

		protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
		{
			var byteList = Bcd.ExpandNibbles(bytes).ToList();
			// Example: digits 0,0,4,2 drop the first and join to "042", which parses to 42 and
			// prints as "C#42".
			var counter = decimal.Parse(Bcd.GetBcdAsString(byteList.Skip(1)).Aggregate((l, r) => l + r));
			return Prefixes[0] + "#" +
				counter.ToString(CultureInfo.InvariantCulture);
		}
	}
}
