/*
 * Converts between quoted text with $ escapes and big-endian UTF-16 byte arrays of two bytes per
 * character. Parsing splits the text into tokens: plain runs, named escapes, and $ with up to two
 * hex digits. Each token becomes bytes, and the result is left-padded with zeros to the byte
 * width. Formatting reads the bytes in pairs and writes named escapes, or $00 plus a hex escape
 * for non-printable values, when the high byte is zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    public class ValueConverterUnicodeCharacter :
        PaddingValueConverter
    {
        public override Format Format
        {
            get { return Format.UnicodeCharacter; }
        }

        public override byte[] ConvertFromString(long bitCount, string inputString)
        {
            inputString = NormalizeInput(inputString);

            // The width is bitCount/8 bytes, at least one. At 16 bits "'A'" gives {0x00, 0x41}
            // with no padding, while 32 bits adds two leading zeros.
            var maxBytes = Math.Max(bitCount/8, 1);
            var bytes = ConvertStringToBytes(inputString).ToList();
            // Input longer than the width raises TypeConversionException rather than being
            // truncated.
            if (bytes.Count() > maxBytes)
                throw new TypeConversionException(new MultiLanguageString("String is too long."));

            var paddingByteCount = (int)(maxBytes - bytes.Count);
            return Enumerable.Repeat((byte)0, paddingByteCount).Concat(bytes).ToArray();
        }

        protected override string GetStringFromPaddedBytes(long bitCount, byte[] bytes)
        {
            // Anything shorter than one two-byte character formats as empty.
            if (bytes.Length < 2)
                return "";

            var inputString = ConvertBytesToString(bytes);
            
            return "'" + inputString + "'";
        }


        private static string NormalizeInput(string inputString)
        {
            // Strips a leading quote and then, only in that case, everything from the last quote
            // on, so "'A'" becomes "A"; unquoted text passes through unchanged.
            if (inputString.StartsWith("'"))
            {
                inputString = inputString.Substring(1);
                if (inputString.EndsWith("'"))
                    inputString = inputString.Remove(inputString.LastIndexOf("'", StringComparison.Ordinal));
            }
            return inputString;
        }

        private string ConvertBytesToString(IEnumerable<byte> bytes)
        {
            return string.Concat(bytes.Select((b, idx) => new {b, idx})
                .GroupBy(b => b.idx/2, b => b.b)
                .Select(ConvertByteGroupToString).ToArray());
        }

        private string ConvertByteGroupToString(IEnumerable<byte> byteGroup)
        {
            var bg = byteGroup.ToList();
            // Examples: {0x00, 0x09} gives "$T" and {0x00, 0x01} gives "$00$01". Every other pair
            // becomes the character (high << 8 | low).
            if (bg[0] == 0)
            {
                if (CharacterValuesBySpecialEscape.ContainsValue(bg[1]))
                {
                    return CharacterValuesBySpecialEscape.First(kvp => kvp.Value == bg[1]).Key;
                }
                if (NonPrintableByteValues.Contains(bg[1]))
                {
                    return WelratorStringEscapeChar + "00" 
                        + WelratorStringEscapeChar + bg[1].ToString("X2");
                }
            }

            var c = bg.Aggregate('\0', (l, r) => (char)(l << 8 | r));
            return c.ToString(CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Recursive: consumes one token, then appends the bytes of the rest. Empty input ends the
        /// recursion.
        /// </summary>
        private IEnumerable<byte> ConvertStringToBytes(string inputString)
        {
            if (inputString.Length == 0)
                return new byte[] { };

            var token = GetToken(inputString);
            var rest = inputString.Substring(token.Length);
            return ConvertTokenToBytes(token).Concat(ConvertStringToBytes(rest));
        }

        private IEnumerable<byte> ConvertTokenToBytes(string token)
        {
            // Plain text gives two big-endian bytes per character. A named escape gives a zero
            // byte and then its value. A numeric escape gives a single byte, so "$41" gives 0x41.
            // A lone trailing $ leaves an empty hex string, and byte.Parse throws FormatException.
            if (!token.StartsWith(WelratorStringEscapeChar))
                return ConvertRegularTextToBytes(token);

            token = token.ToUpperInvariant();
            if (CharacterValuesBySpecialEscape.ContainsKey(token))
            {
                return new byte[] { 0, CharacterValuesBySpecialEscape[token] };
            }

            if (token.Length > 3)
                throw new FormatException("Invalid escape sequence.");

            var value = byte.Parse(token.Substring(1), NumberStyles.HexNumber);
            return new[] { value };
        }

        private static IEnumerable<byte> ConvertRegularTextToBytes(string token)
        {
            return token.SelectMany(ch =>
            {
                var bytes = BitConverter.GetBytes(ch);
                if (BitConverter.IsLittleEndian)
                    Array.Reverse(bytes);
                return bytes;
            });
        }

        /// <summary>
        /// Named escapes are tried before the numeric form, so "$$" and "$'" are taken whole. The
        /// match ignores case and returns the dictionary's own key.
        /// </summary>
        private string GetToken(string inputString)
        {
            if (!inputString.StartsWith(WelratorStringEscapeChar))
                return GetNormalTextToken(inputString);

            string token;
            if (GetSpecialEscapeToken(inputString, out token))
                return token;

            return GetNumericEscapeToken(inputString);
        }

        private static string GetNumericEscapeToken(string inputString)
        {
            // Takes the $ and at most two following characters.
            return inputString.Substring(0, Math.Min(3, inputString.Length));
        }

        private static bool GetSpecialEscapeToken(string inputString, out string token)
        {
            foreach (var specialEscape in CharacterValuesBySpecialEscape.Keys)
            {
                if (inputString.StartsWith(specialEscape, StringComparison.OrdinalIgnoreCase))
                {
                    token = specialEscape;
                    return true;
                }
            }
            token = "";
            return false;
        }

        private static string GetNormalTextToken(string inputString)
        {
            // A plain text run extends up to the next $ or to the end of the input.
            var index = inputString.IndexOf(WelratorStringEscapeChar, StringComparison.Ordinal);
            if (index == -1)
                index = inputString.Length;

            return inputString.Substring(0, index);
        }

        private const string WelratorStringEscapeChar = "$";
        private const int BytesPerCharacter = 2;
        /// <summary>
        /// Both directions use this table: parsing looks up by key, and formatting finds the key
        /// whose value matches.
        /// </summary>
        private static readonly Dictionary<string, byte> CharacterValuesBySpecialEscape =
            new Dictionary<string, byte>
        {
            {WelratorStringEscapeChar + WelratorStringEscapeChar, (byte) '$'},
            {WelratorStringEscapeChar + "'", (byte) '\''},
            {WelratorStringEscapeChar + "T", 0x09},
            {WelratorStringEscapeChar + "L", 0x0a},
            {WelratorStringEscapeChar + "P", 0x0c},
            {WelratorStringEscapeChar + "R", 0x0d},
        };

        /// <summary>
        /// Covers 0x00–0x1F and the 0x22 values from 0x7F to 0xA0. These are written as numeric
        /// escapes when they appear as a low byte under a zero high byte.
        /// </summary>
        private static readonly List<byte> NonPrintableByteValues = 
            Enumerable.Range(0x00, 0x20)
            .Concat(Enumerable.Range(0x7f, 0x22))
            .Select(i => (byte) i)
            .ToList();

    }
}
