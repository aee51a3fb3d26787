namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    /// <summary>
    /// A false result means no updater launch is queued for reboot.
    /// </summary>
    public interface IFinishControl
    {
        /// <summary>
        /// Launches the software updater.
        /// </summary>
        /// <returns>true if the software updater will be launched on the next reboot</returns>
        bool LaunchSoftwareUpdater();
    }
}
