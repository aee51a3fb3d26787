/*
 * Signals that an imported chart clashes with a chart of the same name that already exists.
 * DccExceptionFactory produces it for SinamicsResultCode.ImportChartWithSameNameAlreadyAvailable.
 * It is a DccImportException, so general import handlers catch it too. Every constructor forwards
 * unchanged to that base.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;


namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions  
{
	internal class DccImportChartWithSameNameAlreadyAvailableException : DccImportException
	{
		public DccImportChartWithSameNameAlreadyAvailableException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
		{
		}

		public DccImportChartWithSameNameAlreadyAvailableException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
		{
		}

		public DccImportChartWithSameNameAlreadyAvailableException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
		{
		}

		/// <summary>
		/// Protected serialization constructor, matching the pattern the formatter needs to rebuild
		/// the exception.
		/// </summary>
		protected DccImportChartWithSameNameAlreadyAvailableException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}
	}
}
