namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    using global::System;
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.CommonServices.FeedbackService;

    /// <summary>
    /// Interface containing operations for displaying a message from the message service
    /// </summary>
    internal interface IFeedbackDialogServiceWrapper
    {
        /// <summary>
        /// Displays the message box.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <param name="sinamicsResultCode">The sinamics result code definition.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Return the ConfirmationResult which shows how the user has confirmed the message.</returns>
        ConfirmationResult DisplayMessageBox(IWorkingContext workingContext, SinamicsResultCode sinamicsResultCode, MessageCellParameters parameters);

        /// <summary>
        /// Displays the message box.
        /// </summary>
        /// <param name="serviceId">The service Id.</param>
        /// <param name="messageId">The message to be displayed.</param>
        /// <param name="title">The title.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="workingContext">The working context.</param>
        /// <returns>
        /// Return the ConfirmationResult which shows how the user has confirmed the message.
        /// </returns>
        ConfirmationResult DisplayMessageBox(string serviceId, string messageId, string title, MessageCellParameters parameters, IWorkingContext workingContext);
    }
}
