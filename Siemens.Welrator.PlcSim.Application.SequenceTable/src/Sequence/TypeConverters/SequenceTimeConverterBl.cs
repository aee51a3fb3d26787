/*
 * Converts sequence times between text and row values in the time format currently chosen for the
 * sequence. Each conversion reads the format again from the format business logic of CoreObject,
 * so a format change applies on the next call. When no format is found, DateTime is used.
 * ConvertFrom sends the text to the TimeFormatConverter parser for that format, and ConvertTo
 * turns an ISequenceRow back into text. GetBl fetches the instance attached to a sequence under
 * its string id.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Constants;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TimeFormat;
using Siemens.Welrator.PlcSim.Sequence.Model;
using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.Sequence.TypeConverters
{
    [UsedImplicitly]
    internal class SequenceTimeConverterBlFactory : SimpleBlFactory<SequenceTimeConverter>
    {
    }

    /// <summary>
    /// The type converter is declared in the SequenceTable->Generic->Override. 
    /// These attributes are used automatically by the framework.
    /// The type converter is also used by the PAFL-FBD->Sequence->Override
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "No checking required, framework methods, are always called with valid arguments.")]
    internal class SequenceTimeConverter : TypeConverter, IBusinessLogicObject
    {
        /// <summary>
        /// This must be set before any conversion, because the time format is looked up from it
        /// each time.
        /// </summary>
        public ICoreObject CoreObject { get; set; }

        #region TypeConverter
        
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof (string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof (string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A direct cast, so a value that is not a string throws. CanConvertFrom admits only
            // strings.
            var timeAsString = (string) value;

            switch (GetCurrentTimeFormat(CoreObject))
            {
                case SequenceTimeFormats.DateTime:
                    return TimeFormatConverter.ParseDateTime(timeAsString);

                case SequenceTimeFormats.Milliseconds:
                    return TimeFormatConverter.FromMilliSecondsToSequenceTime(timeAsString);

                case SequenceTimeFormats.Minutes:
                    return TimeFormatConverter.FromMinutesToSequenceTime(timeAsString);

                case SequenceTimeFormats.Seconds:
                    return TimeFormatConverter.FromSecondsToSequenceTime(timeAsString);

                // A format value that none of the cases handle yields an invalid result that keeps
                // the entered text.
                default:
                    return TimeFormatConverter.ToInvalid(timeAsString);
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The value must implement ISequenceRow. The destination type is ignored, so the
            // result is always a string.
            var time = (ISequenceRow) value;
            return ConvertFromSequenceTimeToString(time, GetCurrentTimeFormat(CoreObject));
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The collection is built from null and not from a list of times.
            return new StandardValuesCollection(null);
        }

        #endregion

        #region public

        public static SequenceTimeConverter GetBl(ICoreObject sequence)
        {
            // A null sequence returns null before GetBl is called.
            if (sequence == null) return null;
            return sequence.GetBl<SequenceTimeConverter>("PlcSim.Sequence.TypeConverters.Time");
        }


        #endregion


        #region private

        private SequenceTimeFormats GetCurrentTimeFormat(ICoreObject coreObject)
        {
            // If there is no format business logic for the object, the null-conditional chain ends
            // in DateTime, so the text is then parsed as a date and time.
            return (SequenceTimeFormatBl.GetBl(coreObject))?.GetCurrentTimeFormat() ?? SequenceTimeFormats.DateTime;
        }

        private static string ConvertFromSequenceTimeToString(ISequenceRow time, SequenceTimeFormats format)
        {
            return TimeFormatConverter.FromSequenceTimeToString(time, format);
        }

        #endregion
    }
}
