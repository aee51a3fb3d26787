/*
 * Parses literal text from an InputScanner into integers, reals, strings, durations, dates and
 * times of day. Each reader returns a ParseResult whose status is Nop when nothing matching was
 * found at the current position, or Ok, Syntax, Range or Precision. The readers build on one
 * another: signed and unsigned readers wrap ReadInteger, ReadReal and ReadLReal wrap ReadDouble,
 * and ReadTime and ReadTimeOfDay use ReadDecimal. All of them sit on ReadDecimalDigits or ToDigit.
 * Only ReadPrefix restores the scanner position on failure; the other readers leave it where they
 * stopped.
 */
using System;
using System.Globalization;
using System.Text;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Static utility methods for parsing values.
    /// The input is always a source code string, represented by an InputScanner.
    /// You must call SkipSpace() beforehand, when the input is not expected to be at the start of a value.
    /// </summary>
    internal static class ValueParser
    {
        /// <summary>
        /// These are parallel arrays: each unit's entry in s_TimeNanos is its length in
        /// nanoseconds, e.g. h is 36E11 = 3,600,000,000,000. They are ordered largest first, which
        /// ReadTime relies on to force descending units.
        /// </summary>
        private static readonly string[] s_TimeUnits = new string[] { "d", "h", "m", "s", "ms", "us", "ns" };
        private static readonly decimal[] s_TimeNanos = new decimal[] { 864E11m, 36E11m, 6E10m, 1E9m, 1E6m, 1E3m, 1m };

        /// <summary>
        /// ReadReal rounds to this many significant digits before narrowing to float.
        /// </summary>
        private const int Real_SignificantDigits = 7;
        private const double Real_Epsilon = 1.17549435E-38;      // min. positive iec61131-3 value
        // LReal@64
        private const double LReal_Epsilon = 2.2250738585072014E-308; // min. positive iec61131-3 value

        public static ParseResult<long> ReadSignedInteger(InputScanner input, bool based, bool sign, int size)
        {
            bool negative;
            ParseResult<ulong> value = ReadInteger(input, based, sign, out negative);
            if (value.Status != ParseStatus.Ok)
            {
                return new ParseResult<long>(value.Status, 0);
            }
            // Negatives may be one larger in magnitude than positives. For size 16 the mask is
            // 0x8000 = 32768, so -32768 passes while 32768 and 16#FFFF (65535) return Range. The
            // ulong negation below wraps, so 32768 becomes -32768 as a long.
            ulong maxMask = 0x8000000000000000UL >> (64 - size);
            if (negative && value.Value > maxMask || !negative && value.Value >= maxMask)
            {
                return new ParseResult<long>(ParseStatus.Range, 0);
            }
            return new ParseResult<long>(ParseStatus.Ok, negative ? unchecked((long)(0 - value.Value)) : unchecked((long)value.Value));
        }

        public static ParseResult<ulong> ReadUnsignedInteger(InputScanner input, bool based, bool sign, int size)
        {
            bool negative;
            ParseResult<ulong> value = ReadInteger(input, based, sign, out negative);
            if (value.Status != ParseStatus.Ok)
            {
                return value;
            }
            // For size 16 the mask is 65535; a minus sign is allowed only on zero, so -0 reads as
            // 0 and -1 gives Range.
            ulong maxMask = 0xffffffffffffffffUL >> (64 - size);
            if (negative && value.Value != 0 || value.Value > maxMask)
            {
                return new ParseResult<ulong>(ParseStatus.Range, 0);
            }
            return value;
        }

        public static ParseResult<ulong> ReadInteger(InputScanner input, bool based, bool sign, out bool negative)
        {
            negative = false;
            bool prefix = false;
            // The prefixes 16#, 8# and 2# are followed directly by digits with no sign, and such a
            // prefix without digits is Syntax instead of Nop. 10# is only skipped here and falls
            // through to the sign and decimal digits.
            if (based)
            {
                if (input.SkipToken("16#"))
                {
                    ParseResult<ulong> value = ReadInteger(input, 16);
                    return value.Status != ParseStatus.Nop ? value : new ParseResult<ulong>(ParseStatus.Syntax, 0);
                }
                else if (input.SkipToken("8#"))
                {
                    ParseResult<ulong> value = ReadInteger(input, 8);
                    return value.Status != ParseStatus.Nop ? value : new ParseResult<ulong>(ParseStatus.Syntax, 0);
                }
                else if (input.SkipToken("2#"))
                {
                    ParseResult<ulong> value = ReadInteger(input, 2);
                    return value.Status != ParseStatus.Nop ? value : new ParseResult<ulong>(ParseStatus.Syntax, 0);
                }
                prefix = input.SkipToken("10#");
            }
            if (sign)
            {
                char c = input.SkipChar("-+");
                negative = c == '-';
                // Once a 10# prefix or a sign has been consumed, missing digits mean Syntax;
                // without either, Nop tells the caller no integer was here.
                prefix |= c != 0;
            }
            ParseResult<ulong> res = ReadInteger(input, 10);
            if (res.Status == ParseStatus.Nop & prefix)
            {
                return new ParseResult<ulong>(ParseStatus.Syntax, 0);
            }

            return res;
        }

        public static ParseResult<ulong> ReadInteger(InputScanner input, int numBase)
        {
            ulong value = 0;

            try
            {
                ParseStatus status = ParseStatus.Nop;
                int digit;
                // Single underscores between valid digits are skipped, so 1_000 gives 1000, while
                // 1__0 or a trailing underscore stops before the underscore. Status stays Nop when
                // the first character is not a digit.
                while ((digit = ToDigit(input.Peek(), numBase)) >= 0)
                {
                    // checked arithmetic throws OverflowException past ulong.MaxValue, which the
                    // catch turns into Range.
                    value = checked(value * (ulong)numBase + (ulong)digit);

                    input.Next();
                    if (input.Peek() == '_' && ToDigit(input.PeekNext(), numBase) >= 0)
                    {
                        input.Next();
                    }

                    status = ParseStatus.Ok;
                }

                return new ParseResult<ulong>(status, value);
            }
            catch (OverflowException)
            {
                return new ParseResult<ulong>(ParseStatus.Range, 0);
            }
        }

        private static int ToDigit(char c, int numBase)
        {
            int digit;
            if (InputScanner.IsDigit(c))
            {
                digit = c - '0';
            }
            else if (InputScanner.IsLetter(c))
            {
                // Letters map to 10 upward in either case, so 'f' is 15 and 'G' is 16, which base
                // 16 then rejects.
                digit = InputScanner.ToUpper(c) - 'A' + 10;
            }
            else
            {
                return -1;
            }

            return digit >= numBase ? -1 : digit;
        }

        public static ParseResult<double> ReadDouble(InputScanner input)
        {
            // The accepted text is rebuilt in sb without underscores or a plus sign and parsed
            // with the invariant culture; for example +1_000.5e3 becomes 1000.5E3. A failed
            // TryParse is reported as Range.
            var sb = new StringBuilder(input.RemainingLength);

            int start = input.Pos;

            if (input.SkipChar("-+") == '-')
            {
                sb.Append('-');
            }
            if (!ReadDecimalDigits(input, sb))
            {
                // Nop only if nothing was consumed; a lone sign has moved Pos and gives Syntax.
                return new ParseResult<double>(input.Pos == start ? ParseStatus.Nop : ParseStatus.Syntax, 0);
            }

            char c = input.SkipChar("Ee");
            if (c != 0)
            {
                // The exponent takes an optional sign and decimal digits within 16-bit signed
                // range, so e40000 returns Range. An E with no digits passes Nop through after the
                // E was consumed, and e+ alone gives Syntax.
                ParseResult<long> exponent = ReadSignedInteger(input, false, true, 16);
                if (exponent.Status != ParseStatus.Ok)
                {
                    return new ParseResult<double>(exponent.Status, 0);
                }
                sb.Append('E');
                sb.Append(exponent.Value.ToString(CultureInfo.InvariantCulture));
            }

            double value;
            if (!double.TryParse(sb.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return new ParseResult<double>(ParseStatus.Range, 0);
            }
            return new ParseResult<double>(ParseStatus.Ok, value);
        }

        public static ParseResult<float> ReadReal(InputScanner input)
        {
            ParseResult<double> value = ReadDouble(input);
            if (value.Status != ParseStatus.Ok)
            {
                return new ParseResult<float>(value.Status, 0);
            }
            double v = value.Value;
            // Nonzero magnitudes below Real_Epsilon, e.g. 1e-40, give Precision. After rounding to
            // 7 significant digits, a value beyond float range turns into infinity on the cast and
            // gives Range.
            if (v != 0 && Math.Abs(v) < Real_Epsilon)
            {
                return new ParseResult<float>(ParseStatus.Precision, 0);
            }
            float valueF = (float)RoundToSignificantDigits(v, Real_SignificantDigits);
            return float.IsInfinity(valueF) || float.IsNaN(valueF) ? new ParseResult<float>(ParseStatus.Range, 0) : new ParseResult<float>(ParseStatus.Ok, valueF);
        }

        public static ParseResult<double> ReadLReal(InputScanner input)
        {
            ParseResult<double> value = ReadDouble(input);
            if (value.Status != ParseStatus.Ok)
            {
                return value;
            }
            double v = value.Value;
            // No rounding is applied; only nonzero values below LReal_Epsilon are rejected with
            // Precision.
            if (v != 0 && Math.Abs(v) < LReal_Epsilon)
            {
                return new ParseResult<double>(ParseStatus.Precision, 0);
            }
            return new ParseResult<double>(ParseStatus.Ok, v);
        }

        private static ParseResult<decimal> ReadDecimal(InputScanner input)
        {
            var sb = new StringBuilder(input.RemainingLength);

            int start = input.Pos;

            // No sign or exponent is accepted here; ReadTime reads its sign itself.
            if (!ReadDecimalDigits(input, sb))
            {
                return new ParseResult<decimal>(input.Pos == start ? ParseStatus.Nop : ParseStatus.Syntax, 0);
            }

            decimal value;
            if (!decimal.TryParse(sb.ToString(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value))
            {
                return new ParseResult<decimal>(ParseStatus.Range, 0);
            }
            return new ParseResult<decimal>(ParseStatus.Ok, value);
        }

        private static bool ReadDecimalDigits(InputScanner input, StringBuilder sb)
        {
            int start = input.Pos;
            bool decimalSeen = false;
            char c;
            // An underscore is skipped only after the first character and before a digit. A point
            // is taken once and only before a digit, so 1. stops before the point while .5 is
            // accepted.
            while ((c = input.Peek()) != 0)
            {
                if (InputScanner.IsDigit(c))
                {
                    sb.Append(c);
                    input.Next();
                }
                else if (c == '_' && input.Pos > start && InputScanner.IsDigit(input.PeekNext()))
                {
                    input.Next();
                }
                else if (c == '.' && !decimalSeen && InputScanner.IsDigit(input.PeekNext()))
                {
                    sb.Append(c);
                    input.Next();
                    decimalSeen = true;
                }
                else
                {
                    break;
                }
            }
            return input.Pos > start;
        }

        private static double RoundToSignificantDigits(double value, int digits)
        {
            if (value != 0)
            {
                // decimals is the number of places that keep the wanted significant digits. For
                // 123.456789, floor(log10) is 2, so 7-1-2 = 4 and it rounds to 123.4568. Values of
                // 10^7 or more give negative decimals and values below 10^-9 give more than 15.
                // Both are left unrounded, since Math.Round takes only 0..15 places.
                int decimals = digits - 1 - (int)Math.Floor(Math.Log10(Math.Abs(value)));
                if (decimals >= 0 && decimals <= 15)
                {
                    value = Math.Round(value, decimals, MidpointRounding.AwayFromZero);
                }
            }
            return value;
        }

        public static ParseResult<string> ReadString(InputScanner input, char delim, bool wide)
        {
            var sb = new StringBuilder(input.RemainingLength);

            // pos tracks the length up to the last character that was not plain whitespace; it
            // matters only when the input ends with no delimiter.
            int pos = 0;

            char c;
            while ((c = input.Peek()) != 0)
            {
                input.Next();

                // The opening quote was consumed by the caller, so the first delim character
                // closes the literal and the text after it stays unread.
                if (c == delim)
                {
                    return new ParseResult<string>(ParseStatus.Ok, sb.ToString());
                }

                // $ starts an escape; a $ as the last character of input is Syntax.
                if (c == '$')
                {
                    char d = input.Peek();

                    switch (d)
                    {
                        case '\0':
                            return new ParseResult<string>(ParseStatus.Syntax, null);
                        case '$':
                        case '\'':
                        case '"':
                            sb.Append(d);
                            input.Next();
                            break;
                        case 'L':
                        case 'l':
                            sb.Append('\n');
                            input.Next();
                            break;
                        case 'N':
                        case 'n':
                            sb.Append('\r');
                            sb.Append('\n');
                            input.Next();
                            break;
                        case 'P':
                        case 'p':
                            sb.Append('\f');
                            input.Next();
                            break;
                        case 'R':
                        case 'r':
                            sb.Append('\r');
                            input.Next();
                            break;
                        case 'T':
                        case 't':
                            sb.Append('\t');
                            input.Next();
                            break;
                        default:
                            {
                                // Any other escape is a hex code of exactly 2 digits, or 4 when
                                // wide, e.g. $41 or $0041 for A. Fewer digits or a code outside
                                // InRange gives Range.
                                int val = 0;
                                int numChars = wide ? 4 : 2;
                                int d2;
                                while (numChars > 0 && (d2 = ToDigit(input.Peek(), 16)) >= 0)
                                {
                                    val = (val << 4) + d2;
                                    input.Next();
                                    numChars--;
                                }
                                if (numChars != 0 || !InRange((char)val, wide))
                                {
                                    return new ParseResult<string>(ParseStatus.Range, null);
                                }
                                sb.Append((char)val);
                                break;
                            }
                    }
                }
                else if (!InRange(c, wide))
                {
                    return new ParseResult<string>(ParseStatus.Range, null);
                }
                else
                {
                    sb.Append(c);
                }
                // Escapes count as non-space because c is the $, so an escaped $T tab survives
                // trimming while literal trailing spaces do not; unquoted abc followed by two
                // spaces yields abc.
                if (!InputScanner.IsSpace(c))
                {
                    pos = sb.Length;
                }
            }
            // With a quote delimiter, reaching the end of input without the closing quote is
            // Syntax.
            if (delim != 0)
            {
                return new ParseResult<string>(ParseStatus.Syntax, null);
            }

            // remove trailing spaces
            return new ParseResult<string>(ParseStatus.Ok, sb.ToString(0, pos));
        }

        private static bool InRange(char c, bool wide)
        {
            // Narrow strings allow 0..0xFF; wide strings allow up to 0xD7FF, just below the UTF-16
            // surrogate range.
            return wide ? c <= 0xD7FF : c <= 0xFF;
        }

        /// <summary>
        /// read 'd' 'h' 'm' 's' 'ms' 'us' 'ns'
        /// </summary>
        public static ParseResult<IecTimeSpan> ReadTime(InputScanner input)
        {
            IecTimeSpan value;

            try
            {
                char sign = input.SkipChar("-+");

                decimal sum = 0;
                // i indexes the last matched unit and only moves forward, so units must come
                // largest first and at most once each. 1h30m gives 3.6e12 + 30*6e10 =
                // 5,400,000,000,000 ns, while 30m1h runs out of units and is Syntax.
                int i = -1;
                // mustFollow starts true, so at least one number-unit pair is required. Each
                // underscore sets it again, so a trailing _ gives Syntax.
                bool mustFollow = true;
                ParseResult<decimal> num;

                while ((num = ReadDecimal(input)).Status == ParseStatus.Ok)
                {
                    do
                    {
                        if (++i >= s_TimeUnits.Length)
                        {
                            return new ParseResult<IecTimeSpan>(ParseStatus.Syntax, new IecTimeSpan());
                        }
                    }
                    while (!input.SkipToken(s_TimeUnits[i]));

                    // Decimal fractions are allowed; 1.5s adds 1,500,000,000 ns.
                    sum += num.Value * s_TimeNanos[i];

                    mustFollow = input.SkipChar('_');
                }

                if (num.Status != ParseStatus.Nop)
                {
                    return new ParseResult<IecTimeSpan>(num.Status, new IecTimeSpan());
                }
                if (mustFollow)
                {
                    return new ParseResult<IecTimeSpan>(ParseStatus.Syntax, new IecTimeSpan());
                }

                // Converting decimal to long always checks, even inside unchecked, so a total
                // beyond long range throws OverflowException and becomes Range. Any fraction of a
                // nanosecond is truncated.
                long val = sign == '-' ? unchecked((long)-sum) : unchecked((long)sum);
                value = new IecTimeSpan(val);
                return new ParseResult<IecTimeSpan>(ParseStatus.Ok, value);
            }
            catch (OverflowException)
            {
                return new ParseResult<IecTimeSpan>(ParseStatus.Range, new IecTimeSpan());
            }
        }

        /// <summary>
        /// read 'yyyy-mm-dd'
        /// </summary>
        public static ParseResult<IecDateTime> ReadDate(InputScanner input)
        {
            ParseResult<ulong> value = ReadUnsignedInteger(input, false, false, 16);
            if (value.Status != ParseStatus.Ok)
            {
                return new ParseResult<IecDateTime>(value.Status, new IecDateTime());
            }
            int year = (int)value.Value;
            // Years below 90 map to 20xx and 90..99 to 19xx, so 95-03-01 is 1995 and 12-03-01 is
            // 2012; larger years are taken as written. A missing year passes Nop through, but a
            // missing month or day is Syntax.
            if (year < 90)
            {
                year += 2000;
            }
            else if (year < 100)
            {
                year += 1900;
            }

            if (!input.SkipChar('-'))
            {
                return new ParseResult<IecDateTime>(ParseStatus.Syntax, new IecDateTime());
            }

            value = ReadUnsignedInteger(input, false, false, 16);
            if (value.Status != ParseStatus.Ok)
            {
                return new ParseResult<IecDateTime>(value.Status == ParseStatus.Nop ? ParseStatus.Syntax : value.Status, new IecDateTime());
            }
            int month = (int)value.Value;

            if (!input.SkipChar('-'))
            {
                return new ParseResult<IecDateTime>(ParseStatus.Syntax, new IecDateTime());
            }

            value = ReadUnsignedInteger(input, false, false, 16);
            if (value.Status != ParseStatus.Ok)
            {
                return new ParseResult<IecDateTime>(value.Status == ParseStatus.Nop ? ParseStatus.Syntax : value.Status, new IecDateTime());
            }
            int day = (int)value.Value;

            // Any combination that IsValidDateTime rejects gives Range.
            return IecDateTime.IsValidDateTime(year, month, day) ? new ParseResult<IecDateTime>(ParseStatus.Ok, new IecDateTime(year, month, day)) : new ParseResult<IecDateTime>(ParseStatus.Range, new IecDateTime());
        }

        /// <summary>
        /// read 'hh:mm:ss.decimals'
        /// </summary>
        public static ParseResult<IecTimeSpan> ReadTimeOfDay(InputScanner input)
        {
            ParseResult<ulong> value = ReadUnsignedInteger(input, false, false, 16);
            if (value.Status != ParseStatus.Ok)
            {
                return new ParseResult<IecTimeSpan>(value.Status, new IecTimeSpan());
            }
            int hour = (int)value.Value;

            // Hour must be below 24, minute and second below 60; for example, hour 24 gives Range.
            if (hour >= 24)
            {
                return new ParseResult<IecTimeSpan>(ParseStatus.Range, new IecTimeSpan());
            }

            if (!input.SkipChar(':'))
            {
                return new ParseResult<IecTimeSpan>(ParseStatus.Syntax, new IecTimeSpan());
            }

            value = ReadUnsignedInteger(input, false, false, 16);
            if (value.Status != ParseStatus.Ok)
            {
                return new ParseResult<IecTimeSpan>(value.Status == ParseStatus.Nop ? ParseStatus.Syntax : value.Status, new IecTimeSpan());
            }
            int minute = (int)value.Value;

            if (minute >= 60)
            {
                return new ParseResult<IecTimeSpan>(ParseStatus.Range, new IecTimeSpan());
            }

            // hh:mm is required, and :ss with an optional fraction may follow. For 12:30:15.5,
            // (12*60+30)*60 = 45,000 s, and adding 15,500,000,000 ns gives 45,015,500,000,000 ns.
            // The int part stays at most 86,340 before widening to long.
            long nanos = ((hour * 60) + minute) * 60 * 1000000000L;

            if (input.SkipChar(':'))
            {
                ParseResult<decimal> second = ReadDecimal(input);
                if (second.Status != ParseStatus.Ok)
                {
                    return new ParseResult<IecTimeSpan>(second.Status == ParseStatus.Nop ? ParseStatus.Syntax : second.Status, new IecTimeSpan());
                }
                if (second.Value >= 60m)
                {
                    return new ParseResult<IecTimeSpan>(ParseStatus.Range, new IecTimeSpan());
                }
                // Digits past the ninth decimal of a second are truncated by the cast.
                nanos += (long)(second.Value * 1000000000m);
            }
            return new ParseResult<IecTimeSpan>(ParseStatus.Ok, new IecTimeSpan(nanos));
        }

        /// <summary>
        /// Reads something like 'L#' or 'DWORD#', but does not check what it actually is (it may not even be defined).
        /// </summary>
        public static string ReadPrefix(InputScanner input)
        {
            if (InputScanner.IsLetter(input.Peek()))
            {
                int start = input.Pos;
                string name = input.ReadName();
                if (input.SkipChar('#'))
                {
                    return name;
                }
                // Without a following #, the position goes back to the start of the name so the
                // caller can read it again. DWORD#16#FF returns DWORD leaving 16#FF, while abc
                // returns null with nothing consumed.
                input.Pos = start;
            }
            return null;
        }

        public static IEsResult ReadRange(InputScanner input, TypeDef rangeType, bool strict, out object lo, out object hi)
        {
            lo = null;
            hi = null;
            IEsResult result = rangeType.ReadValue(input, -1, null, null, strict, out lo);
            if (!EsResultHelper.IsNullOrOK(result))
            {
                return result;
            }
            // Both bounds are read with the same rangeType, and the two must be separated by ..
            if (!input.SkipSpaceAndToken(".."))
            {
                return new EsResult(ResultCode.SYNTAX_Expected, (input.Pos + 1), rangeType.Name);
            }
            result = rangeType.ReadValue(input, -1, null, null, strict, out hi);
            if (!EsResultHelper.IsNullOrOK(result))
            {
                return result;
            }
            IComparable lo1 = lo as IComparable;
            // A lo above hi is reported with the formatted lo and rangeType.Max; the check is
            // skipped when lo is not IComparable or hi is null.
            if (lo1 != null && hi != null && lo1.CompareTo(hi) > 0)
            {
                return new EsResult(ResultCode.SYNTAX_Expected_smaller_value, rangeType.FormatValue(lo), rangeType.Max);
            }
            return EsResult.OK;
        }
    }
}
