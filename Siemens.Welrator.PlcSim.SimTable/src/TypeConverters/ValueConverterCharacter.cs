/*
 * Converts between quoted character text with '$' escapes and a fixed-width byte array. Parsing
 * strips optional quotes and splits the text into tokens: plain runs, named escapes such as "$L",
 * or "$" followed by hex digits. Each token is mapped to bytes, and the result is left-padded with
 * zero bytes to bitCount/8 bytes, with a minimum of one. Formatting left-pads to that width, keeps
 * the first byteCount bytes, writes each byte as itself or as an escape token, and wraps the
 * result in single quotes. The static constructor extends both static escape dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    public class ValueConverterCharacter : PaddingValueConverter
    {
        private const string WelratorStringEscapeChar = "$";

        /// <summary>
        /// Named escapes map to their byte sequences; "$N" yields two bytes, 0x0A then 0x0D.
        /// </summary>
        private static readonly Dictionary<string, byte[]> ByteValueByWelratorEscapeToken = new Dictionary
            <string,
            string
            >
        {
            {"$$", "$"},
            {"$'", "'"},
            {"$T", "\t"},
            {"$L", "\n"},
            {"$P", "\f"},
            {"$R", "\r"},
            {"$N", "\n\r"}}.ToDictionary
            (kvp => kvp.Key, kvp => kvp.Value.Select(c => (byte) c).ToArray());

        /// <summary>
        /// Built only from single-byte escapes, so "$N" is left out and 0x0A is written back as
        /// "$L".
        /// </summary>
        private static readonly Dictionary<byte, string> WelratorEscapeTokenByByteValue =
            ByteValueByWelratorEscapeToken.Where(kvp => kvp.Value.Length == 1)
                .ToDictionary(kvp => kvp.Value.Single(), kvp => kvp.Key);

        static ValueConverterCharacter()
        {
            // Covers bytes 0..31 and 127..161. Each one without a named escape is written as "$"
            // plus two uppercase hex digits, e.g. 0x01 becomes "$01", while 0x09 stays "$T".
            foreach (var iasciiControlCharacterValue in Enumerable.Range(0, 0x20).Concat(Enumerable.Range(0x7F, 0x22)))
            {
                var asciiControlCharacterValue = (byte) iasciiControlCharacterValue;

                if (!WelratorEscapeTokenByByteValue.ContainsKey(asciiControlCharacterValue))
                {
                    WelratorEscapeTokenByByteValue[asciiControlCharacterValue] = WelratorStringEscapeChar +
                                                                                asciiControlCharacterValue.ToString("X2");
                }
            }

            // need to add keys for common tokens in lowercase
            foreach (var o in ByteValueByWelratorEscapeToken.Where(kvp => kvp.Key != kvp.Key.ToLowerInvariant()).ToList())
            {
                // The matching entries are copied with ToList first, because adding to a
                // Dictionary while enumerating it throws InvalidOperationException. "$$" and "$'"
                // have no lowercase form and are skipped.
                ByteValueByWelratorEscapeToken.Add(o.Key.ToLowerInvariant(), o.Value);
            }
        }

        public override Format Format
        {
            get { return Format.Character; }
        }

        public override byte[] ConvertFromString(long bitCount, string inputString)
        {
            const char valueQuote = '\'';
            // A trailing quote is removed only if a leading quote was present, so "'AB'" becomes
            // AB while "AB'" is kept as is.
            if (inputString.StartsWith(valueQuote.ToString(CultureInfo.InvariantCulture)))
            {
                inputString = inputString.Substring(1);
                if (inputString.EndsWith(valueQuote.ToString(CultureInfo.InvariantCulture)))
                {
                    inputString = inputString.Remove(inputString.LastIndexOf(valueQuote.ToString(CultureInfo.InvariantCulture
                        ), StringComparison.Ordinal));
                }
            }

            // For example, bitCount 16 gives 2 bytes, and bitCount 0 or 4 still gives 1 byte.
            var byteCount = Math.Max(bitCount/8, 1); //string can be one byte, even if bit width is 0 (empty)

            var stringBytes = ConvertWelratorStringToBytes(inputString).ToArray();
            var byteLength = stringBytes.Count();
            // Checked after escapes are expanded, so "$N" counts as two bytes. With bitCount 16,
            // "'ABC'" throws.
            if (byteLength > byteCount)
            {
                throw new TypeConversionException(new MultiLanguageString(@"String is too long."));
            }

            var missingBytes = (int) (byteCount - byteLength);
            // Zeros go in front, so "'A'" at 16 bits becomes [0x00, 0x41].
            IEnumerable<byte> result = Enumerable.Repeat(0, missingBytes).Select(i => (byte) i);
            result = result.Concat(stringBytes);

            return result.ToArray();
        }

        protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
        {
            var byteCount = (int) Math.Max(bitCount/8, 1); //string can be one byte, even if bit width is 0 (empty)
            if (bytes.Length < 1)
            {
                // An empty array returns an empty string, without quotes.
                return "";
            }
            var missingBytesCount = Math.Max(byteCount - bytes.Length, 0);
            var missingBytes = Enumerable.Repeat((byte) 0, missingBytesCount);

            var stringByteValues = missingBytes.Concat(bytes);
            const char valueQuote = '\'';

            // When the array is longer than byteCount, only the leading bytes are kept. For
            // example, [0x41, 0x42] at 8 bits gives "'A'".
            var welratorCharacters = stringByteValues.Take(byteCount).Select(ConvertToWelratorCharacter).ToArray();
            return valueQuote + string.Concat(welratorCharacters) + valueQuote;
        }

        public string ConvertToWelratorCharacter(byte b)
        {
            if (WelratorEscapeTokenByByteValue.ContainsKey(b))
                return WelratorEscapeTokenByByteValue[b];
            // Any other byte becomes the char with the same code point.
            return new string((char) b, 1);
        }

        /// <summary>
        /// Each recursive call consumes one token from the front of the string and then converts
        /// the rest.
        /// </summary>
        private IEnumerable<byte> ConvertWelratorStringToBytes(string inputString)
        {
            if (inputString.Length == 0)
                return new List<byte>();

            var token = GetToken(inputString);
            var rest = inputString.Substring(token.Length);
            return ConvertTokenToByteValue(token).Concat(ConvertWelratorStringToBytes(rest));
        }

        private IEnumerable<byte> ConvertTokenToByteValue(string token)
        {
            if (!token.StartsWith(WelratorStringEscapeChar))
                return token.Select(c => (byte) c).ToList();

            // GetToken returns named escapes uppercased, so "$t" is found here as "$T".
            if (ByteValueByWelratorEscapeToken.ContainsKey(token))
                return ByteValueByWelratorEscapeToken[token].ToList();

            if (token.Length > 3)
                throw new FormatException("Invalid escape sequence.");

            // The characters after '$' are read as hex. "$0a" gives 0x0A, while "$G1", or a lone
            // "$" at the end, throws FormatException.
            var result = byte.Parse(token.Substring(1), NumberStyles.HexNumber);
            return new[] {result};
        }

        /// <summary>
        /// Returns the plain text up to the next '$'. Otherwise it returns a named escape matched
        /// in either case, or "$" plus at most two more characters.
        /// </summary>
        private string GetToken(string inputString)
        {
            if (!inputString.StartsWith(WelratorStringEscapeChar))
            {
                var endOfUnescapedIndex = inputString.IndexOf(WelratorStringEscapeChar, StringComparison.Ordinal);
                if (endOfUnescapedIndex == -1)
                    endOfUnescapedIndex = inputString.Length;
                return inputString.Substring(0, endOfUnescapedIndex);
            }

            foreach (var kvp in ByteValueByWelratorEscapeToken)
            {
                if (inputString.StartsWith(kvp.Key))
                    return kvp.Key.ToUpper(CultureInfo.InvariantCulture);
            }
            return inputString.Substring(0, Math.Min(3, inputString.Length));
        }
    }
}
