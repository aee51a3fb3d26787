/*
 * Supplies the feedback context and display settings that KhpMessageCollector writes through,
 * using the feedback service loaded from the working context at construction.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection
{
    internal class KhpMessagePathFactory : IDccMessagePathFactory
    {
        public IMessageCell RootMessageCell { get; }
        private readonly IFeedbackService m_FeedbackService;
        private readonly IWorkingContext m_WorkingContext;

        public KhpMessagePathFactory(IWorkingContext workingContext)
        {
            // Taken from FeedbackMessageHandler once, at construction.
            RootMessageCell = FeedbackMessageHandler.GetDefaultParentCell();
            m_WorkingContext = workingContext;
            m_FeedbackService = Utilities.LoadService<IFeedbackService>(m_WorkingContext,
                DlcServiceIds.s_FeedbackService, true);
        }

        /// <inheritdoc />
        public IMessageCell GetMessageCell(IBrowsable messageObject)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public IMessageCell GetMessageCell(IBrowsable messageObject, string group)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public IFeedbackContext FeedbackContext
        {
            // Read from the service on each access rather than cached.
            get { return m_FeedbackService.DefaultContext; }
        }

        /// <inheritdoc />
        public DisplayStrategy DisplayStrategy
        {
            // A fixed value, independent of the working context.
            get { return DisplayStrategy.BrowserCategory; }
        }
    }
}
