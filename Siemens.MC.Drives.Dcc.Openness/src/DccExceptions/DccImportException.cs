/*
 * Base type for DCC import failures; each constructor hands its arguments unchanged to
 * DccException.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    /// <summary>
    /// The library-import exception types derive from this class, so one catch of
    /// DccImportException handles all of them. DccNestingTooDeepException and the parameter-number
    /// exceptions derive directly from DccException, so that catch does not handle them.
    /// </summary>
    internal class DccImportException : DccException
    {
        public DccImportException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }

        public DccImportException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        public DccImportException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        protected DccImportException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
