// Defines the types MicroFrameException.

namespace Siemens.Automation.MicroFrame
{
    using System;
    using System.Runtime.Serialization;
    using Siemens.Automation.Basics;

    /// <summary>
    /// Signals generic errors from MicroFrame
    /// </summary>
    [Serializable]
    public class MicroFrameException : RecoverableException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MicroFrameException"/> class.
        /// </summary>
        public MicroFrameException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MicroFrameException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public MicroFrameException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MicroFrameException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <paramref name="innerException" /> parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public MicroFrameException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MicroFrameException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization information.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected MicroFrameException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
