using System;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// This exception type is thrown if a C1 copy function detects a problem.
    /// </summary>
    [Serializable]
    public class MicroCopyException : MicroFrameException
    {

        #region construction
        /// <summary>
        /// Creates a new instance with default behavior.
        /// </summary>
        public MicroCopyException()
        {
        }

        /// <summary>
        /// Creates a new instance with the given message.
        /// </summary>
        /// <param name="message">extended infos for debugging purposes</param>
        public MicroCopyException( string message )
            : base( message )
        {
        }

        /// <summary>
        /// Creates a new instance with the given underlying exception.
        /// </summary>
        /// <param name="message">extended infos for debugging purposes</param>
        /// <param name="innerException">the underlying exception</param>
        public MicroCopyException( string message, Exception innerException )
            : base( message, innerException )
        {
        }

        /// <summary>
        /// This constructor is needed for serialization.
        /// </summary>
        /// <param name="serializationInfo">serialization info data.</param>
        /// <param name="streamingContext">the streaming context for overridden serialization</param>
        protected MicroCopyException( System.Runtime.Serialization.SerializationInfo serializationInfo,
            System.Runtime.Serialization.StreamingContext streamingContext )
            : base( serializationInfo, streamingContext )
        {
        }

        #endregion
    }
}
