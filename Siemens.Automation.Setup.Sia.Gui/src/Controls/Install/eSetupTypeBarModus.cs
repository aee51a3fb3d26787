namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    /// <summary>
    /// Workflow selection.
    /// </summary>
    public enum eSetupTypeBarModus
    {
        /// <summary>
        /// Minimal setup type
        /// </summary>
        Minimal,

        /// <summary>
        /// Typical setup type
        /// </summary>
        Typical,

        /// <summary>
        /// User defined setup type
        /// </summary>
        UserDefined
    }
}
