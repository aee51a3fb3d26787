/*
 * Shows DCC messages as popup boxes through the feedback service's default context and returns the
 * user's confirmation. A result code becomes a message id through its enum name, under the DCC
 * feedback service id, with the title "DCC". The context's title is swapped in for the call and
 * put back afterwards.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.UI.Feedback;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{


    internal class FeedbackDialogHelper : IFeedbackDialogServiceWrapper
    {
        public ConfirmationResult DisplayMessageBox(IWorkingContext workingContext, SinamicsResultCode sinamicsResultCode, MessageCellParameters parameters)
        {
            return DisplayMessageBoxForSinamicsResult(workingContext, sinamicsResultCode,
                parameters);
        }

        /// <inheritdoc cref="IFeedbackDialogService.DisplayMessageBox" />
        public ConfirmationResult DisplayMessageBox(string serviceId, string messageId, string title,
            MessageCellParameters parameters, IWorkingContext workingContext)
        {
            IFeedbackService feedbackService = Utilities.LoadService<IFeedbackService>(workingContext);
            IFeedbackContext defaultContext = feedbackService.DefaultContext;
            MultiLanguageString originalTitle = defaultContext.TitleMultiLanguageString;
            // The default context is shared, so the finally block restores its original title even
            // when logging throws; otherwise later messages would keep this title.
            defaultContext.TitleMultiLanguageString = new MultiLanguageString(title);
            try
            {
                IMessageCell displayedMessageBox = defaultContext.Log(serviceId, messageId, DisplayStrategy.Popup, parameters);
                Result.VerifyNotNull(displayedMessageBox, "displayedMessageBox");
                return displayedMessageBox.ConfirmationResult;
            }
            finally
            {
                defaultContext.TitleMultiLanguageString = originalTitle;
            }
        }

        private ConfirmationResult DisplayMessageBoxForSinamicsResult(IWorkingContext workingContext,
            SinamicsResultCode errorCode, MessageCellParameters parameters = null, string title = "DCC")
        {
            // Message ids are the enum member names, so renaming a SinamicsResultCode member
            // changes which message text is looked up.
            string messageId = errorCode.ToString();
            return DisplayMessageBox(FeedbackServiceIds.s_DccFeedbackServiceId, messageId, title, parameters, workingContext);
        }
    }
}
