/*
 * Import exception type for an unsupported library type; all four constructors forward unchanged
 * to DccImportException.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    internal class DccLibraryImportUnsupportedLibraryTypeException : DccImportException
    {
        public DccLibraryImportUnsupportedLibraryTypeException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }

        /// <summary>
        /// Builds the exception directly from ids and texts, without a FeedbackInfo and with no
        /// inner exception.
        /// </summary>
        public DccLibraryImportUnsupportedLibraryTypeException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        /// <summary>
        /// Same as the constructor above but also records innerException. Here the texts are not a
        /// params array, so they must be passed explicitly.
        /// </summary>
        public DccLibraryImportUnsupportedLibraryTypeException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        protected DccLibraryImportUnsupportedLibraryTypeException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
