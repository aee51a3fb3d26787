/*
 * Decides which display formats a tag's value can be shown in and supplies their localized names.
 * The constructor first turns each resource id in NameIds into a MultiLanguageString. It then
 * builds two lookups from those names: one keyed by bit width, and one keyed by every format that
 * isn't a bit or integer format. GetSupportedFormatsFor consults the second lookup first and falls
 * back to the width table, so a special default format outranks the size.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService.Tags;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Format = Siemens.Welrator.PlcSim.BL.ObjectModel.Model.Format;

namespace Siemens.Welrator.PlcSim.VariableService
{
    [UsedImplicitly]
    public class FormatSupport
    {
        private readonly Dictionary<Format, MultiLanguageString> AllFormats;

        // The names are the SIM table's format texts (its Converter resources), looked up by resource id in the UI culture.
        private static readonly Dictionary<Format, string> NameIds = new Dictionary<Format, string>
        {
            { Format.Unsigned, "NT_DisplayFormatDecimalUnsigned" }, { Format.Signed, "NT_DisplayFormatDecimalSigned" },
            { Format.Hexadecimal, "NT_DisplayFormatHex" }, { Format.Octal, "NT_DisplayFormatOctal" }, { Format.Boolean, "NT_DisplayFormatBool" },
            { Format.Float, "NT_DisplayFormatFloatingPoint" }, { Format.Character, "NT_DisplayFormatCharacter" },
            { Format.UnicodeCharacter, "NT_DisplayFormatUnicodeCharacter" }, { Format.Time, "NT_DisplayFormatTime" },
            { Format.Date, "NT_DisplayFormatDate" }, { Format.TimeOfDay, "NT_DisplayFormatTimeOfDay" },
            { Format.DateAndTime, "NT_DisplayFormatDateAndTime" }, { Format.LongDateAndTime, "NT_DisplayFormatLongDateAndTime" },
            { Format.LongTime, "NT_DisplayFormatLongTime" }, { Format.S5Time, "NT_DisplayFormatWelratorTime" }, { Format.S5Counter, "NT_DisplayFormatCounter" },
        };

        /// <summary>
        /// Every width offers the bit and integer formats, and the formats whose values have that width; a tag of another
        /// type (time, date, character, real, ...) offers its own format and hexadecimal.
        /// </summary>
        public FormatSupport()
        {
            // AllFormats has to be filled before the lookups are built, because Names and
            // GetFormatName read it while the constructor runs.
            AllFormats = NameIds.ToDictionary(kvp => kvp.Key, kvp => new MultiLanguageString(kvp.Value, "Siemens.Welrator.PlcSim.SimTable", "Siemens.Welrator.PlcSim.SimTable.Converter"));
            var integer = new[] { Format.Boolean, Format.Hexadecimal, Format.Octal, Format.Unsigned, Format.Signed };
            FormatsByWidth = new Dictionary<BitWidth, Dictionary<Format, MultiLanguageString>>
            {
                { new BitWidth(1), Names(integer) },
                { new BitWidth(8), Names(integer, Format.Character) },
                { new BitWidth(16), Names(integer, Format.UnicodeCharacter, Format.Date, Format.S5Time, Format.S5Counter) },
                { new BitWidth(32), Names(integer, Format.Float, Format.Time, Format.TimeOfDay) },
                { new BitWidth(64), Names(integer, Format.Float, Format.LongTime, Format.TimeOfDay, Format.DateAndTime, Format.LongDateAndTime) },
            };
            // Example: a tag whose default format is Time gets only Time and Hexadecimal, whatever
            // its width.
            FormatsBySpecialTagType = AllFormats.Keys.Except(integer).ToDictionary(f => f, f => Names(new[] { f, Format.Hexadecimal }));
        }

        private Dictionary<Format, MultiLanguageString> Names(IEnumerable<Format> formats, params Format[] more)
        {
            // ToDictionary throws ArgumentException if a format appears twice across formats and
            // more.
            return formats.Concat(more).ToDictionary(f => f, GetFormatName);
        }
      
        private MultiLanguageString GetFormatName(Format f)
        {
            // Single throws InvalidOperationException if f isn't one of the NameIds keys.
            return AllFormats.Single(
                kvp =>
                kvp.Key == f).Value;
        }


        private readonly Dictionary<Format, Dictionary<Format, MultiLanguageString>> FormatsBySpecialTagType;
        private readonly Dictionary<BitWidth, Dictionary<Format, MultiLanguageString>> FormatsByWidth;
       
        /// <summary>
        /// Example: Unsigned at width 16 isn't a special type, so it gets the full 16-bit set,
        /// which includes Date, S5Time and S5Counter; a size with no matching key throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<Format, MultiLanguageString> GetSupportedFormatsFor(Format defaultFormat, BitWidth size)
        {
            if (this.FormatsBySpecialTagType.ContainsKey(defaultFormat))
            {
                // The shared dictionary instance is returned rather than a copy, so a caller that
                // modifies it changes every later result.
                return this.FormatsBySpecialTagType[defaultFormat];
            }

            return FormatsByWidth[size];
        }

        public Dictionary<Format, MultiLanguageString> GetCustomFormats(string culture)
        {
            Dictionary<Format, MultiLanguageString> result = new Dictionary<Format, MultiLanguageString>();
            foreach (var kvp in AllFormats)
            {
                // Each name is rendered for the given culture, whereas GetAllFormats returns the
                // names unrendered.
                result.Add(kvp.Key, kvp.Value.ToString(culture));
            }

            return result;
        }

        public Dictionary<Format, MultiLanguageString> GetAllFormats()
        {
            // The internal dictionary is returned directly; changes made by a caller would also
            // alter the lookups built from it.
            return this.AllFormats;
        }
    }
}
