/*
 * Exception type for a drive object with no free parameter number left, derived directly from
 * DccException. It stores nothing beyond its base, and each constructor only forwards its
 * arguments.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    internal class DccNoMoreFreeParameterNumberInDriveObjectException : DccException
    {
        /// <summary>
        /// Takes the ids and message parameters from the feedback; if neither text parameters nor
        /// parameters are set, the message gets an empty parameter list.
        /// </summary>
        public DccNoMoreFreeParameterNumberInDriveObjectException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }

        public DccNoMoreFreeParameterNumberInDriveObjectException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        public DccNoMoreFreeParameterNumberInDriveObjectException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        /// <summary>
        /// Variant whose leading arguments are message and innerException, forwarded as given.
        /// </summary>
        public DccNoMoreFreeParameterNumberInDriveObjectException(string message, Exception innerException, string serviceId, string messageId, params MultilingualText[] messageParameters) : base(message, innerException, serviceId, messageId, messageParameters)
        {
        }

        protected DccNoMoreFreeParameterNumberInDriveObjectException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
