/*
 * Turns an IEsResult into a DccException subtype so that callers can catch specific DCC failures
 * by type. CreateDccException first resolves the FeedbackInfo that carries the user message. It
 * then picks a mapper by the result's ServiceId and casts the numeric Code to that service's enum.
 * Each mapper switches on the code and wraps the FeedbackInfo in the matching exception. An
 * unknown service or an unlisted code gives a plain DccException, so every path returns a new
 * exception object.
 */
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using ResultCode = Siemens.Welrator.FunctionCharts.Logic.Interfaces.ResultCode;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.DccExceptions  
{
	internal static class DccExceptionFactory
	{
		/// <summary>
		/// The result must not be null, because MapToSpecificException reads result.ServiceId. The
		/// exception is only built and returned here, and the caller decides whether to throw it.
		/// </summary>
		internal static DccException CreateDccException(IEsResult result, IWorkingContext workingContext)
		{
			var feedbackInfo = GetFeedbackInfo(result, workingContext);
			return MapToSpecificException(result, feedbackInfo);
		}

		private static DccException MapToSpecificException(IEsResult result, FeedbackInfo feedbackInfo)
		{
			// ServiceId is matched against exact, case-sensitive strings, and a null or unmatched
			// id falls to default. The enum casts keep any numeric value, so a code with no named
			// case reaches that mapper's default branch.
			switch (result.ServiceId)
			{
				case "MC-Drives-Dcc-FeedbackMessages":
					return MapSinamicsResultCodeToDccException((SinamicsResultCode) result.Code, feedbackInfo);

				case "MC-Drives-Dcc-UI-FeedbackMessages":
					return MapDccUIResultCodeToDccException((DccUIResultCode) result.Code, feedbackInfo);

				case "MC-Drives-Dcc-Openness-FeedbackMessages":
					return MapOpennessResultCodeToDccException((OpennessResultCode) result.Code, feedbackInfo);

				case "FunctionCharts":
					return MapCfcResultCodeToDccException((ResultCode) result.Code, feedbackInfo);

				default:
					return new DccException(feedbackInfo);
			}
		}

		private static FeedbackInfo GetFeedbackInfo(IEsResult result, IWorkingContext workingContext)
		{
			FeedbackInfo feedbackInfo;
			// A result that can describe itself supplies its own feedback. Any other result gets
			// the generic OperationNotSupported message. Even then, the exception type is still
			// chosen from the result's ServiceId and Code.
			if (result is IResultFeedback resultFeedback)
			{
				feedbackInfo = resultFeedback.GetFeedbackInfo(workingContext);
			}
			else
			{
				feedbackInfo = SinamicsResult.OperationNotSupported.GetFeedbackInfo(workingContext);
			}

			return feedbackInfo;
		}

		/// <summary>
		/// Function-chart codes. MemoryLimitExceeded shares DccTextTooLongException with the UI
		/// TextTooLong code.
		/// </summary>
		private static DccException MapCfcResultCodeToDccException(ResultCode resultCode, FeedbackInfo feedbackInfo)
		{
			switch (resultCode)
			{
				// DCCCHART-Errors:
				case ResultCode.DccChartServiceNameAlreadyUsed:
					return new DccNameAlreadyUsedException(feedbackInfo);

				case ResultCode.DccChartServiceMemoryLimitExceeded:
					return new DccTextTooLongException(feedbackInfo);

				case ResultCode.DccChartServiceNestingTooDeep:
					return new DccNestingTooDeepException(feedbackInfo);

				// A type mismatch and an out-of-range external parameter number both become
				// DccInvalidValueException. The same type is used for invalid parameter numbers
				// from the Openness and Sinamics services.
				case ResultCode.DccChartServiceInputTypesMismatch:
				case ResultCode.DccChartServiceExternalParameterNumberOutOfRange:
					return new DccInvalidValueException(feedbackInfo);

				case ResultCode.DccChartServiceIsProtected:
					// Unlike every other case, this one discards the result's own feedback.
					// Example: ServiceId "FunctionCharts" with DccChartServiceIsProtected yields
					// DccChartIsProtectedException carrying service id
					// "MC-Drives-Dcc-Openness-FeedbackMessages" and message id
					// "AccessIsProtected".
					feedbackInfo = new FeedbackInfo("MC-Drives-Dcc-Openness-FeedbackMessages", nameof(OpennessResultCode.AccessIsProtected));
					return new DccChartIsProtectedException(feedbackInfo);

				case ResultCode.DccChartServiceIllegalInterchartLink:
					return new DccIllegalAssignmentException(feedbackInfo);

				default:
					return new DccException(feedbackInfo);
			}
		}
		
		/// <summary>
		/// Only ParameterNumberInvalid gets its own type here, and every other Openness code
		/// becomes a plain DccException.
		/// </summary>
		private static DccException MapOpennessResultCodeToDccException(OpennessResultCode resultCode, FeedbackInfo feedbackInfo)
		{
			switch (resultCode)
			{
				case OpennessResultCode.ParameterNumberInvalid:
					return new DccInvalidValueException(feedbackInfo);

				default:
					return new DccException(feedbackInfo);
			}
		}

		/// <summary>
		/// Several import codes map to subclasses of DccImportException, so code that catches
		/// DccImportException also catches them. Examples are ImportFileAlreadyInUse,
		/// LibraryImportGenericPinLimitExceeded and DccImportBlockTypeNotFound.
		/// </summary>
		private static DccException MapSinamicsResultCodeToDccException(SinamicsResultCode sinamicsResultCode, FeedbackInfo feedbackInfo)
		{
			switch (sinamicsResultCode)
			{
				case SinamicsResultCode.LibraryImportAlreadyAvailable:
					return new DccLibraryImportAlreadyAvailableException(feedbackInfo);

				case SinamicsResultCode.LibraryImportStandardLibraryAlreadyAvailable:
					return new DccLibraryImportStandardLibraryAlreadyAvailableException(feedbackInfo);

				case SinamicsResultCode.LibraryImportUnsupportedLibraryType:
					return new DccLibraryImportUnsupportedLibraryTypeException(feedbackInfo);

				case SinamicsResultCode.LibraryImportCorruptedStudioLibrary:
					return new DccLibraryImportCorruptedStudioLibraryException(feedbackInfo);

				case SinamicsResultCode.LibraryImportOverallPinLimitExceeded:
					return new DccLibraryImportOverallPinLimitExceededException(feedbackInfo);

				case SinamicsResultCode.LibraryImportGenericPinLimitExceeded:
					return new DccLibraryImportGenericPinLimitExceededException(feedbackInfo);
				
				// Latch and statistic-data integrity failures share one exception type, so only
				// the FeedbackInfo message tells them apart.
				case SinamicsResultCode.LibraryImportLatchIntegrityBroken:
				case SinamicsResultCode.LibraryImportStatisticDataIntegrityBroken:
					return new DccLibraryImportIntegrityBrokenException(feedbackInfo);

				case SinamicsResultCode.ImportFileAlreadyInUse:
					return new DccImportFileAlreadyInUseException(feedbackInfo);

				case SinamicsResultCode.DccLibraryImportDcbTypeAlreadyExistsWithDifferentVersion:
					return new DccImportDcbTypeDifferentVersionAlreadyUsedException(feedbackInfo);

				case SinamicsResultCode.ImportLibraryIsMissing:
					return new DccImportLibraryIsMissingException(feedbackInfo);

				case SinamicsResultCode.ImportChartWithSameNameAlreadyAvailable:
					return new DccImportChartWithSameNameAlreadyAvailableException(feedbackInfo);

				case SinamicsResultCode.DccImportBlockCreationFailed:
					return new DccImportBlockCreationException(feedbackInfo);

				case SinamicsResultCode.DccImportBlockTypeNotFound:
					return new DccImportBlockTypeNotFoundException(feedbackInfo);

				case SinamicsResultCode.DccImportChartCreationFailed:
					return new DccImportChartCreationException(feedbackInfo);
					
				// A general import failure and an invalid document both produce the
				// DccImportException base type itself rather than a subclass.
				case SinamicsResultCode.DccImportFailed:
				case SinamicsResultCode.DccInvalidDocument:
					return new DccImportException(feedbackInfo);

				case SinamicsResultCode.ApcAlarmIdNotEqualInDriveobject:
					return new DccPublishedStructAlarmIdException(feedbackInfo);
				
				// Both export failure codes collapse into DccExportException.
				case SinamicsResultCode.DccGeneralExportExceptionFailed: 
				case SinamicsResultCode.DccGeneralExportExceptionException:
					return new DccExportException(feedbackInfo);

				case SinamicsResultCode.DccInvalidNameChartName:
					return new DccNameInvalidException(feedbackInfo);

				case SinamicsResultCode.DccTooManyChartsChart:
					return new DccTooManyChartsException(feedbackInfo);

				case SinamicsResultCode.DccNoMoreFreeParameterNumberInDriveObject:
					return new DccNoMoreFreeParameterNumberInDriveObjectException(feedbackInfo);

				case SinamicsResultCode.DccInvalidParameterNumberInvalidValue:
					return new DccInvalidValueException(feedbackInfo);

				default:
					return new DccException(feedbackInfo);
			}
		}

		/// <summary>
		/// Out-of-range and duplicate parameter numbers each get their own type. TextTooLong reuses
		/// the type the function-chart memory-limit code maps to.
		/// </summary>
		private static DccException MapDccUIResultCodeToDccException(DccUIResultCode code, FeedbackInfo feedbackInfo)
		{
			switch (code)
			{
				case DccUIResultCode.ParameterNumberOutOfRange:
					return new DccParameterNumberOutOfRangeException(feedbackInfo);

				case DccUIResultCode.ExistingParameterNumber:
					return new DccParameterNumberAlreadyExistsException(feedbackInfo);

				case DccUIResultCode.TextTooLong:
					return new DccTextTooLongException(feedbackInfo);

				default:
					return new DccException(feedbackInfo);
			}
		}
	}
}
