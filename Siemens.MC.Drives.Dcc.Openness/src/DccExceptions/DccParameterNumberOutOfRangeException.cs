/*
 * Exception type for a parameter number outside the allowed range; it derives directly from
 * DccException and adds no data. Catch it before DccException, because a DccException handler
 * placed first would take it.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    internal class DccParameterNumberOutOfRangeException : DccException
    {
        public DccParameterNumberOutOfRangeException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }

        /// <summary>
        /// Builds the exception from ids and message texts, with no inner exception.
        /// </summary>
        public DccParameterNumberOutOfRangeException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        public DccParameterNumberOutOfRangeException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        /// <summary>
        /// Puts message and innerException first, unlike the constructor above, which ends with
        /// innerException.
        /// </summary>
        public DccParameterNumberOutOfRangeException(string message, Exception innerException, string serviceId, string messageId, params MultilingualText[] messageParameters) : base(message, innerException, serviceId, messageId, messageParameters)
        {
        }

        protected DccParameterNumberOutOfRangeException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
