/*
 * Reports a DCC chart name that was rejected as invalid. DccExceptionFactory creates it for
 * SinamicsResultCode.DccInvalidNameChartName. A duplicate name maps to DccNameAlreadyUsedException
 * instead. Its constructors only forward to DccException.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions
{
	internal class DccNameInvalidException : DccException
	{
		public DccNameInvalidException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
		{
		}

		public DccNameInvalidException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
		{
		}

		public DccNameInvalidException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
		{
		}

		/// <summary>
		/// Takes an explicit message and inner exception along with the feedback ids, in the base
		/// constructor's order.
		/// </summary>
		public DccNameInvalidException(string message, Exception innerException, string serviceId, string messageId, params MultilingualText[] messageParameters) : base(message, innerException, serviceId, messageId, messageParameters)
		{
		}

		/// <summary>
		/// Protected serialization constructor used when the exception is rebuilt from
		/// SerializationInfo.
		/// </summary>
		protected DccNameInvalidException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}
	}
}
