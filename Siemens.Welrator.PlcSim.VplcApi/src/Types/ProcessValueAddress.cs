/*
 * Serializable address of a runtime value by area, tag name, data block location and byte offset;
 * boolean addresses add a bit number, which SignalGenerator compares with the byte offset to
 * detect collisions.
 */
using System.Runtime.Serialization;

namespace Siemens.Welrator.PlcSim.VplcApi.Types;

[DataContract]
public class ProcessValueAddress
{
    [DataMember]
    public RuntimeArea Area;

    [DataMember]
    public byte[]? TagNameUtf8;

    [DataMember]
    public bool IsPeripheral;

    [DataMember]
    public ulong DataBlockNumber;

    [DataMember]
    public DataBlockSection DataBlockSection;

    [DataMember]
    public ulong ByteOffset;

    [DataMember]
    public bool IsBool;

    [DataMember]
    public byte BitNumber;
}
