using System;
using System.Runtime.Serialization;

namespace Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling
{
    /// <summary>
    /// A base class for exceptions in the <see cref="DcbLibraryParser"/> class.
    /// </summary>
    [Serializable]
    public class DcbParserException : Exception
    {
        /// <summary>
        /// Creates a new instance of the <see cref="DcbParserException"/> class.
        /// </summary>
        public DcbParserException()
        {
        }

        /// <summary>
        /// Creates a new instance of the DCB paser exception class.
        /// </summary>
        /// <param name="message"><see cref="Exception.Message"/></param>
        public DcbParserException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates a new instance of the DCB paser exception class.
        /// </summary>
        /// <param name="message"><see cref="Exception.Message"/></param>
        /// <param name="exception"><see cref="Exception.InnerException"/></param>
        public DcbParserException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Creates a new instance of the DCB paser exception class.
        /// </summary>
        /// <param name="serializationInfo">Serialized info.</param>
        /// <param name="streamingContext">Serialization context.</param>
        protected DcbParserException(SerializationInfo serializationInfo, StreamingContext streamingContext)
        {
        }
    }
}
