using System;

namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// Enumeration for the eula's acceptance mode
    /// </summary>
    [Flags]
    public enum EulaAcceptMode
    {
        /// <summary>
        /// Indicates that Eula form is currently without action required
        /// </summary>
        NoAcceptReq = 0x0,

        /// <summary>
        /// Indicates that Eula form has to be shown for a collection of products. After acceptance the installation can continue.
        /// </summary>
        CollectiveAcceptReq =  0x01,

        /// <summary>
        /// Indicates that Eula form has to be shown for a certian products. After acceptance the installation can continue.
        /// </summary>
        SingleAcceptReq = 0x02,

        /// <summary>
        /// Indicates whether to apply a security disclaimer for the currently displayed EULA. Based on this, the Eula form changes
        /// </summary>
        SecurityDisclaimer = 0x04
    }
}
