/*
 * Stores one sample of a traced signal as text and converts its time stamp into an offset from the
 * trace start.
 */
using System;
using System.Globalization;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TraceReader;

public class TraceValue
{
    public TraceValue(string time, string value, TimeSpan traceStartTime, bool initial = false)
    {
        Time = time.Replace(',', '.');
        Value = value;
        TraceStartTime = traceStartTime;
        Initial = initial;
    }

    public string Value { get; }

    public string Time { get; }

    public TimeSpan TraceStartTime { get; }

    public bool Initial { get; }

    /// <summary>
    /// Time is read as milliseconds with invariant culture, and the constructor turned commas into
    /// dots, so "1500,5" with a 1000 ms start gives 500.5 ms. An unparsable time gives -1 ms, which
    /// the import treats as negative.
    /// </summary>
    public TimeSpan GetTimeSinceTraceStart()
    {
        if (double.TryParse(Time, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
        {
            return TimeSpan.FromMilliseconds(result) - TraceStartTime;
        }

        // its in 'negative' timespace
        return TimeSpan.FromMilliseconds(-1);
    }
}
