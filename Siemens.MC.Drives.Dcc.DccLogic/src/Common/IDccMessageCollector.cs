namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    using Siemens.Automation.CommonServices;

    /// <summary>
    /// Interface to add messages to the DriveControlChart message box.
    /// </summary>
    internal interface IDccMessageCollector
    {
        /// <summary>
        /// Add error message to the DriveControlChart error list.
        /// </summary>
        /// <param name="errorMsg">description for the error</param>
        /// <param name="parameters">parameters to compose message</param>
        /// <param name="locationNavigator">navigator of the error source</param>
        void AddErrorMessage(SinamicsResultCode errorMsg, string[] parameters = null, ILocationNavigator locationNavigator = null);

        /// <summary>
        /// Shows the messages.
        /// </summary>
        void ShowMessages();

        /// <summary>
        /// Gets a value indicating whether this instance has errors or not
        /// </summary>
        bool HasError { get; }
    }
}
