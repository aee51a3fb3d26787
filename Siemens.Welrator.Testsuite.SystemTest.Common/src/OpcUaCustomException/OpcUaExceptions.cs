using System;

namespace Siemens.Welrator.Testsuite.SystemTest.Common.OpcUaCustomException
{
    /// <summary>
    /// The OPC UA server could not be reached, or the session to it broke. ErrorCode is the
    /// server's status code name.
    /// </summary>
    public class ConnectionException : Exception
    {
        public ConnectionException(string errorCode) : base(errorCode)
        {
            ErrorCode = errorCode;
        }

        public string ErrorCode { get; }
    }

    /// <summary>
    /// A variable could not be read from the OPC UA server.
    /// </summary>
    public class ReadException : Exception
    {
        public ReadException(string errorCode) : base(errorCode)
        {
            ErrorCode = errorCode;
        }

        public string ErrorCode { get; }
    }

    /// <summary>
    /// A variable could not be written on the OPC UA server.
    /// </summary>
    public class WriteException : Exception
    {
        public WriteException(string errorCode) : base(errorCode)
        {
            ErrorCode = errorCode;
        }

        public string ErrorCode { get; }
    }

    /// <summary>
    /// A script value could not be converted to the variable's OPC UA data type, or back.
    /// </summary>
    public class ConversionException : Exception
    {
        public ConversionException(string errorCode) : base(errorCode)
        {
            ErrorCode = errorCode;
        }

        public string ErrorCode { get; }
    }
}
