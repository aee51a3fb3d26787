namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste
{
    /// <summary>
    /// Indicates which type of copy operation has been performed. 
    /// </summary>
    internal enum CopyType
    {
        /// <summary>
        /// UnknownCopy is zero, so it is the value before a copy type is assigned.
        /// </summary>
        UnknownCopy,
        StatementCopy,
        RootChartCopy,
        DriveObjectCopy,
        DeviceObjectCopy
    }
}
