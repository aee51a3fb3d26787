/*
 * Serializable pairing of a runtime address with raw value bytes.
 */
using System.Runtime.Serialization;

namespace Siemens.Welrator.PlcSim.VplcApi.Types;

[DataContract]
public class ProcessValue
{
    [DataMember]
    public ProcessValueAddress Address;

    [DataMember]
    public byte[] Value;
}
