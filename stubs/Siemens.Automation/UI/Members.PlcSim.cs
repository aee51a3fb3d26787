// Stand-in for the engineering platform's Siemens.Automation.UI.Controls (outside host): the control a facade binds,
// the combo box's hover switch (whether it reacts to the mouse resting on it), and the grid view data's row expansion events.
namespace Siemens.Automation.UI.Controls
{
    public partial interface IControlFacade
    {
        System.Windows.Forms.Control Control { get; }
    }

    public partial class ComboBoxFacade
    {
        System.Windows.Forms.Control IControlFacade.Control => Control;
    }

    public partial class ComboBox
    {
        public new bool MouseHover { get; set; }
    }
}

namespace Siemens.Automation.UI.Controls.Grid
{
    // The view data as its own service provider: the row expansion events it raises (ExpandRow/CollapseRow).
    public partial class ViewData : System.IServiceProvider, IRowHierarchyStateChangeEvents
    {
        public event System.EventHandler<RowHierarchyStateChangeEventArgs> Expanded;
        public event System.EventHandler<RowHierarchyStateChangeEventArgs> Collapsed;

        public object GetService(System.Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
    }
}
