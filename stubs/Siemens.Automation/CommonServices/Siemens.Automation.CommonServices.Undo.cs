// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Undo (outside host).
namespace Siemens.Automation.CommonServices.Undo
{
    public partial interface IAbortableUndoUnit { }
    public partial interface IUndoDisplayContext { }
    public partial interface IUndoManager { }
    public partial interface IUndoManagerUIBinding { }
    public partial interface IUndoUnit { }
    public partial interface IViewUndoSupport { }
    public partial class UndoEventArgs : System.EventArgs { }
}
