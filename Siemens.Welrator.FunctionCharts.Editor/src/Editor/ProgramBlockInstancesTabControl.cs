/*
 * Defines the block instances tab: the constructor only sets the tab folder name and a caption
 * read from a multi-language resource keyed by this class's type, and all behavior comes from
 * TabControlBase.
 */
using Siemens.Automation.FrameApplication;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// It is tab control for Block Instances.
    /// </summary>
    sealed internal class ProgramBlockInstancesTabControl : TabControlBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ProgramBlockInstancesTabControl()
            : base()
        {
            this.TabFolderName = "BlockInstancesTab";
            this.PaletteCaption = new MultiLanguageString("HeadingPannelBlockInstances", typeof(ProgramBlockInstancesTabControl));
        }
    }
}
