/*
 * Exception type for a parameter number that already exists; it derives directly from
 * DccException, and its constructors forward their arguments without change.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    internal class DccParameterNumberAlreadyExistsException : DccException
    {
        public DccParameterNumberAlreadyExistsException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }

        /// <summary>
        /// Creates the exception from a service id, a message id and zero or more texts, without a
        /// cause.
        /// </summary>
        public DccParameterNumberAlreadyExistsException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        /// <summary>
        /// Takes the texts as an array instead of params so that innerException can follow them as
        /// the last argument.
        /// </summary>
        public DccParameterNumberAlreadyExistsException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        public DccParameterNumberAlreadyExistsException(string message, Exception innerException, string serviceId, string messageId, params MultilingualText[] messageParameters) : base(message, innerException, serviceId, messageId, messageParameters)
        {
        }

        /// <summary>
        /// Needed to rebuild the exception when it is deserialized.
        /// </summary>
        protected DccParameterNumberAlreadyExistsException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
