using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    /// <summary>
    /// Defines the structure of exceptions being thrown by the Dcc-Module.
    /// The parameters serviceId and messageId are used to create unique ids that can be used in
    /// the translation database, and thus the exception handling will be still transparent for
    /// all users.
    /// </summary>
    internal class DccException : UserException
    {
        /// <summary>
        /// With no message parameters given, params passes an empty array, not null.
        /// </summary>
        public DccException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        /// <summary>
        /// Takes the array explicitly because a params parameter cannot come before innerException.
        /// </summary>
        public DccException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        /// <summary>
        /// Argument order differs from the other overloads: message and innerException come first.
        /// </summary>
        public DccException(string message, Exception innerException, string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        /// <summary>
        /// Derived types chain their serialization constructors to this one, so removing it breaks
        /// them at compile time.
        /// </summary>
        protected DccException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
