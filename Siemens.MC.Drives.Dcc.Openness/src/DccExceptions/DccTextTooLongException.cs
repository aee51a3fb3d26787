/*
 * Exception type for a text that is too long; it derives directly from DccException, and none of
 * its constructors adds logic.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    internal class DccTextTooLongException : DccException
    {
        /// <summary>
        /// Feedback parameters that are not MultilingualText are turned into strings with the
        /// current culture before they reach the base.
        /// </summary>
        public DccTextTooLongException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }

        public DccTextTooLongException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        public DccTextTooLongException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        /// <summary>
        /// Forwards all five arguments, in the same order, to DccException.
        /// </summary>
        public DccTextTooLongException(string message, Exception innerException, string serviceId, string messageId, params MultilingualText[] messageParameters) : base(message, innerException, serviceId, messageId, messageParameters)
        {
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        protected DccTextTooLongException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
