/*
 * Exception for a protected DCC chart. It adds no state or behaviour of its own, and each
 * constructor passes its arguments unchanged to DccException. DccExceptionFactory builds it when a
 * function-chart result reports DccChartServiceIsProtected.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;


namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions  
{
	internal class DccChartIsProtectedException : DccException
	{
		public DccChartIsProtectedException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
		{
		}

		public DccChartIsProtectedException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
		{
		}

		public DccChartIsProtectedException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
		{
		}

		public DccChartIsProtectedException(string message, Exception innerException, string serviceId, string messageId, params MultilingualText[] messageParameters) : base(message, innerException, serviceId, messageId, messageParameters)
		{
		}

		/// <summary>
		/// Serialization constructor with the signature the .NET formatter calls when it rebuilds
		/// the exception from SerializationInfo. It must stay protected and keep this exact
		/// parameter list.
		/// </summary>
		protected DccChartIsProtectedException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}
	}
}
