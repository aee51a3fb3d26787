/*
 * Removes unwanted messages from the feedback service's active message list. The constructor
 * subscribes a handler and clears the list. The handler drops each logged message whose number is
 * in the hide list. ClearWarningMessage removes the message with service 3000 and number 401 on
 * request, and Unsubscribe detaches the handler.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.ServiceManagers
{
    public class FeedbackManager
    {
        private IFeedbackService FeedbackService { get; }
        /// <summary>
        /// Holds the message numbers that are removed as soon as they are logged; the service
        /// number is not checked.
        /// </summary>
        private readonly List<int> MessagesToHide = new List<int> { 8 };
        internal FeedbackManager(IWorkingContext workingContext)
        {
            FeedbackService = workingContext.GetDlc<IFeedbackService>();
            FeedbackService.FeedbackLogged += EraseSomeMessages;

            // Clears messages that are already listed, because the handler only sees messages
            // logged after it subscribes.
            FeedbackService.DefaultContext.ActiveMessageList.Clear();
        }

        public void ClearWarningMessage()
        {
            var context = FeedbackService.DefaultContext;
            // If there is no default context, cell stays null and nothing is removed; only the
            // first matching message is removed.
            var cell = context?.ActiveMessageList.OfType<IMessageCell>()
                .FirstOrDefault(m => m.ServiceNumber == 3000 && m.MessageNumber == 401);
            if (cell != null)
                context.ActiveMessageList.Remove(cell);
        }

        public void Unsubscribe()
        {
            FeedbackService.FeedbackLogged -= EraseSomeMessages;
        }

        private void EraseSomeMessages(object sender, FeedbackLoggedEventArgs e)
        {
            // A null event, cell or text leaves the message in the list.
            if (e?.Cell?.Text == null)
                return;
            if (!MessagesToHide.Contains(e.Cell.MessageNumber))
                return;
            e.Context.ActiveMessageList.Remove(e.Cell);
        }
    }
}
