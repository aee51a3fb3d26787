using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.FeedbackManagement
{
    /// <summary>
    /// Interface to log messages in General tab.
    /// </summary>
    internal interface IGeneralTabLogger
    {
        /// <summary>
        /// Initializes the general tab logging feature with location navigator.
        /// </summary>
        /// <param name="locationNavigator">Instance of the ILocationNavigator.</param>
        /// <returns>Instance of IMessageCell, which is used as the parent cell for other logs.</returns>
        IMessageCell InitializeGeneralTabLogging(ILocationNavigator locationNavigator);

        /// <summary>
        /// Logs the information messages related to abort operation.
        /// </summary>
        void LogAbortInformation();

        /// <summary>
        /// Logs the message in General tab.
        /// </summary>
        /// <param name="parentCell">The parent cell.</param>
        /// <param name="messageId">The message identifier.</param>
        /// <param name="locationNavigator">The location navigator.</param>
        /// <param name="attributes">The additional attributes.</param>
        /// <param name="messageCellParams">The parameters for message cell.</param>
        /// <returns>Instance of IMessageCell.</returns>
        IMessageCell Log(IMessageCell parentCell, string messageId, ILocationNavigator locationNavigator, string[] attributes, params object[] messageCellParams);
    }
}
