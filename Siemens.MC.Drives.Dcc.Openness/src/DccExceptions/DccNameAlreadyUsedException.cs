/*
 * Reports a DCC name that is already taken. DccExceptionFactory creates it for a function-chart
 * result with DccChartServiceNameAlreadyUsed, wrapping that result's FeedbackInfo. It adds no
 * state, and each constructor forwards unchanged to DccException.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;


namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions  
{
	internal class DccNameAlreadyUsedException : DccException
	{
		public DccNameAlreadyUsedException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
		{
		}

		public DccNameAlreadyUsedException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
		{
		}

		public DccNameAlreadyUsedException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
		{
		}

		/// <summary>
		/// Takes an explicit message and inner exception along with the feedback ids, in the base
		/// constructor's order.
		/// </summary>
		public DccNameAlreadyUsedException(string message, Exception innerException, string serviceId, string messageId, params MultilingualText[] messageParameters) : base(message, innerException, serviceId, messageId, messageParameters)
		{
		}

		/// <summary>
		/// Protected serialization constructor used when the exception is rebuilt from
		/// SerializationInfo.
		/// </summary>
		protected DccNameAlreadyUsedException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}
	}
}
