namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection
{
    /// <summary>
    /// Return values of KnowHow protection dialog
    /// </summary>
    public enum ChartKhpDialogResult
    {
        /// <summary>
        /// Dialog hasn't been opened
        /// </summary>
        None = 0,
        /// <summary>
        /// Dialog has been closed by triggering Cancel button
        /// </summary>
        Canceled,
        /// <summary>
        /// Dialog has been closed by triggering actively Ok button
        /// </summary>
        Okay,
        /// <summary>
        /// Dialog has been closed by triggering Passwords fields don't mach
        /// </summary>
        PasswordMismatch
    }
}
