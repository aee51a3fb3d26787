/*
 * Provides a palette whose view is an SfcPanel built from the attached editor's ChartLogic. Init
 * always returns true. CreateViewControl reads Editor.ChartLogic directly, so an editor must be
 * attached before the view is created.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Siemens.Automation.UI.Controls;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor;

namespace Siemens.Welrator.FunctionCharts.Editor
{
	/// <summary>
	/// Summary description for PaletteSfcState.
	/// </summary>
	internal class PaletteSfcState : PaletteBase
	{
		public PaletteSfcState()
		{
		}

        protected override bool Init()
        {
            return true;
        }

		#region Windows Form Designer generated code
        protected override Siemens.Automation.UI.Controls.UserControl CreateViewControl(bool isVisible)
		{
            base.UserControl = (Siemens.Automation.UI.Controls.UserControl)new SfcPanel(this.Editor.ChartLogic);

            UserControl.SuspendLayout();
			UserControl.ResumeLayout(false);

            return base.UserControl;
        }
		#endregion
	}
}
