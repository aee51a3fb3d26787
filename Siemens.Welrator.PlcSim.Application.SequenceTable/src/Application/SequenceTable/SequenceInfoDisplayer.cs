/*
 * Logs sequence feedback messages, each chosen by a message code, through the default context of
 * the feedback service. Either constructor finds the service, one through a core object and one
 * through a working context's DLC manager, and keeps only its default context. DisplayInfoMessage
 * looks up the code's category and message id, sets the context title to empty, logs the message
 * and then puts the old title back.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.Common;
using System.Collections.Generic;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable
{
	/// <summary>
	/// Shows sequence feedback messages through the default context of the feedback service.
	/// </summary>
	internal class SequenceInfoDisplayer
	{
		private const string SequenceFeedback = "SequenceFeedback";

		/// <summary>
		/// Set once by whichever constructor runs. DisplayInfoMessage changes only its title, and
		/// only for the length of one Log call.
		/// </summary>
		private readonly IFeedbackContext FeedbackContext;

		/// <summary>
		/// Each entry is {category, message id}. SimulationNotRunning uses a different category
		/// from all the others.
		/// </summary>
		private readonly Dictionary<MessageCodes, string[]> Feedback = new Dictionary<MessageCodes, string[]>
		{
			{
				MessageCodes.StopTimeInvalid,
				new string[2] { "SequenceFeedback", "StatusInvalidStopTime" }
			},
			{
				MessageCodes.RepeatTimeInvalid,
				new string[2] { "SequenceFeedback", "StatusInvalidRepeatTime" }
			},
			{
				MessageCodes.Offline,
				new string[2] { "Siemens.Welrator.PlcSim.Application.Feedback.Main", "IDS_SIMULATION_NOT_ACTIVE" }
			},
			{
				MessageCodes.InvalidRow,
				new string[2] { "SequenceFeedback", "InvalidSequence" }
			},
			{
				MessageCodes.FrequencyInvalid,
				new string[2] { "SequenceFeedback", "SequenceFrequencyInvalid" }
			},
			{
				MessageCodes.InvalidTime,
				new string[2] { "SequenceFeedback", "SequenceTimeInvalid" }
			},
			{
				MessageCodes.AddressOverlap,
				new string[2] { "SequenceFeedback", "OverlapAddress" }
			},
			{
				MessageCodes.ExportExcelFailed,
				new string[2] { "SequenceFeedback", "SequenceExportExcelFailed" }
			},
			{
				MessageCodes.ExportExcelSucceed,
				new string[2] { "SequenceFeedback", "SequenceExportExcelSucceed" }
			},
			{
				MessageCodes.ImportExcelFailed,
				new string[2] { "SequenceFeedback", "SequenceImportExcelFailed" }
			},
			{
				MessageCodes.ImportExcelSucceed,
				new string[2] { "SequenceFeedback", "SequenceImportExcelSucceed" }
			},
			{
				MessageCodes.ImportExcelFailedOfWrongRowCount,
				new string[2] { "SequenceFeedback", "SequenceImportExcelFailedOfWrongRowCount" }
			},
			{
				MessageCodes.WrongFormat,
				new string[2] { "SequenceFeedback", "SequenceWrongFormat" }
			},
			{
				MessageCodes.ImportExcelWithErrors,
				new string[2] { "SequenceFeedback", "ImportExcelWithErrors" }
			},
			{
				MessageCodes.ImportTraceFailed,
				new string[2] { "SequenceFeedback", "SequenceImportTraceFailed" }
			},
			{
				MessageCodes.ImportTraceInvalidAddress,
				new string[2] { "SequenceFeedback", "SequenceImportTraceInvalidAddress" }
			},
			{
				MessageCodes.ImportTraceWithErrors,
				new string[2] { "SequenceFeedback", "SequenceImportTraceWithErrors" }
			},
			{
				MessageCodes.ImportTraceSucceeded,
				new string[2] { "SequenceFeedback", "SequenceImportTraceSucceeded" }
			},
			{
				MessageCodes.TriggerConditionNotAvailable,
				new string[2] { "SequenceFeedback", "TriggerConditionNotAvailable" }
			},
			{
				MessageCodes.TriggerIsInvalid,
				new string[2] { "SequenceFeedback", "TriggerIsInvalid" }
			},
			{
				MessageCodes.NoEnabledActionSteps,
				new string[2] { "SequenceFeedback", "NoEnabledActionSteps" }
			},
			{
				MessageCodes.EditorCanNotBeClosed,
				new string[2] { "SequenceFeedback", "EditorCanNotBeClosed" }
			},
			{
				MessageCodes.FileInUse,
				new string[2] { "SequenceFeedback", "SequenceFileInUse" }
			}
		};

		/// <summary>
		/// Use this constructor when a core object is at hand; the feedback service is asked for by
		/// its full name through GetDlc.
		/// </summary>
		internal SequenceInfoDisplayer(ICoreObject coreObject)
		{
			IFeedbackService feedbackService = coreObject.GetDlc<IFeedbackService>("Siemens.Automation.CommonServices.FeedbackService");
			// Only the default context is kept, so every message from this instance goes to the
			// same context.
			FeedbackContext = feedbackService.DefaultContext;
		}

		/// <summary>
		/// Use this constructor when only a working context is available; it loads the same
		/// feedback service by name.
		/// </summary>
		internal SequenceInfoDisplayer(IWorkingContext workingContext)
		{
			// The loaded object is cast to IFeedbackService, and useUniqueInstance is passed as
			// true.
			IFeedbackService feedbackService = (IFeedbackService)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService", useUniqueInstance: true);
			FeedbackContext = feedbackService.DefaultContext;
		}

		/// <summary>
		/// The code only picks the table entry; the message text comes from the feedback service by
		/// category and message id.
		/// </summary>
		internal void DisplayInfoMessage(MessageCodes code)
		{
			// A code without an entry is ignored and no message is shown.
			if (Feedback.TryGetValue(code, out var feedbackItem))
			{
				// Every table entry is a two-element array, so index 0 and index 1 both exist for
				// any code that is found.
				string category = feedbackItem[0];
				string messageId = feedbackItem[1];
				// The title is blanked only for this one Log call and then restored, so later
				// messages on the shared context keep their title.
				MultiLanguageString backupConsoleTitle = FeedbackContext.TitleMultiLanguageString;
				// The empty string is assigned straight to a MultiLanguageString property, so a
				// conversion from string must exist.
				FeedbackContext.TitleMultiLanguageString = "";
				// Every code is logged as Info, failures included.
				FeedbackContext.Log(category, messageId, DisplayStrategy.Info, null);
				// The saved title object is assigned back as it was read, not rebuilt.
				FeedbackContext.TitleMultiLanguageString = backupConsoleTitle;
			}
		}
	}
}
