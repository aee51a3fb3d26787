namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Keys of the target system data a DCC write hands to the chart framework's attribute hooks.
    /// AddChange marks a write that the DCC logic itself makes (drive synchronization, writes through
    /// the hook-suppressing chart wrappers), so the hook neither validates nor publishes it again.
    /// </summary>
    internal enum TargetSystemData
    {
        AddChange = 0
    }
}
