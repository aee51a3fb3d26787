/*
 * Defines an exception for a required object that is absent, with the usual set of exception
 * constructors plus one that also records the object's name.
 */
using System;
using System.Runtime.Serialization;

namespace Siemens.MC.Drives.Dcc.Common.Utilities
{
    /// <summary>
    /// Indicates that a required object is not present.
    /// </summary>
    public class ObjectNullException : Exception
    {
        /// <summary>
        /// Retrieves the missing object's identifier.
        /// </summary>
        private readonly string m_ObjectName;
        /// <summary>
        /// Only the (objectName, message) constructor sets this, so every other constructor leaves
        /// it null; note that the name comes before the message there.
        /// </summary>
        public string ObjectName
        {
            get
            {
                return m_ObjectName;
            }
        }

        public ObjectNullException() : base()
        {
        }

        public ObjectNullException(string objectName, string message) : base(message)
        {
            m_ObjectName = objectName;
        }

        public ObjectNullException(string message) : base(message)
        {
        }

        public ObjectNullException(string message, Exception innerException) : base(message,
            innerException)
        {
        }

        protected ObjectNullException(SerializationInfo serializationInfo, StreamingContext context) : base(
            serializationInfo, context)
        {
        }
    }
}
