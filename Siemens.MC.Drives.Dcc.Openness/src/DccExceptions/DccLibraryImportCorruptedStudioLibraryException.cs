/*
 * Import exception type for a corrupted studio library; it adds no state and forwards every
 * constructor to DccImportException.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    internal class DccLibraryImportCorruptedStudioLibraryException : DccImportException
    {
        /// <summary>
        /// Uses the feedback's service and message ids. The message parameters are its text
        /// parameters, else those from Parameters.GetParameters(), else an empty list.
        /// </summary>
        public DccLibraryImportCorruptedStudioLibraryException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }

        public DccLibraryImportCorruptedStudioLibraryException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        /// <summary>
        /// Keeps innerException as the cause, so the underlying failure stays reachable from the
        /// caught exception.
        /// </summary>
        public DccLibraryImportCorruptedStudioLibraryException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        protected DccLibraryImportCorruptedStudioLibraryException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
