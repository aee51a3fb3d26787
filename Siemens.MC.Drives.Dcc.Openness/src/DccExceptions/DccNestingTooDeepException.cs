/*
 * Exception type for too-deep nesting. It derives straight from DccException rather than from the
 * import exceptions, so import handlers do not catch it, and its five constructors only forward
 * their arguments.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    internal class DccNestingTooDeepException : DccException
    {
        public DccNestingTooDeepException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }

        public DccNestingTooDeepException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        public DccNestingTooDeepException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        /// <summary>
        /// Forwards message, inner exception, ids and parameters to the DccException constructor
        /// with the same parameter order.
        /// </summary>
        public DccNestingTooDeepException(string message, Exception innerException, string serviceId, string messageId, params MultilingualText[] messageParameters) : base(message, innerException, serviceId, messageId, messageParameters)
        {
        }

        /// <summary>
        /// Serialization constructor; state is restored through DccException.
        /// </summary>
        protected DccNestingTooDeepException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
