/*
 * Holds the samples of one traced signal in the order they are added, and derives a reduced list
 * of value changes that the import turns into sequence rows.
 */
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TraceReader;

public class TraceObject
{
    private readonly List<TraceValue> TraceData;

    /// <summary>
    /// Rebuilt from scratch on every FocusOnValueAndTime call.
    /// </summary>
    private List<TraceValue> OptimizedTraceData;

    public TraceObject(string name, string address)
    {
        Name = name;
        Address = address;
        TraceData = new List<TraceValue>();
    }

    public IEnumerable<TraceValue> TraceValues => TraceData;

    public string Name { get; }

    public string Address { get; }

    #region Private Methods

    private string GetInitialValue()
    {
        var initialTraceValue = GetInitialTraceValue();
        return initialTraceValue?.Value ?? string.Empty;
    }

    private bool HasValidTraceData()
    {
        return TraceData is { Count: > 0 };
    }

    /// <summary>
    /// The first added sample serves as the initial value; null when no samples exist.
    /// </summary>
    private TraceValue GetInitialTraceValue()
    {
        return !HasValidTraceData() ? null : TraceData.First();
    }

    private void AddInitialSignal()
    {
        if (!HasValidTraceData())
        {
            return;
        }

        var initialTraceValue = GetInitialTraceValue();
        if (initialTraceValue == null)
        {
            return;
        }

        OptimizedTraceData.Add(new TraceValue(initialTraceValue.Time, initialTraceValue.Value,
            initialTraceValue.TraceStartTime, true));
    }

    #endregion

    #region public Methods

    /// <summary>
    /// Returns null when there are no samples. Example: values A, A, B, B, A give an initial A
    /// flagged Initial, then B and A at the times they first appear; the first sample is not
    /// repeated because it equals the starting lastValue. Values are compared as strings, so "1"
    /// and "1.0" count as different.
    /// </summary>
    public IEnumerable<TraceValue> FocusOnValueAndTime()
    {
        if (!HasValidTraceData())
        {
            return null;
        }

        OptimizedTraceData = new List<TraceValue>();
        var lastValue = GetInitialValue();
        AddInitialSignal();
        foreach (var traceValue in TraceData)
        {
            if (lastValue == traceValue.Value)
            {
                continue;
            }

            lastValue = traceValue.Value;
            OptimizedTraceData.Add(
                new TraceValue(traceValue.Time, traceValue.Value, traceValue.TraceStartTime));
        }

        return OptimizedTraceData;
    }

    public void AddData(TraceValue traceValue)
    {
        TraceData.Add(traceValue);
    }

    #endregion
}
