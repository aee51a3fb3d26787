/*
 * Shows feedback messages through the feedback service and keeps one shared default parent cell so
 * that later group messages nest under an earlier message. A single message is always logged at
 * top level and becomes the new parent. A group message starts a new top-level parent when the
 * service's default context has no last message or no parent is stored; otherwise it is logged
 * under the stored parent. After showing, the global feedback tool window is activated in view
 * contexts. WriteLog logs into a caller-supplied context under an explicit parent and never
 * touches the stored parent.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices.Interfaces.Service;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.TaskCards;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Query;
using Siemens.Automation.ObjectFrame.Query.OrmUtil;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Service;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.Ydb;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.Hw;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    internal static class FeedbackMessageHandler
    {
        /// <summary>
        /// Reports whether the shared holder currently has a parent cell; GetDefaultParentCell and
        /// ShowGroupMessage both depend on it.
        /// </summary>
        public static bool IsParentCellDefined => s_DefaultParentCell.HasValue();

        public static IMessageCell ShowSingleMessage(IWorkingContext workingContext, FeedbackInfo feedbackInfo)
        {            
            // The service is loaded from the working context on every call, and the message is
            // logged with no parent.
            IMessageCell currentMessage = ShowSimpleMessage(
                    Siemens.MC.Drives.Dcc.Common.Tools.Utilities.LoadService<IFeedbackService>(workingContext, DlcServiceIds.s_FeedbackService, true), 
                    feedbackInfo.MessageId, feedbackInfo.Parameters);
            // Storing the new message as parent makes the following group messages nest under it.
            s_DefaultParentCell.Value = currentMessage;
            SetInfoWindowVisible(workingContext);
            return currentMessage;
        }      

        public static void ShowSingleMessage(IWorkingContext workingContext, SinamicsResultCode messageCode, string[] attributes = null, ILocationNavigator locationNavigator = null)
        {
            // Wraps the code, attributes and navigator in a SinamicsResult and converts it into
            // feedback info for this working context.
            ShowSingleMessage(workingContext, new SinamicsResult(messageCode, locationNavigator, attributes).GetFeedbackInfo(workingContext));
        }

        public static IMessageCell ShowGroupMessage(IWorkingContext workingContext, SinamicsResultCode messageCode, string[] attributes = null, ILocationNavigator locationNavigator = null)
        {
            return ShowGroupMessage(workingContext, new SinamicsResult(messageCode, locationNavigator, attributes).GetFeedbackInfo(workingContext));
        }

        public static IMessageCell ShowGroupMessage(IWorkingContext workingContext, FeedbackInfo feedbackInfo, bool flat = true)
        {
            IFeedbackService feedbackService = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.LoadService<IFeedbackService>(workingContext, DlcServiceIds.s_FeedbackService, true);
            MessageCellParameters message = feedbackInfo.Parameters;
            IMessageCell currentMessage;
            // Example: the first group message of an operation, with nothing logged yet, becomes a
            // top-level parent; the second finds both a last message and a parent and is embedded
            // under the first.
            if (feedbackService.DefaultContext.LastMessage == null || !IsParentCellDefined)
            {
                currentMessage = ShowSimpleMessage(feedbackService, feedbackInfo.MessageId, message);
                s_DefaultParentCell.Value = currentMessage;
            }
            else
            {
                currentMessage = ShowEmbeddedMessage(feedbackService, feedbackInfo.MessageId, message);
                // With flat true, the default, embedded messages stay siblings under one parent;
                // with flat false, each embedded message becomes the parent, so the next one nests
                // a level deeper.
                if (!flat && currentMessage != null)
                {
                    s_DefaultParentCell.Value = currentMessage;
                }
            }
            SetInfoWindowVisible(workingContext);
            return currentMessage;
        }

        /// <summary>
        /// Forces a given cell to be the parent for subsequent group messages, whatever was shown
        /// before.
        /// </summary>
        internal static void BabysitParentCell(IMessageCell enforcedParent)
        {
            s_DefaultParentCell.Value = enforcedParent;
        }

        public static IMessageCell GetDefaultParentCell()
        {
            return IsParentCellDefined ? s_DefaultParentCell.Value : null;
        }

        /// <summary>
        /// The code name serves as the message id within the message list passed to Log.
        /// </summary>
        public static string GetErrorMessageName(SinamicsResultCode code) => new SinamicsResult(code).CodeName; 

        public static IMessageCell WriteLog(IFeedbackContext feedbackContext, SinamicsResultCode sinamicsResultCode, ILocationNavigator navigator, IMessageCell parentMessageCell, string[] parameters)
        {
            MessageCellParameters feedbackParameters = new MessageCellParameters(navigator, parameters);
            // Returns null without logging when no context is given; the parameters object is
            // built before that check.
            return feedbackContext == null ? null : feedbackContext.Log("MC-Drives-Dcc-FeedbackMessages", GetErrorMessageName(sinamicsResultCode), (DisplayStrategy)7, feedbackParameters, null, parentMessageCell);
        }

        private static void SetInfoWindowVisible(IWorkingContext workingContext)
        {
            // Only view contexts reach the tool window manager; if no window is found under the
            // global feedback id, nothing is activated.
            if (workingContext.IsViewContext && ((IToolWindowManager)workingContext.DlcManager.Load(DlcServiceIds.s_ToolWindowManager)).GetGlobalToolWindowService().FindToolWindows("Global_Feedback", (Responsibility)4).TryGetFirst(out var first))
            {
                first.Activate(false);
            }
        }

        private static IMessageCell ShowSimpleMessage(IFeedbackService feedbackService, string sinamicsResultCode, MessageCellParameters message)
        {
            return feedbackService.DefaultContext.Log("MC-Drives-Dcc-FeedbackMessages", sinamicsResultCode, (DisplayStrategy)5, message);
        }

        private static IMessageCell ShowEmbeddedMessage(IFeedbackService feedbackService, string sinamicsResultCode, MessageCellParameters message)
        {
            try
            {
                // If Log rejects the stored parent with an ArgumentException, the message is
                // logged again with no parent at top level, and the stored parent is left as it
                // was.
                return feedbackService.DefaultContext.Log("MC-Drives-Dcc-FeedbackMessages", sinamicsResultCode, (DisplayStrategy)5, message, null, s_DefaultParentCell.Value);
            }
            catch (ArgumentException)
            {
                return feedbackService.DefaultContext.Log("MC-Drives-Dcc-FeedbackMessages", sinamicsResultCode, (DisplayStrategy)5, message, null, null);
            }
        }

        /// <summary>
        /// One holder shared by all callers; it is read by embedded messages and replaced by single
        /// messages, new group parents, non-flat group messages and BabysitParentCell.
        /// </summary>
        private static readonly ObjectHolderForSQ<IMessageCell> s_DefaultParentCell = new ObjectHolderForSQ<IMessageCell>();
    }
}
