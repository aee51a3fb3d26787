using System.Windows.Forms;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Implemented by the host of an input control. InputControlClosed is how the control reports
    /// back that it has closed.
    /// </summary>
    public interface IEsInputControlParent
    {
        Control Control { get; }
        /// <summary>
        /// Gets the working context containing transaction information.
        /// </summary>        
        IWorkingContext WorkingContext { get; }
        bool ContainsFocus { get; }
        void InputControlClosed();
    }
}
