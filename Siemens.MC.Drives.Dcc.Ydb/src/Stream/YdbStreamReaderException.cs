/*
 * Thrown by YdbStream when a read cannot deliver the bytes it needs or a length is out of range.
 * ObjectName is set only by the two-string constructor and is null otherwise.
 */
using System;
using System.Runtime.Serialization;

namespace Siemens.MC.Drives.Dcc.Ydb.Stream
{
    public class YdbStreamReaderException : Exception
    {
        public YdbStreamReaderException()
        {
        }

        public YdbStreamReaderException(string objectName, string message) : base(message)
        {
            ObjectName = objectName;
        }

        public YdbStreamReaderException(string message) : base(message)
        {
        }

        public YdbStreamReaderException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected YdbStreamReaderException(SerializationInfo serializationInfo, StreamingContext context) : base(
            serializationInfo, context)
        {
        }

        public string ObjectName { get; }
    }
}
