using Siemens.Automation.UI.Controls;
using Point = System.Drawing.Point;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.TextualEditor
{
    /// <summary>
    /// The Control Container for holding the TVE Control
    /// Added because ViewCave not able to understand if the IPLIView is loaded
    /// properly when set to VertPanel as the Parent. Also the left splitter is
    /// not visible when we have the TVEControl directly on top of the VertPanel.
    /// It gets overwritten. This is main reason we need a UserControlParent
    /// </summary>
    public class TextualControlContainer : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TextualControlContainer()
        {
        }
    }
}
