// Stand-in for the OPC UA / PLC test runtime: the contracts the system-test interpreter (012, 083) runs against.
using System;
using Siemens.Renrebex.Testsuite.Runtime.DataModel;

namespace Siemens.Renrebex.Testsuite.Runtime.Interfaces
{
    /// <summary>Reads and writes controller variables of one connected session.</summary>
    public interface IExecutionRuntime
    {
        void Connect(object scope);

        void Disconnect();

        bool WriteData(string variableName, string value);

        RuntimeData ReadData(string variableName);
    }

    /// <summary>Queries about the connected OPC UA server.</summary>
    public interface IOpcuaRuntime : IExecutionRuntime
    {
        string GetDeviceType();

        int GetPlcState();

        int GetSessionCount();
    }

    /// <summary>Compares two values of one structured data type: -1, 0 or 1.</summary>
    public interface IDataTypeComparators
    {
        int CompareValues(object actualValue, object expectedValue);
    }

    /// <summary>A session operation failed; ErrorCode names the failure.</summary>
    public class SessionException : Exception
    {
        public SessionException(string errorCode) : base(errorCode)
        {
            ErrorCode = errorCode;
        }

        public string ErrorCode { get; }
    }
}
