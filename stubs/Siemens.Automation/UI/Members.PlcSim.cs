// Stand-in for the engineering platform's Siemens.Automation.UI.Controls (outside host): the control a facade binds,
// and the combo box's hover switch (whether it reacts to the mouse resting on it).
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
