/*
 * Exception for an illegal assignment in DCC charts. DccExceptionFactory creates it for a
 * function-chart result reporting DccChartServiceIllegalInterchartLink. It holds no state of its
 * own, and each constructor forwards its arguments unchanged to DccException.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;


namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions  
{
	internal class DccIllegalAssignmentException : DccException
	{
		public DccIllegalAssignmentException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
		{
		}

		public DccIllegalAssignmentException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
		{
		}

		public DccIllegalAssignmentException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
		{
		}

		/// <summary>
		/// Takes an explicit message and inner exception together with the feedback ids, in the
		/// order the base constructor expects.
		/// </summary>
		public DccIllegalAssignmentException(string message, Exception innerException, string serviceId, string messageId, params MultilingualText[] messageParameters) : base(message, innerException, serviceId, messageId, messageParameters)
		{
		}

		protected DccIllegalAssignmentException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}
	}
}
