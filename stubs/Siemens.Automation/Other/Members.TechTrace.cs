// Stand-in for the engineering platform's trace reader (Siemens.TechTrace, outside host): the signal container factory
// DLC "Siemens.TechTrace.Editor.UserInterface.BusinessLogic.ViewModel.Presentation.SignalContainerFactory" reads a trace
// recording as plain text, whatever its extension (the platform's own format can't be had): the trace editor's table
// export, lines of values separated by ';', the first line their names: an index column, the time axis
// "X(ms) [<start> UTC]", then one column per signal "<name>[<address>]" (e.g. "Start[%I0.0]"); a row per sample, its
// time in milliseconds from the start, an empty cell where a signal has no sample.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.TechTrace.Editor.UserInterface.BusinessLogic.ViewModel.Presentation
{
    public class SignalContainerFactory : ServiceDlc, ISignalContainerFactory
    {
        public ISignalContainer CreateSignalContainer(Stream stream, string name, MultiLanguageString description, ICoreContext context)
        {
            string[][] lines;
            using (var reader = new StreamReader(stream))
            {
                lines = reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => line.TrimEnd('\r').Split(';'))
                    .Where(line => line.Length > 1).ToArray();
            }
            if (lines.Length == 0 || !lines[0][1].StartsWith("X(ms)"))
            {
                throw new InvalidDataException("No trace: the first line names no time axis X(ms)");
            }
            var column = new Regex(@"^(?<name>.*?)\[(?<address>%[^\]]+)\]$");
            var signals = lines[0].Skip(2).Select((header, index) => column.Match(header.Trim()))
                .Select((match, index) => new Signal(index + 2, match.Success ? match.Groups["name"].Value : string.Empty, match.Success ? match.Groups["address"].Value : string.Empty)).ToList();
            return new Container(signals, lines.Skip(1).ToList());
        }

        private class Signal : ISignal
        {
            public Signal(int signalId, string name, string address)
            {
                SignalId = signalId;
                Name = name;
                Address = address;
            }

            public int SignalId { get; }
            public string Name { get; }
            public string Address { get; }
        }

        private class Container : ISignalContainer, ITraceSampleProvider
        {
            private readonly List<string[]> m_Samples;

            public Container(IEnumerable<ISignal> signals, List<string[]> samples)
            {
                Signals = signals.ToList();
                m_Samples = samples;
            }

            public IEnumerable<ISignal> Signals { get; }
            public ITraceSampleProvider SampleProvider => this;

            // a signal's index is its column
            public bool TryGetSignalIndex(int signalId, out int signalIndex)
            {
                signalIndex = signalId;
                return Signals.Any(signal => signal.SignalId == signalId);
            }

            // the samples from one index to another
            public ITraceSampleReader CreateReader(long from, long to, TraceSampleReaderSettings settings)
            {
                return new Reader(m_Samples.Where((sample, index) => index >= from && index <= to).ToList());
            }
        }

        private class Reader : ITraceSampleReader
        {
            private readonly List<string[]> m_Samples;
            private int m_Position = -1;

            public Reader(List<string[]> samples)
            {
                m_Samples = samples;
            }

            public bool Read() => ++m_Position < m_Samples.Count;

            // nanoseconds from the start
            public long GetRelativeSampleTimeStamp() => (long)(double.Parse(m_Samples[m_Position][1].Replace(',', '.'), CultureInfo.InvariantCulture) * 1000000);

            public object GetValue(int signalIndex)
            {
                string[] sample = m_Samples[m_Position];
                return signalIndex < sample.Length && sample[signalIndex].Trim().Length > 0 ? sample[signalIndex].Trim() : null;
            }

            public void Dispose() { }
        }
    }
}
