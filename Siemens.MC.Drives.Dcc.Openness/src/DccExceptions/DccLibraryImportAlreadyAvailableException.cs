/*
 * Import exception type for the already-available library case; its constructors only forward to
 * DccImportException.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
    /// <summary>
    /// C# rejects a catch for this type placed after a catch for DccImportException, so the
    /// specific handler must come first.
    /// </summary>
    internal class DccLibraryImportAlreadyAvailableException : DccImportException
    {
        public DccLibraryImportAlreadyAvailableException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
        {
        }

        public DccLibraryImportAlreadyAvailableException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
        {
        }

        public DccLibraryImportAlreadyAvailableException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor; all state is restored by the base classes, since this type
        /// adds no fields.
        /// </summary>
        protected DccLibraryImportAlreadyAvailableException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
