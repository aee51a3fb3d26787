/*
 * Converts sequence time text entered in the object's current time format into date-time text. It
 * parses the text with the TimeFormatConverter method matching that format, then renders the
 * result in the DateTime format.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TimeFormat;
using Siemens.Welrator.PlcSim.Sequence.Model;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic
{
    class StandardTimeConverter
    {
        private static SequenceTimeFormats GetTimeFormat(ICoreObject coreObject)
        {
            var timeFormatBL = SequenceTimeFormatBl.GetBl(coreObject);

            // Without time-format logic on the object, the input is treated as date-time text.
            if (timeFormatBL == null)
            {
                return SequenceTimeFormats.DateTime;
            }

            return timeFormatBL.GetCurrentTimeFormat();
        }

        public static string UserToDateTime(string time, ICoreObject coreObject)
        {
            ISequenceRow sequenceRow = null;

            switch (GetTimeFormat(coreObject))
            {
                case SequenceTimeFormats.DateTime:
                    sequenceRow = TimeFormatConverter.ParseDateTime(time);
                    break;
                case SequenceTimeFormats.Milliseconds:
                    sequenceRow = TimeFormatConverter.FromMilliSecondsToSequenceTime(time);
                    break;
                case SequenceTimeFormats.Minutes:
                    sequenceRow = TimeFormatConverter.FromMinutesToSequenceTime(time);
                    break;
                case SequenceTimeFormats.Seconds:
                    sequenceRow = TimeFormatConverter.FromSecondsToSequenceTime(time);
                    break;
            }

            // When no case of the switch matched, or the chosen parser returned null, the input
            // text is returned unchanged rather than reported as an error.
            if (sequenceRow == null)
            {
                return time;
            }

            return TimeFormatConverter.FromSequenceTimeToString(sequenceRow, SequenceTimeFormats.DateTime);
        }
    }
}
