/*
 * Shared literals for the value parsers: two sentinel codes, numeric-base and data-type prefixes,
 * their lengths and separators. ValueConvertor returns ConversionError and InValidInput in the
 * same channel as a converted number. Both are negative, while its valid binary and hex results
 * are never negative, so a caller can tell them apart by value. All text prefixes are lower case.
 */
namespace Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Constants
{
    public class ConversionConstants
    {
        public const int ConversionError = -1;
        public const int InValidInput = -2;
        /// <summary>
        /// Each length is the character count of its prefix: "t#" and "2#" have 2, "16#" has 3 and
        /// "time#" has 5.
        /// </summary>
        public const int TPrefixLength = 2;
        public const int BinPrefixLength = 2;
        public const int HexPrefixLength = 3;
        public const int TimePrefixLength = 5;
        public const int Zero = 0;
        /// <summary>
        /// HexToDecimal puts this in front of the hex digits so that BigInteger does not read a
        /// leading digit from 8 to F as a negative sign bit.
        /// </summary>
        public const string ZeroString = "0";
        public const string OneString = "1";
        public const string BinaryPrefix = "2#";
        public const string HexPrefix = "16#";
        public const string True = "true";
        public const string False = "false";
        public const string NegativeSign = "-";
        public const char NegativeChar = '-';
        public const string TimePrefix = "time#";
        public const string TPrefix = "t#";
        public const string S5TimePrefix = "s5time#";
        public const string S5TPrefix = "s5t#";
        public const string LTPrefix = "lt#";
        public const string LTimePrefix = "ltime#";
        public const string WCharPrefix = "wchar#";
        public const string StringPrefix = "string#";
        public const string WStringrPrefix = "wstring#";
        public const string DPrefix = "d#";
        public const string DatePrefix = "date#";
        public const string TodPrefix = "tod#";
        public const string TimeOfDayPrefix = "time_of_day#";
        public const string LtodPrefix = "ltod#";
        public const string LTimeOfDayPrefix = "ltime_of_day#";
        public const string DtPrefix = "dt#";
        public const string DateAndTimePrefix = "date_and_time#";
        public const string LdtPrefix = "ldt#";
        public const string DtlPrefix = "dtl#";
        public const string Hyphen = "-";
        public const string Dot = ".";
        public const string Colon = ":";
    }
}
