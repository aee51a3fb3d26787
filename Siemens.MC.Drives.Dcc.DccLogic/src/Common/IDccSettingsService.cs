namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    using System;

    /// <summary>
    /// Settings Service for DriveControlChart
    /// </summary>
    internal interface IDccSettingsService
    {
        /// <summary>
        /// Event that occurs, when a Setting was changed
        /// </summary>
        event EventHandler SettingsChanged;

        /// <summary>
        /// Switches the value of the PinNameView-Setting if EditMode is enabled
        /// </summary>
        void TogglePinNameOrParameter();

        /// <summary>
        /// Indicates, weter the PinName or the ParameterText should be shown on pins
        /// </summary>
        bool ShowPinName { get; }
    }
}
