// Stand-in for the engineering platform's WinForms control library and windowless framework (Siemens.Automation.UI.Controls,
// outside host): members the FunctionCharts editor UI (056) uses.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Automation.UI.Controls.WindowlessFramework
{
    public partial class UIElement
    {
        /// <summary>The areas, in the element's coordinates, where a tool tip is asked for.</summary>
        public List<Rectangle> ToolTipAreas { get; set; }

        protected void AccessibilityNotifyClients(AccessibleEvents accEvent)
        {
            AccessibilityNotifyClients(accEvent, -1);
        }
    }
}
