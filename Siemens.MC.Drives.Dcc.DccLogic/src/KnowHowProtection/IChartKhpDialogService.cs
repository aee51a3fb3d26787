namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection
{
    /// <summary>
    /// Behavioural interface for Chart KHP operations.
    /// </summary>
    internal interface IChartKhpDialogService
    {
        /// <summary>
        /// Defines a dialog that allows a user to remove existing password in order to deactivate Know-How protection.
        /// It returns a physical password.
        /// </summary>
        /// <returns>
        /// Data object with a physical password and a dialog result reason.
        /// </returns>
        ChartKhpDialogResponse ShowRemovePasswordDialog();

        /// <summary>
        /// Defines a dialog that allows a user to define password.
        /// It returns a physical password.
        /// </summary>
        /// <returns>
        /// Data object with a physical password and a dialog result reason.
        /// </returns>
        ChartKhpDialogResponse ShowDefinePasswordDialog();
        
        /// <summary>
        /// Defines a dialog that allows a user to change existing password with a new one in order to activate Know-How protection.
        /// It returns a physical password.
        /// </summary>
        /// <returns>
        /// Data object with a physical password and a dialog result reason.
        /// </returns>
        ChartKhpDialogResponse ShowChangePasswordDialog();
    }
}
