// Stand-in for the OPC UA / PLC test runtime: conversion between test-script literals and the values read from or written to the controller.
using System;
using System.Globalization;

namespace Siemens.Renrebex.Testsuite.Runtime.Converters
{
    /// <summary>
    /// Converts script literals (e.g. "TRUE", "16#FF", "INT#-5", "'text'") to values of the variable's
    /// data type, and values back to script literals. The data type is matched by its name (BOOL, INT, ...).
    /// </summary>
    public class ST_DataValueConverter
    {
        public object GetOpcUaCompatibleValue(string text, object dataType, string typeId)
        {
            if (text == null)
            {
                throw new ArgumentNullException(nameof(text));
            }

            string literal = StripTypePrefix(text.Trim());
            switch (TypeName(dataType))
            {
                case "BOOL":
                    return ParseBool(literal);
                case "SINT":
                    return checked((sbyte)ParseInteger(literal));
                case "INT":
                    return checked((short)ParseInteger(literal));
                case "DINT":
                    return checked((int)ParseInteger(literal));
                case "LINT":
                    return ParseInteger(literal);
                case "USINT":
                case "BYTE":
                    return checked((byte)ParseUnsigned(literal));
                case "UINT":
                case "WORD":
                    return checked((ushort)ParseUnsigned(literal));
                case "UDINT":
                case "DWORD":
                    return checked((uint)ParseUnsigned(literal));
                case "ULINT":
                case "LWORD":
                    return ParseUnsigned(literal);
                case "REAL":
                    return float.Parse(literal, NumberStyles.Float, CultureInfo.InvariantCulture);
                case "LREAL":
                    return double.Parse(literal, NumberStyles.Float, CultureInfo.InvariantCulture);
                case "CHAR":
                case "WCHAR":
                    string character = Unquote(literal);
                    if (character.Length != 1)
                    {
                        throw new FormatException("One character expected: " + text);
                    }

                    return character[0];
                case "STRING":
                case "WSTRING":
                    return Unquote(literal);
                case "DATE_AND_TIME":
                case "DTL":
                case "LDT":
                    return DateTimeLiteral.Parse(literal);
                default:
                    throw new InvalidOperationException("Data type not supported: " + TypeName(dataType));
            }
        }

        public string GetSTCompatibleValue(object value, object dataType)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case bool flag:
                    return flag ? "TRUE" : "FALSE";
                case float single:
                    return single.ToString("R", CultureInfo.InvariantCulture);
                case double number:
                    return number.ToString("R", CultureInfo.InvariantCulture);
                case DateTime time:
                    return DateTimeLiteral.Format(time);
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        private static string TypeName(object dataType)
        {
            return (dataType?.ToString() ?? string.Empty).ToUpperInvariant();
        }

        /// <summary>"INT#5" gives "5"; radix prefixes such as "16#FF" stay.</summary>
        private static string StripTypePrefix(string literal)
        {
            int hash = literal.IndexOf('#');
            if (hash > 0 && !char.IsDigit(literal[0]))
            {
                return literal.Substring(hash + 1);
            }

            return literal;
        }

        private static bool ParseBool(string literal)
        {
            switch (literal.ToUpperInvariant())
            {
                case "TRUE":
                case "1":
                    return true;
                case "FALSE":
                case "0":
                    return false;
                default:
                    throw new FormatException("BOOL literal expected: " + literal);
            }
        }

        private static long ParseInteger(string literal)
        {
            bool negative = literal.StartsWith("-", StringComparison.Ordinal);
            string digits = negative || literal.StartsWith("+", StringComparison.Ordinal) ? literal.Substring(1) : literal;
            ulong magnitude = ParseUnsigned(digits);
            return negative ? checked(-(long)magnitude) : checked((long)magnitude);
        }

        private static ulong ParseUnsigned(string literal)
        {
            string digits = literal.Replace("_", string.Empty);
            int hash = digits.IndexOf('#');
            if (hash < 0)
            {
                return ulong.Parse(digits, NumberStyles.None, CultureInfo.InvariantCulture);
            }

            int radix = int.Parse(digits.Substring(0, hash), CultureInfo.InvariantCulture);
            if (radix != 2 && radix != 8 && radix != 16)
            {
                throw new FormatException("Radix 2, 8 or 16 expected: " + literal);
            }

            return Convert.ToUInt64(digits.Substring(hash + 1), radix);
        }

        private static string Unquote(string literal)
        {
            if (literal.Length >= 2 && (literal[0] == '\'' || literal[0] == '"') && literal[literal.Length - 1] == literal[0])
            {
                return literal.Substring(1, literal.Length - 2);
            }

            return literal;
        }
    }

    /// <summary>Date-and-time literals: "DT#2024-01-31-12:30:00.5", "DTL#...", "LDT#..." (prefix optional).</summary>
    internal static class DateTimeLiteral
    {
        private static readonly string[] s_Formats =
        {
            "yyyy-MM-dd-HH:mm:ss", "yyyy-MM-dd-HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF",
            "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
        };

        internal static DateTime Parse(string literal)
        {
            string text = literal.Trim();
            int hash = text.IndexOf('#');
            if (hash >= 0)
            {
                text = text.Substring(hash + 1);
            }

            // Fractions beyond 100 ns (LDT carries nanoseconds) are cut off.
            int dot = text.LastIndexOf('.');
            if (dot >= 0 && text.Length - dot - 1 > 7)
            {
                text = text.Substring(0, dot + 8);
            }

            return DateTime.ParseExact(text, s_Formats, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        internal static string Format(DateTime time)
        {
            return "DT#" + time.ToString("yyyy-MM-dd-HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture).TrimEnd('.');
        }
    }
}
