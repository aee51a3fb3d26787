/*
 * Signals that a library import exceeded the generic pin limit. DccExceptionFactory produces it
 * for SinamicsResultCode.LibraryImportGenericPinLimitExceeded. The overall pin limit maps to a
 * different exception type. As a DccImportException it is caught by general import handlers.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
	internal class DccLibraryImportGenericPinLimitExceededException : DccImportException
	{
		public DccLibraryImportGenericPinLimitExceededException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
		{
		}

		public DccLibraryImportGenericPinLimitExceededException(string serviceId, string messageId,
			params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
		{
		}

		public DccLibraryImportGenericPinLimitExceededException(string serviceId, string messageId,
			MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters,
			innerException)
		{
		}

		/// <summary>
		/// Protected serialization constructor used when the exception is rebuilt from
		/// SerializationInfo.
		/// </summary>
		protected DccLibraryImportGenericPinLimitExceededException(SerializationInfo serializationInfo,
			StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}
	}
}
