using System.ComponentModel;
using System.Windows.Forms;

using Siemens.Automation.UI.Controls;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor;

namespace Siemens.Welrator.FunctionCharts.Editor
{
	/// <summary>
	/// Summary description for PaletteUsedInstructions.
	/// </summary>
	internal class PaletteUsedInstructions : PaletteInstructionsBase
	{
		private Siemens.Automation.UI.Controls.Label Caption;

		public PaletteUsedInstructions()
		{
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(PaletteUsedInstructions));

            Caption = new Siemens.Automation.UI.Controls.Label();

            resourceManager.ApplyResources(this.Caption, "Caption");

            base.InitializeComponent();
            this.UserControl.Name = "PaletteUsed";
        }
		/// <summary>
		/// Lists only blocks already used in the chart. It is fetched once, on the first Init after
		/// an editor is attached.
		/// </summary>
		protected override Siemens.Welrator.FunctionCharts.Editor.Interfaces.ICatalogCollection GetCatalogEntries() {
			return Editor.ChartLogic.GetUsedElements();
		}
    }
}
