/*
 * Derived directly from DccException, this exception type has five constructors that only forward
 * their arguments, so it carries exactly the data its base carries.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    /// <summary>
    /// Gets thrown when a container cannot be created, because there are too many other containers.
    /// </summary>
    internal class DccTooManyChartsException : DccException
    {
        /// <summary>
        /// Feedback-based form: the service id, message id and parameters come from feedbackInfo,
        /// with the parameters converted to texts.
        /// </summary>
        public DccTooManyChartsException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }

        public DccTooManyChartsException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        /// <summary>
        /// Keeps innerException as the cause while taking the ids and an explicit array of texts.
        /// </summary>
        public DccTooManyChartsException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        public DccTooManyChartsException(string message, Exception innerException, string serviceId, string messageId, params MultilingualText[] messageParameters) : base(message, innerException, serviceId, messageId, messageParameters)
        {
        }

        /// <summary>
        /// Used when a serialized instance is restored.
        /// </summary>
        protected DccTooManyChartsException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
