/*
 * Defines the block types tab: its constructor sets only the folder name and a multi-language
 * caption looked up through this class's type, and everything else is inherited from
 * TabControlBase.
 */
using Siemens.Automation.FrameApplication;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// It is tab control for Block Types.
    /// </summary>
    sealed internal class ProgramBlockTypesTabControl : TabControlBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ProgramBlockTypesTabControl()
            : base()
        {
            this.TabFolderName = "BlockTypesTab";
            this.PaletteCaption = new MultiLanguageString("HeadingPannelBlockTypes", typeof(ProgramBlockTypesTabControl));
        }
    }
}
