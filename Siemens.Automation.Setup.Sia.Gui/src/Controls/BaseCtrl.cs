using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Gui.Controls.Helper;


namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    /// <summary>
    /// Command sources for navigation control so we can also externally trigger naviagtion events easier.
    /// </summary>
    public enum NavigationButton
    {
        /// <summary>
        /// Values are implicit from Help = 0, so reordering members renumbers them.
        /// </summary>
        Help,
        Prev,
        Next,
        Save,
        Retry,
        Cancel,
        Reboot,
        Quit,
    }

    /// <summary>
    /// Direction of a navigation step.
    /// </summary>
    public enum NavigationDirection
    {
        /// <summary>
        /// undef is 0, so a default-initialised direction means no step was chosen.
        /// </summary>
        undef,
        Next,
        Retry,
        Previous,
        Cancel,
        Quit,
        Help,
    }

    /// <summary>
    /// Result of an operation on a tree node.
    /// </summary>
    public enum NodeOperationError
    {
        Success,
        NodeNotFound,
        KeyAlreadyExists,
        ParentDoesntExist,
    }
}
