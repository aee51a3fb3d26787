/*
 * Guesses the format of a typed value from its text and falls back to the caller's expected
 * format. Checks run in a fixed order and the first match wins: radix prefixes and quotes, then
 * literal prefixes compared case-insensitively, then a decimal point, then a leading minus sign.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using JetBrains.Annotations;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common.Resources;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.Common.Validators
{
    public class FormatValidator
    {
        /// <summary>
        /// These formats have their own notation that may contain a dot, so a dot does not force
        /// Float for them.
        /// </summary>
        private static readonly List<Format> FormatsWithDots = new List<Format> {
            Format.Time,
            Format.TimeOfDay,
            Format.Float
        };

        public FormatValidator()
        {
            UnitySingletonExtension.RegisterSingleton(this);
        }
        public Format GuessFormat(string inputString, Format expectedFormat)
        {
            // Radix prefixes are matched on the original text, and a null input throws here.
            if (inputString.StartsWith("16#"))
                return Format.Hexadecimal;
            if (inputString.StartsWith("8#"))
                return Format.Octal;
            if (inputString.StartsWith("'"))
            {
                if (expectedFormat == Format.UnicodeCharacter)
                    return Format.UnicodeCharacter;
                return Format.Character;
            }
            if (inputString == "")
                return Format.Character;
            var inputStringUpper = inputString.ToUpperInvariant();
            // From here on, prefixes are case-insensitive, so "t#5s" gives Time. "TOD#" and "DT#"
            // never match "T#" or "D#" because their second character differs.
            if (inputStringUpper.StartsWith("T#") || inputStringUpper.StartsWith("TIME#"))
                return Format.Time;
            if (inputStringUpper.StartsWith("D#") || inputStringUpper.StartsWith("DATE#"))
                return Format.Date;
            if (inputStringUpper.StartsWith("TOD#") || inputStringUpper.StartsWith("TIME_OF_DAY#"))
                return Format.TimeOfDay;
            if (inputStringUpper.StartsWith("DT#") || inputStringUpper.StartsWith("DATE_AND_TIME#"))
                return Format.DateAndTime;
            if (inputStringUpper.StartsWith("LDT#"))
                return Format.LongDateAndTime;
            if (inputStringUpper == "TRUE" || inputStringUpper == "FALSE")
                return Format.Boolean;
            if (inputStringUpper.StartsWith("C#"))
                return Format.S5Counter;
            if (inputStringUpper.StartsWith("S5T#"))
                return Format.S5Time;

            // "1.5" with Signed expected gives Float, while "10.5" with Time expected stays Time.
            // "-1.5" lands here before the minus check.
            if (inputStringUpper.Contains(".") )
            {
                if (FormatsWithDots.Contains(expectedFormat))
                    return expectedFormat;
                return Format.Float;
            }

            if (expectedFormat == Format.Float)
                return Format.Float;

            // A leading minus forces Signed whatever was expected, e.g. "-3" with Hexadecimal
            // expected.
            if (inputString.StartsWith("-"))
            {
                return Format.Signed;
            }

            if (expectedFormat == Format.Boolean)
            {
                // "1" or "0" typed where Boolean is expected is treated as a signed number, not as
                // Boolean.
                if (inputString == @"1" || inputString == @"0")
                {
                    return Format.Signed;
                }
            }
            return expectedFormat;
        }
    }
}
