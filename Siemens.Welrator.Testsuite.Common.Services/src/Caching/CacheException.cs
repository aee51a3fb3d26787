using System;
using System.Runtime.Serialization;

namespace Siemens.Welrator.Testsuite.Common.Services.Caching
{
    /// <summary>
    /// A custom cache exception
    /// </summary>
    [Serializable]
    public class CacheException : Exception
    {
        #region members

        /// <summary>
        /// Operation performed on the cache
        /// </summary>
        private Operation m_Operation;

        /// <summary>
        /// Enumeration of cache operations
        /// </summary>
        public enum Operation
        {
            /// <summary>
            /// Signifies the operation of add
            /// </summary>
            Added,

            /// <summary>
            /// Signifies the operation of delete
            /// </summary>
            Deleted,

            /// <summary>
            /// Signifies the operation of create
            /// </summary>
            Created,

            /// <summary>
            /// Signifies the operation of update
            /// </summary>
            Updated,

            /// <summary>
            /// Signifies the operation of load
            /// </summary>
            Loaded
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheException"/> class
        /// </summary>
        public CacheException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheException"/> class with a specified error message
        /// </summary>
        /// <param name="message">Error message</param>
        public CacheException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheException"/> class with a custom exception and an inner exception
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="innerException">An existing inner exception</param>
        public CacheException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheException"/> class based on an existing serialization info
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Serialization context</param>
        protected CacheException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheException"/> class that is already build
        /// </summary>
        /// <param name="operation">Operatin on performed</param>
        /// <param name="exception">Current process in exception</param>
        public CacheException(Operation operation, string exception) : this(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cache Item cannot be {0}: {1}", operation.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture), exception))
        {
            // The operation is stored for serialization and lowercased into the message. Added
            // with "Duplicate key found!" gives "Cache Item cannot be added: Duplicate key
            // found!". The detail text is passed to string.Format as an argument, so it may
            // contain '{' or '}'.
            m_Operation = operation;
        }

        /// <summary>
        /// Returns the specified error
        /// </summary>
        /// <param name="info">Container for data that should be serialized</param>
        /// <param name="context">Data concerning the source of the serialization stream</param>
        override public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Null info is rejected before the base call.
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            base.GetObjectData(info, context);
            // The operation is written under the key ExceptionOperation after the base data.
            info.AddValue("ExceptionOperation", m_Operation);
        }
    }
}
