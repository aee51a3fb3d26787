/*
 * Import exception type kept separate from DccLibraryImportAlreadyAvailableException; neither
 * derives from the other, so catching one does not catch the other.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    internal class DccLibraryImportStandardLibraryAlreadyAvailableException : DccImportException
    {
        /// <summary>
        /// Each MultilingualText among the feedback's parameters is kept as it is; any other value
        /// is converted to a string with the current culture.
        /// </summary>
        public DccLibraryImportStandardLibraryAlreadyAvailableException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }

        public DccLibraryImportStandardLibraryAlreadyAvailableException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        public DccLibraryImportStandardLibraryAlreadyAvailableException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor for restoring the exception.
        /// </summary>
        protected DccLibraryImportStandardLibraryAlreadyAvailableException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
