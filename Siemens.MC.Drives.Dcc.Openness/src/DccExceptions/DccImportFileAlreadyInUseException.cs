/*
 * Signals that the file chosen for a DCC import is already in use. DccExceptionFactory produces it
 * for SinamicsResultCode.ImportFileAlreadyInUse. Deriving from DccImportException lets general
 * import handlers catch it, and each constructor forwards to that base.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
	internal class DccImportFileAlreadyInUseException : DccImportException
	{
		public DccImportFileAlreadyInUseException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
		{
		}

		public DccImportFileAlreadyInUseException(string serviceId, string messageId,
			params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
		{
		}

		public DccImportFileAlreadyInUseException(string serviceId, string messageId,
			MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters,
			innerException)
		{
		}

		/// <summary>
		/// Protected serialization constructor used when the exception is rebuilt from
		/// SerializationInfo.
		/// </summary>
		protected DccImportFileAlreadyInUseException(SerializationInfo serializationInfo,
			StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}
	}
}
