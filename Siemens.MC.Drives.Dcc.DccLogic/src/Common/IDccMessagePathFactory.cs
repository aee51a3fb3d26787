namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.DomainServices;

    /// <summary>
    /// Message path factory providing the root message cell of the DriveControlChart messages.
    /// </summary>
    internal interface IDccMessagePathFactory : IMessagePathFactory
    {
        /// <summary>
        /// Gets the root message cell.
        /// </summary>
        IMessageCell RootMessageCell { get; }
    }
}
