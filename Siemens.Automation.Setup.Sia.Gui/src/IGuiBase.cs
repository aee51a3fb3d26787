using System;

namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// Interface defining methods to setup the ui layer
    /// </summary>
    public interface IGuiBase
    {
        /// <summary>
        /// Gui communication event should be announced if some text shall be logged to setup.log and 
        /// update the install log contronl
        /// </summary>
        event EventHandler<GuiCommunicationEventArgs> GuiCommunicationOccured;
    }
}
