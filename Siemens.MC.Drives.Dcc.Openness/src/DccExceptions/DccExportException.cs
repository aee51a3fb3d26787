/*
 * Gives failures during DCC export their own type under DccException, so callers can catch them
 * apart from import errors; every constructor only passes its arguments on to the matching base
 * constructor.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    internal class DccExportException : DccException
    {
        /// <summary>
        /// The message ids and parameters come from the feedback, and the base turns non-text
        /// parameters into current-culture strings.
        /// </summary>
        public DccExportException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }

        public DccExportException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        public DccExportException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        protected DccExportException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
