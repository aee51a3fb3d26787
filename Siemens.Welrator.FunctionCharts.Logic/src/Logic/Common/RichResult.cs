/*
 * Wraps a result so it reports the same status as the wrapped one while also supplying feedback.
 * GetFeedbackInfo looks up the message cell for the wrapped result and adds the cell's text to the
 * constructor's parameters before building the feedback info.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
	/// <summary>
	/// Combines an IEsResult contract with a separate provision of feedback data.
	/// </summary>
	internal sealed class RichResult : IEsResult, IResultFeedback
	{
		public RichResult(IEsResult wrappedResult, string serviceId, string messageId, params object[] parameters)
		{
			m_Result = wrappedResult;
			m_ServiceId = serviceId;
			m_MessageId = messageId;
			m_Parameters = parameters;
		}

		public override string ToString()
		{
			return $"{GetType().Name}({m_Result.ToString()})";
		}

		/// <summary>
		/// ServiceId, Code, IsOK and Flags all come from the wrapped result, so the constructor's
		/// serviceId is used only in the feedback info.
		/// </summary>
		public string ServiceId { get { return m_Result.ServiceId; } }

		public int Code { get { return m_Result.Code; } }

		public bool IsOK { get { return m_Result.IsOK; } }

		public ResultFlags Flags { get { return m_Result.Flags; } }

		public FeedbackInfo GetFeedbackInfo(IWorkingContext workingContext)
		{
			var msgCell = EsResultHelper.GetMessageCell(workingContext, m_Result);
			// With no message cell, the default FeedbackInfo is returned; a null cell text is
			// added as an empty string.
			if (msgCell == null) return default(FeedbackInfo);
			var parameters = m_Parameters;
			Tools.AddToArray<object>(ref parameters, msgCell.Text ?? string.Empty);
			return new FeedbackInfo(m_ServiceId, m_MessageId, new MessageCellParameters(msgCell?.LocationNavigator, parameters));
		}

		private readonly IEsResult m_Result;
		private readonly string m_ServiceId;
		private readonly string m_MessageId;
		private readonly object[] m_Parameters;
	}
}
