namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// Type to describe in which workflow the iss is running
    /// </summary>
    public enum WorkflowEnum
    {
        /// <summary>
        /// Normal installation Workflow
        /// </summary>
        StandardInstall = 0,  

        /// <summary>
        /// Silent Install Workflow
        /// </summary>
        SilentInstall,

        /// <summary>
        /// Record Install Workflow
        /// </summary>
        RecordInstall,

        /// <summary>
        /// Play install workflow
        /// </summary>
        PlayInstall,

        /// <summary>
        /// Maintenance Workflow
        /// </summary>
        Maintenance,

        /// <summary>
        /// Console Install workflow
        /// </summary>
        ConsoleInstall,

		/// <summary>
		/// Install Workflow from ARP
		/// </summary>
		ArpInstall,

        /// <summary>
        /// Resume install workflow used by crash handling
        /// </summary>
        ResumeInstall,

        /// <summary>
        /// Workflow is not started/finished yet
        /// </summary>
        undef,
    }
}
