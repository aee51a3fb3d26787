/*
 * Signals that creating a chart during a DCC import failed. DccExceptionFactory produces it for
 * SinamicsResultCode.DccImportChartCreationFailed. Deriving from DccImportException lets general
 * import handlers catch it, and its constructors only forward to that base.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;


namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions  
{
	internal class DccImportChartCreationException : DccImportException
	{
		public DccImportChartCreationException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
		{
		}

		public DccImportChartCreationException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
		{
		}

		public DccImportChartCreationException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
		{
		}

		/// <summary>
		/// Protected serialization constructor used when the exception is rebuilt from
		/// SerializationInfo.
		/// </summary>
		protected DccImportChartCreationException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}
	}
}
