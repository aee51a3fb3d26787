/*
 * Maps each soft data type to a tag format made of a display format and a bit width. The table is
 * one static lookup. It is built once, when the class is first used, and is exposed read-only, so
 * callers can query it but cannot change it. Scalar types carry their storage size in bits.
 * Several structured or composite types carry a width of zero instead.
 */
using System.Collections.Generic;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService.Tags;

namespace Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload {
    /// <summary>
    /// The table is filled through a collection initializer, so each entry is added with Add. A
    /// repeated key therefore throws while the static field initializes, and this surfaces as a
    /// TypeInitializationException the first time the class is used. Looking up a type that is not
    /// in the table with the indexer throws KeyNotFoundException, while TryGetValue returns false.
    /// </summary>
    public static class TagTypes {
        /// <summary>
        /// Several source types share one format. STRING and CHAR both map to 8-bit Character,
        /// WSTRING and WCHAR both map to 16-bit UnicodeCharacter, and TIMER maps to the same 16-bit
        /// S5Time as S5TIME, so these pairs cannot be told apart by their entry alone. BBOOL is the
        /// only entry built with a second width, 8 alongside its 1-bit width. IEC_COUNTER,
        /// IEC_TIMER, DTL, STRUCT and UNKNOWN get width 0, whereas the other IEC timer and counter
        /// types have fixed widths, such as 224 bits for IEC_LTIMER and 24 bits for IEC_SCOUNTER.
        /// </summary>
        public static readonly IReadOnlyDictionary<SoftDataType, TagFormat> BySdt =
            new Dictionary<SoftDataType, TagFormat> {
                {SoftDataType.DT_BOOL, new TagFormat(Format.Boolean, new BitWidth(1))},
                {SoftDataType.DT_BBOOL, new TagFormat(Format.Boolean, new BitWidth(1), new BitWidth(8))},
                {SoftDataType.DT_BYTE, new TagFormat(Format.Hexadecimal, new BitWidth(8))},
                {SoftDataType.DT_CHAR, new TagFormat(Format.Character, new BitWidth(8))},
                {SoftDataType.DT_WCHAR, new TagFormat(Format.UnicodeCharacter, new BitWidth(16))},
                {SoftDataType.DT_WORD, new TagFormat(Format.Hexadecimal, new BitWidth(16))},
                {SoftDataType.DT_INT, new TagFormat(Format.Signed, new BitWidth(16))},
                {SoftDataType.DT_DWORD, new TagFormat(Format.Hexadecimal, new BitWidth(32))},
                {SoftDataType.DT_DINT, new TagFormat(Format.Signed, new BitWidth(32))},
                {SoftDataType.DT_REAL, new TagFormat(Format.Float, new BitWidth(32))},
                {SoftDataType.DT_DATE, new TagFormat(Format.Date, new BitWidth(16))},
                {SoftDataType.DT_TIME_OF_DAY, new TagFormat(Format.TimeOfDay, new BitWidth(32))},
                {SoftDataType.DT_TIME, new TagFormat(Format.Time, new BitWidth(32))},
                {SoftDataType.DT_STRING, new TagFormat(Format.Character, new BitWidth(8))},
                {SoftDataType.DT_WSTRING, new TagFormat(Format.UnicodeCharacter, new BitWidth(16))},
                {SoftDataType.DT_S5TIME, new TagFormat(Format.S5Time, new BitWidth(16))},
                {SoftDataType.DT_S5COUNT, new TagFormat(Format.S5Counter, new BitWidth(16))},
                {SoftDataType.DT_DATE_AND_TIME, new TagFormat(Format.DateAndTime, new BitWidth(64))},
                {SoftDataType.DT_TIMER, new TagFormat(Format.S5Time, new BitWidth(16))},
                {SoftDataType.DT_IEC_COUNTER, new TagFormat(Format.Unsigned, new BitWidth(0))},
                {SoftDataType.DT_IEC_TIMER, new TagFormat(Format.Unsigned, new BitWidth(0))},
                {SoftDataType.DT_LREAL, new TagFormat(Format.Float, new BitWidth(64))},
                {SoftDataType.DT_ULINT, new TagFormat(Format.Unsigned, new BitWidth(64))},
                {SoftDataType.DT_LINT, new TagFormat(Format.Signed, new BitWidth(64))},
                {SoftDataType.DT_LWORD, new TagFormat(Format.Hexadecimal, new BitWidth(64))},
                {SoftDataType.DT_USINT, new TagFormat(Format.Unsigned, new BitWidth(8))},
                {SoftDataType.DT_UINT, new TagFormat(Format.Unsigned, new BitWidth(16))},
                {SoftDataType.DT_UDINT, new TagFormat(Format.Unsigned, new BitWidth(32))},
                {SoftDataType.DT_SINT, new TagFormat(Format.Signed, new BitWidth(8))},
                {SoftDataType.DT_LTIME, new TagFormat(Format.LongTime, new BitWidth(64))},
                {SoftDataType.DT_LTOD, new TagFormat(Format.TimeOfDay, new BitWidth(64))},
                {SoftDataType.DT_LDT, new TagFormat(Format.LongDateAndTime, new BitWidth(64))},
                {SoftDataType.DT_AOM_IDENT, new TagFormat(Format.Hexadecimal, new BitWidth(32))},
                {SoftDataType.DT_DB_ANY, new TagFormat(Format.Unsigned, new BitWidth(16))},
                {SoftDataType.DT_IEC_LTIMER, new TagFormat(Format.Unsigned, new BitWidth(224))},
                {SoftDataType.DT_IEC_UCOUNTER, new TagFormat(Format.Unsigned, new BitWidth(48))},
                {SoftDataType.DT_IEC_USCOUNTER, new TagFormat(Format.Unsigned, new BitWidth(24))},
                {SoftDataType.DT_IEC_UDCOUNTER, new TagFormat(Format.Unsigned, new BitWidth(96))},
                {SoftDataType.DT_IEC_ULCOUNTER, new TagFormat(Format.Unsigned, new BitWidth(192))},
                {SoftDataType.DT_DTL, new TagFormat(Format.Unsigned, new BitWidth(0))},
                {SoftDataType.DT_IEC_LCOUNTER, new TagFormat(Format.Unsigned, new BitWidth(192))},
                {SoftDataType.DT_IEC_DCOUNTER, new TagFormat(Format.Unsigned, new BitWidth(96))},
                {SoftDataType.DT_IEC_SCOUNTER, new TagFormat(Format.Unsigned, new BitWidth(24))},
                {SoftDataType.DT_STRUCT, new TagFormat(Format.Unsigned, new BitWidth(0))},
                {SoftDataType.DT_UNKNOWN, new TagFormat(Format.Unsigned, new BitWidth(0))}
            };
    }
}
