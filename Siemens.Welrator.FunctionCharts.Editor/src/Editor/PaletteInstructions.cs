using System.ComponentModel;
using System.Windows.Forms;

using Siemens.Automation.UI.Controls;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor;

namespace Siemens.Welrator.FunctionCharts.Editor
{
	/// <summary>
	/// Summary description for PaletteInstructions.
	/// </summary>
	internal class PaletteInstructions : PaletteInstructionsBase
	{
		private Siemens.Automation.UI.Controls.Label Caption;

		public PaletteInstructions()
		{
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(PaletteInstructions));

            Caption = new Siemens.Automation.UI.Controls.Label();

            resourceManager.ApplyResources(this.Caption, "Caption");

            base.InitializeComponent();

            this.UserControl.Name = "PaletteInstructions";
        }
		/// <summary>
		/// Supplies every available block from the chart logic catalog. The base Init fetches it
		/// only once, on its first run with an editor attached, and reuses it until Dispose.
		/// </summary>
		protected override Siemens.Welrator.FunctionCharts.Editor.Interfaces.ICatalogCollection GetCatalogEntries() {
			return Editor.ChartLogic.GetCatalog();
		}
    }
}
