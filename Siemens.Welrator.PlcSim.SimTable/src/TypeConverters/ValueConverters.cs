/*
 * Builds the list of per-format value converters that the sim table type converters turn into
 * lookup tables. The constructor registers the instance as the Ioc singleton, which is what
 * Ioc.Resolve<ValueConverters>() returns to those converters. Each Create call makes new parser
 * and helper instances and shares them among the converters that need them.
 */
namespace Siemens.Welrator.PlcSim.SimTable.TypeConverters
{
    using System.Collections.Generic;

    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
    using Siemens.Welrator.PlcSim.Common.Validators;
    using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable;
    using Siemens.Automation.ObjectFrame.BusinessLogic;
    using Siemens.Automation.ObjectFrame;

    /// <summary>
    /// Stores different representations of a value type conversion for a table editor.
    /// </summary> 
    public class ValueConverters
    {
        /// <summary>
        /// Registration happens in the constructor, so the singleton exists before any converter
        /// calls Create.
        /// </summary>
        public ValueConverters()
            : base()
        {
            // register instance for Ioc in order to keep tracking of the singleton
            UnitySingletonExtension.RegisterSingleton<ValueConverters>(this);
        }

        public List<IValueConverter> Create()
        {
            var integerParser = new IntegerStringParser();
            var conversionUtils = new ValueConverterUtil();
            var timeParser = new TimeStringParser();
            var todParser = new TimeOfDayStringParser();
            var dateAndTimeParser = new DateAndTimeStringParser();
            var bcdUtils = new Bcd();
            // Kept in a variable because the time-of-day converter reuses this same hex converter.
            var valueConverterHex = new ValueConverterHex(integerParser, conversionUtils);

            // Callers key this list by Format with ToDictionary, so each converter must report a
            // different Format. The two time converters differ by their Format argument (Time or
            // LongTime) and by unit, milliseconds or nanoseconds, and LongTime also accepts the T
            // and TIME prefixes.
            var converters = new List<IValueConverter>()
            {
                new ValueConverterBool(),
                new ValueConverterFloat(),
                valueConverterHex,
                new ValueConverterOctal(integerParser, conversionUtils),
                new ValueConverterSigned(integerParser),
                new ValueConverterUnsigned(integerParser),
                new ValueConverterCharacter(),
                new ValueConverterUnicodeCharacter(),
                new ValueConverterTime(timeParser, conversionUtils, new string[] { "T", "TIME" }, TimeUnit.Millisecond, Format.Time),
                new ValueConverterTime(timeParser, conversionUtils, new string[] { "LT", "LTIME", "T", "TIME" }, TimeUnit.Nanosecond, Format.LongTime), 
                new ValueConverterS5Time(timeParser, bcdUtils),
                new ValueConverterS5Counter(bcdUtils),
                new ValueConverterDate(),
                new ValueConverterTimeOfDay(todParser, valueConverterHex),
                new ValueConverterDateAndTime(dateAndTimeParser, bcdUtils),
                new ValueConverterLongDateAndTime(dateAndTimeParser)
            };

            return converters;
        }
    }
}
