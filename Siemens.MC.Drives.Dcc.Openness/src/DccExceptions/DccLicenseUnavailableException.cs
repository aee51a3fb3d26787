/*
 * Reports that no DCC license could be granted. DccExceptionFactory maps no result code onto it,
 * so code throws it directly. Apart from the default constructor, every constructor forwards its
 * arguments unchanged to DccException.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.MC.Drives.Dcc.DccLogic.Common;


namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions  
{
	internal class DccLicenseUnavailableException : DccException
	{
		/// <summary>
		/// Needs no arguments. It builds its feedback from the licensing feedback service id, the
		/// message id "AlmLicenseNotFound" and a fixed product-name parameter for that message.
		/// </summary>
		public DccLicenseUnavailableException() : base(new FeedbackInfo(FeedbackServiceIds.s_LicensingFeedbackServiceId, "AlmLicenseNotFound", "SINAMICS DCC"))
		{
		}

		public DccLicenseUnavailableException(FeedbackInfo feedbackInfo) : base(feedbackInfo)
		{
		}

		public DccLicenseUnavailableException(string serviceId, string messageId, params MultilingualText[] messageParameters) : base(serviceId, messageId, messageParameters)
		{
		}

		public DccLicenseUnavailableException(string serviceId, string messageId, MultilingualText[] messageParameters, Exception innerException) : base(serviceId, messageId, messageParameters, innerException)
		{
		}

		protected DccLicenseUnavailableException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
		}
	}
}
