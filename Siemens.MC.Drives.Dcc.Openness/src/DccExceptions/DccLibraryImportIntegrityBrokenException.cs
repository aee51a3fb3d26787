/*
 * Signals broken integrity in an imported library. DccExceptionFactory raises it for both
 * LibraryImportLatchIntegrityBroken and LibraryImportStatisticDataIntegrityBroken, so only its
 * FeedbackInfo message distinguishes the two. It derives from DccImportException and only forwards
 * its constructor arguments.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;


namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions  
{
	internal class DccLibraryImportIntegrityBrokenException : DccImportException
	{
		public DccLibraryImportIntegrityBrokenException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
		{
		}

		public DccLibraryImportIntegrityBrokenException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
		{
		}

		public DccLibraryImportIntegrityBrokenException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
		{
		}

		/// <summary>
		/// Protected serialization constructor used when the exception is rebuilt from
		/// SerializationInfo.
		/// </summary>
		protected DccLibraryImportIntegrityBrokenException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}
	}
}
