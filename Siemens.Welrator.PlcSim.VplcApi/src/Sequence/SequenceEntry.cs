/*
 * Serializable sequence step: at Time it either starts a square-wave generator on the value's
 * address, with the frequency read from the value bytes, or writes the value.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.VplcApi.Sequence;

[DataContract]
public class SequenceEntry
{
    public SequenceEntry(TimeSpan time, Kind type, ProcessValue value)
    {
        Type  = type;
        Value = value;
        Time  = time;
    }

    [DataMember]
    public TimeSpan Time { get; set; }

    [DataMember]
    public Kind Type { get; set; }

    [DataMember]
    public ProcessValue Value { get; set; }

    public enum Kind
    {
        StartSignalGenerator,
        SetValue
    }
}
