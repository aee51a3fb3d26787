/*
 * Import exception type named for exceeding the overall pin limit; it carries only what
 * DccImportException stores.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    /// <summary>
    /// Any handler for DccImportException or DccException also catches this type, since it adds no
    /// members of its own.
    /// </summary>
    internal class DccLibraryImportOverallPinLimitExceededException : DccImportException
    {
        public DccLibraryImportOverallPinLimitExceededException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }

        /// <summary>
        /// messageParameters is a params array, so callers may pass the texts one by one or none at
        /// all, which gives an empty list.
        /// </summary>
        public DccLibraryImportOverallPinLimitExceededException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        public DccLibraryImportOverallPinLimitExceededException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        protected DccLibraryImportOverallPinLimitExceededException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
