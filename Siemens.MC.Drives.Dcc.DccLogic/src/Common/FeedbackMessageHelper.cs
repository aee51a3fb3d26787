/*
 * Sends DCC feedback group messages for connection, parameter and timeslice events.
 * FeedbackMessageHelper passes each call, together with its working context, to static helpers.
 * The springloaded variant wraps it and can hold one pending parent group message. Before it
 * forwards any message, that pending message is logged once and cleared, so the parent appears
 * only when at least one child message follows it. SpringloadWithMessage swaps the pending message
 * without logging it.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    internal class FeedbackMessageHelperWithSpringloadedParent : IFeedbackMessageHelper
    {
        /// <summary>
        /// All message sending goes through this inner helper; this class adds only the
        /// pending-parent handling.
        /// </summary>
        private readonly IFeedbackMessageHelper m_DecoratedFeedbackLogic;
        private readonly IWorkingContext m_WorkingContext;
        /// <summary>
        /// The pending parent message, or null when none is waiting. It is set by the constructor
        /// or SpringloadWithMessage and cleared when tripped.
        /// </summary>
        private FeedbackInfo? m_SpringloadedMessage;

        /// <summary>
        /// An initial message can be passed so that a group heading is pending from the start; with
        /// the default null, nothing is pending until SpringloadWithMessage is called.
        /// </summary>
        public FeedbackMessageHelperWithSpringloadedParent(IWorkingContext workingContext, FeedbackInfo? springloadedMessage = null)
        {
            m_WorkingContext = workingContext;
            // The inner helper is created with the same working context, so the parent and child
            // messages go to the same context.
            m_DecoratedFeedbackLogic = new FeedbackMessageHelper(workingContext);
            m_SpringloadedMessage = springloadedMessage;
        }

        /// <summary>
        /// Sets a new springloaded message as the parent feedback group message of this instance. If a message was already spring loaded at time of the call, it is returned as a result. Returns
        /// null when no message was loaded already. Note that even if an old message was returned, the contents of said message have not been logged, but rather be overwritten by the contents
        /// of the new message to spring load.
        /// </summary>
        public FeedbackInfo? SpringloadWithMessage (FeedbackInfo message)
        {
            // The old message is not logged, so it is lost unless the caller logs the returned
            // value. For example, loading B while A waits returns A and leaves B pending.
            FeedbackInfo? loadedSpringMessage = m_SpringloadedMessage;
            m_SpringloadedMessage = message;
            return loadedSpringMessage;
        }

        /// <inheritdoc/>
        public void SendFeedbackGroupMessageConnectionChangedLong(IConnectableObject uConnectablePartner, string sinkText, Dictionary<object, HashSet<string>> deletedPartners)
        {
            // Tripping first logs the parent group message ahead of the child message it heads.
            TripSpringloadedMessage();
            m_DecoratedFeedbackLogic.SendFeedbackGroupMessageConnectionChangedLong(uConnectablePartner, sinkText, deletedPartners);
        }

        /// <inheritdoc/>
        public void SendFeedbackGroupMessageConnectionNotCreatedLong(string sinkParameterName, string sourceParameterName)
        {
            TripSpringloadedMessage();
            m_DecoratedFeedbackLogic.SendFeedbackGroupMessageConnectionNotCreatedLong(sinkParameterName,sourceParameterName);
        }

        /// <inheritdoc/>
        public void SendFeedbackGroupMessageConnectionNotCreatedLong(IConnectableObject connectableObject, string parameterName)
        {
            TripSpringloadedMessage();
            m_DecoratedFeedbackLogic.SendFeedbackGroupMessageConnectionNotCreatedLong(connectableObject, parameterName);
        }

        /// <inheritdoc/>
        public void SendFeedbackGroupMessageMissedConnectionPartnerLong()
        {
            TripSpringloadedMessage();
            m_DecoratedFeedbackLogic.SendFeedbackGroupMessageMissedConnectionPartnerLong();
        }

        /// <inheritdoc/>
        public void SendFeedbackGroupMessageParameterCreateOrChange(Parameter parameter, ushort originalParameterNumber, Pin pin)
        {
            TripSpringloadedMessage();
            m_DecoratedFeedbackLogic.SendFeedbackGroupMessageParameterCreateOrChange(parameter, originalParameterNumber, pin);
        }

        /// <inheritdoc/>
        public void SendFeedbackGroupMessageTimesliceSettingDoesNotExist(string timesliceId, string driveObjName, string chartName, string defaultTimeSliceId, ILocationNavigator locationNavigator = null)
        {
            // The optional location navigator is passed on unchanged, including when it is null.
            TripSpringloadedMessage();
            m_DecoratedFeedbackLogic.SendFeedbackGroupMessageTimesliceSettingDoesNotExist(timesliceId, driveObjName, chartName, defaultTimeSliceId, locationNavigator);
        }

        /// <inheritdoc/>
        public void SendFeedbackSingleMessageMissedConnectionPartnerLong(bool group = false)
        {
            // The group flag is passed on unchanged; the parent trips whatever its value.
            TripSpringloadedMessage();
            m_DecoratedFeedbackLogic.SendFeedbackSingleMessageMissedConnectionPartnerLong(group);
        }

        /// <inheritdoc/>
        public IMessageCell ShowGroupMessage(SinamicsResultCode messageCode, string[] attributes, ILocationNavigator locationNavigator = null)
        {
            // Returns the inner helper's message cell; the parent is logged before it but is not
            // returned.
            TripSpringloadedMessage();
            return m_DecoratedFeedbackLogic.ShowGroupMessage(messageCode, attributes, locationNavigator);
        }

        /// <summary>
        /// Causes this instance of <see cref="FeedbackMessageHelperWithSpringloadedParent"/> to log the contents of the already spring loaded message associated with this instance (if any) and to
        /// reset that springloaded message. This is to be called whenever a message should be FORCED to be logged DESPITE it potentially being identical to the spring loaded message.
        /// </summary>
        private void TripSpringloadedMessage()
        {
            // Nothing is logged when no message is pending. Because the message is cleared after
            // logging, repeated calls log the parent at most once.
            if (m_SpringloadedMessage != null)
            {
                // Value is read only after the null check above, so it is always present here.
                FeedbackMessageHandler.ShowGroupMessage(m_WorkingContext, m_SpringloadedMessage.Value, false);
                m_SpringloadedMessage = null;
            }
        }
    }

    /// <summary>
    /// Holds only the working context. Each method passes that context to the
    /// StaticFeedbackMessageHelper method of the same name, except ShowGroupMessage, which calls
    /// FeedbackMessageHandler and returns its message cell.
    /// </summary>
    internal class FeedbackMessageHelper : IFeedbackMessageHelper
    {
        private readonly IWorkingContext m_WorkingContext;

        public FeedbackMessageHelper(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
        }

        /// <inheritdoc/>
        public void SendFeedbackGroupMessageConnectionChangedLong(IConnectableObject uConnectablePartner, string sinkText, Dictionary<object, HashSet<string>> deletedPartners)
        {
            // The working context always goes first, followed by the caller's arguments in their
            // original order.
            StaticFeedbackMessageHelper.SendFeedbackGroupMessageConnectionChangedLong(m_WorkingContext, uConnectablePartner, sinkText, deletedPartners);
        }

        /// <inheritdoc/>
        public void SendFeedbackGroupMessageConnectionNotCreatedLong(string sinkParameterName, string sourceParameterName)
        {
            StaticFeedbackMessageHelper.SendFeedbackGroupMessageConnectionNotCreatedLong(m_WorkingContext, sinkParameterName, sourceParameterName);
        }

        /// <inheritdoc/>
        public void SendFeedbackGroupMessageConnectionNotCreatedLong(IConnectableObject connectableObject, string parameterName)
        {
            StaticFeedbackMessageHelper.SendFeedbackGroupMessageConnectionNotCreatedLong(m_WorkingContext, connectableObject, parameterName);
        }

        /// <inheritdoc/>
        public void SendFeedbackGroupMessageMissedConnectionPartnerLong()
        {
            StaticFeedbackMessageHelper.SendFeedbackGroupMessageMissedConnectionPartnerLong(m_WorkingContext);
        }

        /// <inheritdoc/>
        public void SendFeedbackGroupMessageParameterCreateOrChange(Parameter parameter, ushort originalParameterNumber, Pin pin)
        {
            StaticFeedbackMessageHelper.SendFeedbackGroupMessageParameterCreateOrChange(m_WorkingContext, parameter,
                originalParameterNumber, pin);
        }

        /// <inheritdoc/>
        public void SendFeedbackSingleMessageMissedConnectionPartnerLong(bool group = false)
        {
            StaticFeedbackMessageHelper.SendFeedbackSingleMessageMissedConnectionPartnerLong(m_WorkingContext, group);
        }

        /// <inheritdoc/>
        public void SendFeedbackGroupMessageTimesliceSettingDoesNotExist(string timesliceId, string driveObjName, 
            string chartName, string defaultTimeSliceId, ILocationNavigator locationNavigator = null)
        {
            StaticFeedbackMessageHelper.SendFeedbackGroupMessageTimesliceSettingDoesNotExist(m_WorkingContext, timesliceId, driveObjName, chartName, 
                defaultTimeSliceId, locationNavigator);
        }

        /// <inheritdoc/>
        public IMessageCell ShowGroupMessage(SinamicsResultCode messageCode, string[] attributes, ILocationNavigator locationNavigator = null)
        {
            return FeedbackMessageHandler.ShowGroupMessage(m_WorkingContext, messageCode, attributes, locationNavigator);
        }
    }
}
