/*
 * Removes the CheckBoxes and StateImageList properties from those the designer exposes for its
 * control.
 */
using System.Collections;
using System.Windows.Forms.Design;
namespace Siemens.Automation.Edd.BaseUI.Controls.SubControls
{
	public class TriStateTreeViewDesigner : ControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			properties.Remove("CheckBoxes");
			properties.Remove("StateImageList");
		}
	}
}
