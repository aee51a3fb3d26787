/*
 * Turns IEsResult values into user feedback. GetFeedbackInfo resolves a result through the working
 * context, the feedback service builds a message cell from it, and that cell feeds error info,
 * localized or English texts, multilingual texts, or logged and message-box entries. A result that
 * does not implement IResultFeedback, or a null working context, gives no MessageId, and the
 * callers then return null or show nothing. ShowOperationFeedback logs a result, and recursively
 * the sub results of aggregate results, as a tree of message cells. ExecuteAndCatchResult and
 * ExecuteAndCatchCommandResult turn known exceptions into results and report them. The only shared
 * state is a static flag that keeps a second make-visible request from being queued while one is
 * pending.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Synchronizer;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public static class EsResultHelper
    {
        /// <summary>
        /// Set when a call to make the message list views visible has been queued on the
        /// synchronizer, and cleared when that call runs, so a burst of logged messages queues only
        /// one such call.
        /// </summary>
        private static bool s_MessageListViewCallScheduled;



        /// <summary>
        /// Returns null when no message id is found, which covers a null or non-feedback result and
        /// a null working context; otherwise the feedback service builds the cell from the service
        /// id, message id and parameters.
        /// </summary>
        public static IMessageCell GetMessageCell(IWorkingContext workingContext, IEsResult result)
        {
            FeedbackInfo feedbackInfo = GetFeedbackInfo(workingContext, result);

            if (feedbackInfo.MessageId == null)
                return null;

            IFeedbackService feedbackService = Tools.LoadFeedbackService(workingContext);
            return feedbackService.CreateMessageCell(feedbackInfo.ServiceId, feedbackInfo.MessageId, null, feedbackInfo.Parameters);
        }

        /// <summary>
        /// A null errorInfo is left alone. Without a message cell, the state is only NoError or
        /// Error, chosen by IsNullOrOK, and the description is cleared. With a cell, the state
        /// follows the cell's message class and the description is the cell text. For example, text
        /// X, HelpFile f and HelpId 5 give X followed by an anchor to oh-hlp:f/5 labelled with the
        /// localized GotoHelp string.
        /// </summary>
        public static void FillErrorInfo(IWorkingContext workingContext, IEsResult result, IErrorInfo errorInfo)
        {
            if (errorInfo == null)
                return;

            IMessageCell messageCell = GetMessageCell(workingContext, result);

            if (messageCell == null)
            {
                // A failing result that yields no message, such as one that is not
                // IResultFeedback, is still flagged as Error, just without a description.
                errorInfo.ErrorState = result.IsNullOrOK() ? Siemens.Automation.Basics.DataBinding.ErrorState.NoError : Siemens.Automation.Basics.DataBinding.ErrorState.Error;
                errorInfo.ErrorDescription = null;
            }
            else
            {
                errorInfo.ErrorState = GetBasicErrorState(messageCell);

                // Append a link to the help topic when the message has a help id.
                if (messageCell.HelpId > 0)
                {
                    MultiLanguageString gotoHelp = SharedResources.GetString("GotoHelp");
                    errorInfo.ErrorDescription = string.Format("{0} <a href=\"oh-hlp:{1}/{2}\">{3}</a>", messageCell.Text.ToString(), messageCell.HelpFile, messageCell.HelpId, gotoHelp.ToString());
                }
                else
                {
                    errorInfo.ErrorDescription = messageCell.Text.ToString();
                }
            }
        }

        /// <summary>
        /// Returns the cell's multilingual text, or null when no cell can be built.
        /// </summary>
        public static MultiLanguageString GetMessage(IWorkingContext workingContext, IEsResult result)
        {
            IMessageCell messageCell = GetMessageCell(workingContext, result);

            if (messageCell == null)
                return null;

            return messageCell.Text;
        }

        /// <summary>
        /// Overload for callers that do not need the message cell.
        /// </summary>
        public static string GetInternalMessage(IWorkingContext workingContext, IEsResult result)
        {
            IMessageCell unusedMessageCell;
            return GetInternalMessage(workingContext, result, out unusedMessageCell);
        }

        /// <summary>
        /// Always returns a non-null string: the English message text with service id and code
        /// appended, for example "Some text (svc/42)". When there is no cell or no English text, it
        /// falls back to result.ToString(). A null result is replaced first, so the out cell and
        /// the text then describe the NullResultError substitute.
        /// </summary>
        public static string GetInternalMessage(IWorkingContext workingContext, IEsResult result, out IMessageCell messageCell)
        {
            if (result == null)
            {
                result = new EsResult(ResultCode.NullResultError, new object[] { "AF2F5968-4E7C-45FD-983B-5A5480A60398" });
            }

            messageCell = GetMessageCell(workingContext, result);

            string text = messageCell?.Text?.ToString("en");
            if (text == null)
            {
                return result.ToString();
            }

            return $"{text} ({result.ServiceId}/{result.Code})";
        }

        /// <summary>
        /// Builds a resource-based text from the message's resource id and type, so it can be
        /// rendered in any language later. Each message parameter is passed as a string-based text.
        /// Returns null when there is no message id or no cell text. A null parameter set gives
        /// zero parameter texts.
        /// </summary>
        public static MultilingualText GetMultilingualText(IWorkingContext workingContext, IEsResult result)
        {
            FeedbackInfo feedbackInfo = GetFeedbackInfo(workingContext, result);
            if (feedbackInfo.MessageId == null)
                return null;

            IFeedbackService feedbackService = Tools.LoadFeedbackService(workingContext);

            IMessageCell messageCell = feedbackService.CreateMessageCell(feedbackInfo.ServiceId, feedbackInfo.MessageId, null, feedbackInfo.Parameters);

            MultiLanguageString multiLanguageString = messageCell?.Text;
            if (multiLanguageString == null)
                return null;

            object[] parameters = feedbackInfo.Parameters?.GetParameters() ?? new object[0];
            MultilingualText[] parameterTexts = new MultilingualText[parameters.Length];
            for (int i = 0; i < parameterTexts.Length; ++i)
            {
                parameterTexts[i] = MultilingualTextFactory.CreateStringBased(Tools.ConvertToString(parameters[i]));
            }

            return MultilingualTextFactory.CreateResourceBased(multiLanguageString.ResourceId, multiLanguageString.ResourceType, parameterTexts);
        }

        /// <summary>
        /// Null and OK entries are skipped. If all remaining entries share Code and Flags, the
        /// first of them is returned; otherwise a new GeneralError is returned. A null or empty
        /// list, or one with only OK entries, gives EsResult.OK. Example: [OK, A(code 5), B(code
        /// 5)] with equal flags returns A, while adding C(code 7) returns GeneralError.
        /// </summary>
        public static IEsResult GetSummary(IList<IEsResult> results)
        {
            IEsResult summaryResult = EsResult.OK;

            if (results != null)
            {
                // Initial state unknown; search the first significant result
                bool initialized = false;

                foreach (IEsResult elementResult in results)
                {
                    if (elementResult.IsNullOrOK())
                        continue;

                    if (!initialized)
                    {
                        summaryResult = elementResult;
                        initialized = true;
                        continue;
                    }

                    // Once two significant results differ the outcome cannot change, so the loop
                    // stops early.
                    if (elementResult.Code != summaryResult.Code || elementResult.Flags != summaryResult.Flags)
                    {
                        summaryResult = new EsResult(ResultCode.GeneralError);
                        break;
                    }
                }
            }

            return summaryResult;
        }

        /// <summary>
        /// A null result counts as OK here, whereas IsNotNullAndOK treats null as not OK and
        /// IsNotNullAndNotOK is true only for a present, failing result.
        /// </summary>
        public static bool IsNullOrOK(this IEsResult result)
        {
            return result == null || result.IsOK;
        }

        public static bool IsNotNullAndOK(this IEsResult result)
        {
            return result != null && result.IsOK;
        }

        public static bool IsNotNullAndNotOK(this IEsResult result)
        {
            return result != null && !result.IsOK;
        }

        /// <summary>
        /// The result itself becomes the success value, so a null or OK result gives an OK command
        /// result carrying that result.
        /// </summary>
        public static CommandResult ToCommandResult(this IEsResult result)
        {
            return ToCommandResult(result, result);
        }

        /// <summary>
        /// Any non-OK result gives an Exception command result that carries the result; a null or
        /// OK result gives OK with successReturnValue.
        /// </summary>
        public static CommandResult ToCommandResult(this IEsResult result, object successReturnValue)
        {
            if (!result.IsNullOrOK())
                return new CommandResult(CommandReturnCodes.Exception, result);

            return new CommandResult(CommandReturnCodes.OK, successReturnValue);
        }

        /// <summary>
        /// A null result shows nothing. The top message is logged without a message box, and sub
        /// messages are attached below it. When the result itself has no message, a general summary
        /// message may be created from the sub results' severities.
        /// </summary>
        public static void ShowOperationFeedback(IEsResult result, IWorkingContext workingContext, IMessageCell messageCellParent)
        {
            if (result == null)
                return;

            IFeedbackService feedbackService = Tools.LoadFeedbackService(workingContext);
            IFeedbackContext feedbackContext = feedbackService.DefaultContext;

            using (feedbackContext.CreateBulkLoggingGate())
            {
                // The parent message has to be created first, when it has the flag SucceedingMessageFlag
                IMessageCell topMessageCell = ShowFeedbackMessage(result, workingContext, messageCellParent, feedbackContext, false, null);

                // CalcSubErrorState checks the passed result but also all sub results, if the passed result has no message.
                // This covers the result-aggregation scenario in which the message of some sub result is the only message that is fit for the task.
                if (topMessageCell == null)
                {
                    // messageCount counts sub results at any depth that produced a cell. A summary
                    // is planned only when more than one such message exists, and it takes the
                    // severity of the worst one.
                    int messageCount = 0;
                    ErrorState errorState = CalcSubErrorState(result, workingContext, feedbackService, ref messageCount);

                    ErrorState type = ErrorState.NoError;

                    if (messageCount > 1)
                    {
                        type = errorState;
                    }

                    // Fallback: No message that is fit for the passed result!
                    if ((errorState != ErrorState.Error) && (!result.IsOK) && ((result.Flags & (ResultFlags.ProcessingError | ResultFlags.StopProcessing)) == 0))
                    {
                        errorState = ErrorState.Error;
                        type = ErrorState.Error;
                    }

                    // The severity picks a general error, warning or success message, which
                    // becomes the parent of the sub messages. Info leads to GeneralSuccess.
                    if (type != ErrorState.NoError)
                    {
                        IEsResult generalErrorResult;
                        if (errorState == ErrorState.Error)
                        {
                            generalErrorResult = new EsResult(ResultCode.GeneralError);
                        }
                        else if (errorState == ErrorState.Warning)
                        {
                            generalErrorResult = new EsResult(ResultCode.GeneralWarning);
                        }
                        else
                        {
                            generalErrorResult = new EsResult(ResultCode.GeneralSuccess);
                        }
                        topMessageCell = ShowFeedbackMessage(generalErrorResult, workingContext, messageCellParent, feedbackContext, false, null);
                    }
                }

                // Sub messages go under the top cell when one was created, otherwise under the
                // caller's parent.
                ShowSubMessages(result, workingContext, feedbackContext, topMessageCell ?? messageCellParent);
            }
        }

        /// <summary>
        /// Only results that yield a message id are shown; otherwise the method returns null. The
        /// ShowInFeedbackOnly flag forces both Log and Xf3 whatever showMessageBox says; without
        /// it, showMessageBox picks Xf3 alone or Log alone.
        /// </summary>
        public static IMessageCell ShowFeedbackMessage(this IEsResult result, IWorkingContext workingContext, IMessageCell messageCellParent = null, IFeedbackContext feedbackContext = null, bool showMessageBox = true, MultiLanguageString messageBoxTitle = null)
        {
            FeedbackInfo feedbackInfo = GetFeedbackInfo(workingContext, result);

            if (feedbackInfo.MessageId == null)
                return null;

            FeedbackDisplayFlags displayFlags;

            // When the righ flag is set, logging should be separated from the messagebox
            if ((result.Flags & ResultFlags.ShowInFeedbackOnly) != 0)
            {
                displayFlags = FeedbackDisplayFlags.Log | FeedbackDisplayFlags.Xf3;
            }
            else
            {
                displayFlags = showMessageBox ? FeedbackDisplayFlags.Xf3 : FeedbackDisplayFlags.Log;
            }

            return ShowFeedbackMessage(feedbackInfo.ServiceId, feedbackInfo.MessageId, feedbackInfo.Parameters, messageCellParent, workingContext, feedbackContext, displayFlags, messageBoxTitle);
        }

        /// <summary>
        /// A null feedback context is replaced by the service's default context. The Log flag logs
        /// into the message list view under the parent and schedules making the views visible. The
        /// Xf3 flag logs again with the message-box strategy. When both flags are set, the returned
        /// cell is the one from the Xf3 step.
        /// </summary>
        public static IMessageCell ShowFeedbackMessage(string serviceId, string messageId, MessageCellParameters parameters, IMessageCell messageCellParent, IWorkingContext workingContext, IFeedbackContext feedbackContext = null, FeedbackDisplayFlags display = FeedbackDisplayFlags.Xf3, MultiLanguageString messageBoxTitle = null)
        {
            if (feedbackContext == null)
            {
                // workingContext can be null.
                IFeedbackService feedbackService = Tools.LoadFeedbackService(workingContext);
                feedbackContext = feedbackService.DefaultContext;
            }

            IMessageCell createdMessageCell = null;

            if ((display & FeedbackDisplayFlags.Log) != 0)
            {
                createdMessageCell = feedbackContext.Log(serviceId, messageId, DisplayStrategy.MessageListView, parameters, null, messageCellParent);

                if (createdMessageCell != null)
                {
                    MakeMessageListViewsVisible(workingContext, feedbackContext);
                }
            }

            if ((display & FeedbackDisplayFlags.Xf3) != 0)
            {
                // The shared context's title is set only for this message-box call and then put
                // back, so later messages on the same context keep their previous title.
                MultiLanguageString oldTitle = feedbackContext.TitleMultiLanguageString;

                feedbackContext.TitleMultiLanguageString = messageBoxTitle;

                createdMessageCell = feedbackContext.Log(serviceId, messageId, DisplayStrategy.MsgBoxWithOptionalXf3, parameters);

                feedbackContext.TitleMultiLanguageString = oldTitle;
            }

            return createdMessageCell;
        }

        /// <summary>
        /// OperationAbortedException yields its own Result, or UnhandledException when that is
        /// null. RecoverableException yields UnhandledException, and ReadOnlyException yields
        /// ElementIsReadOnly. Every caught exception is traced to the OperationAbort tracer. Any
        /// other exception is traced and rethrown unchanged.
        /// </summary>
        public static IEsResult ExecuteAndCatchResult(Func<IEsResult> operation)
        {
            try
            {
                return operation.Invoke();
            }
            catch (OperationAbortedException e)
            {
                Tracer.OperationAbort.Active?.LogFormat($"Operation aborted. Caught exception: {e.GetType().FullName}; {e.Message}");
                Tracer.OperationAbort.Active?.LogFormat($"Exception call stack: {e.StackTrace}");
                return e.Result ?? new EsResult(ResultCode.UnhandledException);
            }
            catch (RecoverableException e)
            {
                Tracer.OperationAbort.Active?.LogFormat($"Operation aborted. Caught exception: {e.GetType().FullName}; {e.Message}");
                Tracer.OperationAbort.Active?.LogFormat($"Exception call stack: {e.StackTrace}");
                return new EsResult(ResultCode.UnhandledException);
            }
            catch (ReadOnlyException e)
            {
                Tracer.OperationAbort.Active?.LogFormat($"Operation aborted. Caught exception: {e.GetType().FullName}; {e.Message}");
                Tracer.OperationAbort.Active?.LogFormat($"Exception call stack: {e.StackTrace}");
                return EsResult.ElementIsReadOnly;
            }
            catch (Exception e)
            {
                Tracer.OperationAbort.Active?.LogFormat($"Operation aborted. Unhandled exception: {e.GetType().FullName}; {e.Message}");
                Tracer.OperationAbort.Active?.LogFormat($"Exception call stack: {e.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// The command result starts as Exception, so when an exception is turned into a result the
        /// caller still gets an Exception code. The IEsResult gathered in the lambda is then
        /// reported through ShowOperationFeedback; a rethrown exception skips that report.
        /// </summary>
        public static CommandResult ExecuteAndCatchCommandResult(IWorkingContext workingContext, Func<CommandResult> operation)
        {
            var result = new CommandResult(CommandReturnCodes.Exception);

            IEsResult esResult = ExecuteAndCatchResult(() =>
            {
                // do the command execute
                result = operation.Invoke();
                // if the result value is an IEsResult, use this for feedback overview (than for the CommandResult value)
                IEsResult returnedResult = result.ReturnValue as IEsResult;
                // An IEsResult return value is moved to feedback and cleared from the command
                // result, while a NotHandled command without one is reported as
                // OperationNotSupported.
                if (returnedResult != null)
                {
                    // (do not return the IEsResult as a CommandResult value, as this might lead to visual messages twice).
                    result.ReturnValue = null;
                }
                // belated check to mnake really sure an ES is returned to the outside world
                else if (result.ReturnCode == CommandReturnCodes.NotHandled)
                {
                    // Always report any situation without a specific command result to the outside world always as failure.
                    returnedResult = EsResult.OperationNotSupported;
                }
                return returnedResult;
            });

            ShowOperationFeedback(esResult, workingContext, null);

            return result;
        }

        /// <summary>
        /// The message combines the property name, the value and the English internal text, for
        /// example "Cannot set property 'Name' to value '3': Some text (svc/42)". The exception
        /// carries the result.
        /// </summary>
        public static OperationAbortedException NewSetPropertyException(string propertyName, object value, IWorkingContext workingContext, IEsResult result)
        {
            string text = GetInternalMessage(workingContext, result);
            return new OperationAbortedException($"Cannot set property '{propertyName}' to value '{value}': {text}", result);
        }

        /// <summary>
        /// Only a result that implements IResultFeedback, together with a non-null working context,
        /// produces info. Otherwise default(FeedbackInfo) is returned, which callers treat as
        /// having no message id.
        /// </summary>
        public static FeedbackInfo GetFeedbackInfo(IWorkingContext workingContext, IEsResult result)
        {
            IResultFeedback resultFeedback = result as IResultFeedback;
            if (resultFeedback == null || workingContext == null)
                return default(FeedbackInfo);

            return resultFeedback.GetFeedbackInfo(workingContext);
        }

        public static IEsResult NewEsResult(ResultCode code, params object[] parameters)
        {
            return new EsResult(code, parameters);
        }

        /// <summary>
        /// Pairs the value with the given result in one typed result.
        /// </summary>
        public static IEsResult<TValue> NewValueResult<TValue>(IEsResult result, TValue value)
        {
            return new EsResult<TValue>(value, result);
        }

        /// <summary>
        /// Ranks failures by flag: 0 for null or OK, 4 for StopProcessing, 3 for ProcessingError, 2
        /// for ShowInFeedbackOnly and 1 otherwise. The highest matching flag wins, so
        /// StopProcessing combined with ShowInFeedbackOnly gives 4.
        /// </summary>
        public static int GetErrorSignificance(this IEsResult result)
        {
            if (result == null || result.IsOK)
                return 0;
            ResultFlags resultFlags = result.Flags;
            if ((resultFlags & ResultFlags.StopProcessing) != 0)
                return 4;
            if ((resultFlags & ResultFlags.ProcessingError) != 0)
                return 3;
            if ((resultFlags & ResultFlags.ShowInFeedbackOnly) != 0)
                return 2;
            return 1;
        }

        /// <summary>
        /// The four EXC classes map to Error, warnings to Warning, and every other class to Info.
        /// </summary>
        private static ErrorState GetBasicErrorState(IMessageCell messageCell)
        {
            switch (messageCell.FeedbackMessageClass)
            {
                case MessageClass.EXC_Breakpoint:
                case MessageClass.EXC_FatalError:
                case MessageClass.EXC_NotCompilable:
                case MessageClass.EXC_ProcessingError:
                    return ErrorState.Error;
                case MessageClass.WARN_Warning:
                    return ErrorState.Warning;
                default:
                    return ErrorState.Info;
            }
        }

        /// <summary>
        /// Finds the greatest ErrorState among an aggregate's sub results, starting at Info; a
        /// non-aggregate result gives Info and adds nothing to messageCount. A sub result with a
        /// cell adds one to the count and contributes its class; a sub result without a cell has
        /// its own sub results searched. The cells are built only to be inspected and are never
        /// logged here.
        /// </summary>
        private static ErrorState CalcSubErrorState(IEsResult result, IWorkingContext workingContext, IFeedbackService feedbackService, ref int messageCount)
        {
            ErrorState type = ErrorState.Info;

            if (result is IAggregateResult results)
            {
                foreach (IEsResult subResult in results)
                {
                    ErrorState errorState;

                    FeedbackInfo feedbackInfo = GetFeedbackInfo(workingContext, subResult);

                    IMessageCell messageCell = feedbackService.CreateMessageCell(feedbackInfo.ServiceId, feedbackInfo.MessageId, null, feedbackInfo.Parameters);

                    if (messageCell != null)
                    {
                        messageCount++;

                        errorState = GetBasicErrorState(messageCell);
                    }
                    else
                    {
                        // recursive call:
                        errorState = CalcSubErrorState(subResult, workingContext, feedbackService, ref messageCount);
                    }

                    if (errorState > type)
                    {
                        type = errorState;
                    }
                }
            }

            return type;
        }

        /// <summary>
        /// Logs each sub result depth first, without a message box. A sub result without a message
        /// passes its own parent down, so levels without messages collapse into the level above.
        /// </summary>
        private static void ShowSubMessages(IEsResult result, IWorkingContext workingContext, IFeedbackContext feedbackContext, IMessageCell messageCellParent)
        {
            IAggregateResult results = result as IAggregateResult;
            if (results != null)
            {
                foreach (IEsResult subResult in results)
                {
                    IMessageCell createdMessageCell = ShowFeedbackMessage(subResult, workingContext, messageCellParent, feedbackContext, false, null);

                    ShowSubMessages(subResult, workingContext, feedbackContext, createdMessageCell ?? messageCellParent);
                }
            }
        }

        /// <summary>
        /// Returns early without a working context or when a call is already queued. The flag is
        /// set only when the synchronizer is operational. The queued callback clears the flag
        /// before making the views visible, so a later message can queue a new call.
        /// </summary>
        private static void MakeMessageListViewsVisible(IWorkingContext workingContext, IFeedbackContext feedbackContext)
        {
            if (workingContext == null || s_MessageListViewCallScheduled)
                return;

            ISynchronizer synchronizer = Tools.LoadDlc<ISynchronizer>(workingContext, "Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer");
            if (synchronizer.IsOperational)
            {
                s_MessageListViewCallScheduled = true;

                // Invoking delegate in order to call after new messages are read
                ((ISynchronizeInvoke)synchronizer).BeginInvoke(new Action(() =>
                {
                    s_MessageListViewCallScheduled = false;

                    feedbackContext.MakeMessageListViewsVisible();
                }), null);
            }
        }
    }
}
