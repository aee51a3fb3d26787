/*
 * Entry point for reading trace recordings into TraceObject lists, with helpers for a tabular
 * layout. The static ReadTTrec overloads build a TTrecFileReader from a working context or a
 * sequence object and return its ImportContext result, which can be null. The instance side keeps
 * an ordered header and one value list per header text. Prepare registers the columns and
 * WriteData appends one row cell by cell. GenerateSequences treats column 1 as the x-axis and
 * columns 2 onward as signals, producing one TraceObject per signal sorted by time since trace
 * start.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common;
using Siemens.TechTrace.Editor.Interfaces.Presentation;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TraceReader
{
    public class TraceReader
    {
        public TraceReader()
        {
            Header    = new List<string>();
            TraceData = new Dictionary<string, List<string>>();
        }

        /// <summary>
        /// Header keeps the column order, and TraceData holds one value list per header text. A
        /// repeated header text is added to Header twice but keeps only one, reset list.
        /// </summary>
        private readonly List<string>                   Header;
        private readonly Dictionary<string, List<string>> TraceData;

        public static IEnumerable<TraceObject> ReadTTrec(IWorkingContext workingContext, string fileName)
        {
            return ReadTTrecFile(fileName, workingContext);
        }

        public static IEnumerable<TraceObject> ReadTTrec(ICoreObject sequence, string fileName)
        {
            return ReadTTrecFile(fileName, sequence);
        }

        private void Prepare(IEnumerable<string> row)
        {
            foreach (var dataField in row)
            {
                Header.Add(dataField);
                TraceData[dataField] = new List<string>();
            }
        }

        /// <summary>
        /// Cell k goes to the column named Header[k]. A row with more cells than headers throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void WriteData(IEnumerable<string> row)
        {
            var rowCount = 0;

            foreach (var value in row)
            {
                TraceData[Header[rowCount++]].Add(value);
            }
        }

        private static List<TraceObject> ReadTTrecFile(string fileName, IWorkingContext sequence)
        {
            var reader = new TTrecFileReader(sequence);

            return reader.ImportContext(fileName);
        }

        private static List<TraceObject> ReadTTrecFile(string fileName, ICoreObject sequence)
        {
            var reader = new TTrecFileReader(sequence);

            return reader.ImportContext(fileName);
        }

        private static string ParseTagName(string combinedTagAddress)
        {
            // Strips a trailing bracketed address such as "[%MW10]", so "Tag[%MW10]" becomes
            // "Tag". Text without that suffix is returned unchanged.
            var regex = new Regex("\\[\\%[A-Z0-9.]+\\]$");

            return regex.Replace(combinedTagAddress, string.Empty);
        }

        private static string GetAddress(string combinedTagAddress)
        {
            // Captures the address inside the trailing brackets, so "Tag[%MW10]" gives "%MW10".
            // Without a match, the group value is empty.
            var regex = new Regex("\\[(?<address>\\%[A-Z0-9.]+)\\]$");

            var match = regex.Match(combinedTagAddress);

            if (match == null)
            {
                return string.Empty;
            }

            return match.Groups["address"].Value;
        }

        private TimeSpan ParseStartTimeFromHeader()
        {
            // Removes "X(ms) [" and "UTC]" from the x-axis header and parses the rest as
            // day.month.year time with milliseconds in UTC. The result is milliseconds since the
            // Unix epoch, or TimeSpan.Zero if parsing fails.
            var dateTimeParser = new Regex("X\\(ms\\)\\s\\[|UTC\\]");

            if (DateTime.TryParseExact(dateTimeParser.Replace(Header[1], string.Empty).Trim(), "dd.MM.yyyy HH:mm:ss fff", null, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var utdStartTime))
            {
                return TimeSpan.FromMilliseconds(((DateTimeOffset)utdStartTime).ToUnixTimeMilliseconds());
            }

            return TimeSpan.Zero;
        }

        private List<TraceObject> GenerateSequences()
        {
            var traceObjects = new List<TraceObject>();

            // Columns 0 and 1 are not signals, so a layout with 5 columns yields 3 trace objects,
            // read from Header[2] to Header[4].
            var numberOfSignals = TraceData.Count - 2;

            var startTime = ParseStartTimeFromHeader();

            for (var i = 0; i < numberOfSignals; i++)
            {
                var xAxisAddress = Header[1];
                var xAxisValues  = TraceData[xAxisAddress];

                var currentSignalAddress = Header[2 + i];
                var currentSignalValues  = TraceData[currentSignalAddress];

                var currentTraceObject = new TraceObject(ParseTagName(currentSignalAddress), GetAddress(currentSignalAddress));

                var sortedTraceValues = new List<TraceValue>();

                // The loop runs over the signal column's length, so the x-axis column must hold at
                // least as many entries.
                for (var j = 0; j < currentSignalValues.Count; j++)
                {
                    sortedTraceValues.Add(new TraceValue(xAxisValues[j], currentSignalValues[j], startTime, false));
                }

                // Values are ordered by time since trace start before they are added, so each
                // TraceObject receives them in time order even if the rows were not.
                sortedTraceValues = sortedTraceValues.OrderBy(x => x.GetTimeSinceTraceStart()).ToList();

                foreach (var sortedTrace in sortedTraceValues)
                {
                    currentTraceObject.AddData(sortedTrace);
                }

                traceObjects.Add(currentTraceObject);
            }

            return traceObjects;
        }
    }
}
