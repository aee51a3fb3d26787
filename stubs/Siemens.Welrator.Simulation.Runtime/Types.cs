// Stand-in for the advanced PLC simulator API: enums, value types and exceptions as the test runtime (073) names them.
using System;

namespace Siemens.Welrator.Simulation.Runtime
{
    public enum ECPUType { CPU_1500, CPU_1500_PRO, CPU_S7_1500R_H, CPU_Simulated }

    public enum EOperatingState { Off, Stop, Run, Freeze, ShuttingDown }

    public enum EOperatingMode { Default, SingleStep, SingleStep_C, SingleStep_CPE, TimespanSynchronized }

    public enum ETagListDetails { IOMCT, IOMCTDB }

    /// <summary>
    /// The simulator API's error code enum has many more values. Here a wait can only end in OK or
    /// Timeout.
    /// </summary>
    public enum ERuntimeErrorCode { OK, Timeout }

    public enum EPrimitiveDataType
    {
        EPDT_UNKNOWN, EPDT_BOOL, EPDT_INT8, EPDT_INT16, EPDT_INT32, EPDT_INT64, EPDT_UINT8, EPDT_UINT16,
        EPDT_UINT32, EPDT_UINT64, EPDT_FLOAT, EPDT_DOUBLE, EPDT_CHAR, EPDT_CHARACTER, EPDT_UNION
    }

    /// <summary>One tag value; Type says which field holds it.</summary>
    public struct SDataValue
    {
        public EPrimitiveDataType Type;
        public bool Bool;
        public sbyte Int8;
        public short Int16;
        public int Int32;
        public long Int64;
        public byte UInt8;
        public ushort UInt16;
        public uint UInt32;
        public ulong UInt64;
        public float Float;
        public double Double;
        public sbyte Char;
        public char WChar;
    }

    /// <summary>IPv4 address, subnet mask and gateway of a simulated interface.</summary>
    public class SIPSuite4
    {
        public SIPSuite4(string ipAddress, string subnetMask, string defaultGateway)
        {
            IPAddress = ipAddress;
            SubnetMask = subnetMask;
            DefaultGateway = defaultGateway;
        }

        public string IPAddress { get; }

        public string SubnetMask { get; }

        public string DefaultGateway { get; }
    }

    /// <summary>Result of waiting for the sync point event.</summary>
    public struct SOnSyncPointReachedResult
    {
        public SOnSyncPointReachedResult(ERuntimeErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }

        public ERuntimeErrorCode ErrorCode { get; }
    }

    public class SimulationRuntimeException : Exception
    {
        public SimulationRuntimeException()
        {
        }

        public SimulationRuntimeException(string message) : base(message)
        {
        }
    }

    public class SimulationInitializationException : Exception
    {
        public SimulationInitializationException()
        {
        }

        public SimulationInitializationException(string message) : base(message)
        {
        }
    }
}
