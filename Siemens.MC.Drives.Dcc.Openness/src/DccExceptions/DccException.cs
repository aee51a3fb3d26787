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
        /// The exception for a feedback message of the business logic: its service, message id and
        /// parameters (the text parameters, else those of the message cell).
        /// </summary>
        public DccException(FeedbackInfo feedbackInfo)
            : base(feedbackInfo.ServiceId, feedbackInfo.MessageId, GetMessageParameters(feedbackInfo))
        {
        }

        private static MultilingualText[] GetMessageParameters(FeedbackInfo feedbackInfo)
        {
            object[] parameters = (object[])feedbackInfo.TextParameters ?? feedbackInfo.Parameters?.GetParameters() ?? new object[0];
            var texts = new MultilingualText[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                texts[i] = parameters[i] as MultilingualText ?? MultilingualTextFactory.CreateStringBased(Convert.ToString(parameters[i], System.Globalization.CultureInfo.CurrentCulture));
            }
            return texts;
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
