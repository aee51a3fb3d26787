/*
 * Reports a rejected value. DccExceptionFactory maps four codes onto it: a function-chart input
 * type mismatch, an out-of-range external parameter number, the Openness ParameterNumberInvalid
 * and the Sinamics DccInvalidParameterNumberInvalidValue. The attached FeedbackInfo tells these
 * cases apart, and the constructors forward unchanged to DccException.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;


namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions  
{
	internal class DccInvalidValueException : DccException
	{
		public DccInvalidValueException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
		{
		}

		public DccInvalidValueException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
		{
		}

		public DccInvalidValueException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
		{
		}

		/// <summary>
		/// Takes an explicit message and inner exception together with the feedback ids, in the
		/// base constructor's order.
		/// </summary>
		public DccInvalidValueException(string message, Exception innerException, string serviceId, string messageId, params MultilingualText[] messageParameters) : base(message, innerException, serviceId, messageId, messageParameters)
		{
		}

		protected DccInvalidValueException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}
	}
}
