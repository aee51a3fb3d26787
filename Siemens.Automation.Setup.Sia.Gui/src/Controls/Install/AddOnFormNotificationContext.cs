using System;
using System.Windows.Forms;


using Siemens.Automation.Setup.Sia.Gui.Controls;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    /// <summary>
    /// type of notification the AddOnForm has to handle
    /// </summary>
    public enum AddOnFormNotificationContext
    {
        /// <summary>
        /// The task has started
        /// </summary>
        Start,
        /// <summary>
        /// The task is still in progress
        /// </summary>
        Progress,
        /// <summary>
        /// The task is completed
        /// </summary>
        Finish
    }
}
