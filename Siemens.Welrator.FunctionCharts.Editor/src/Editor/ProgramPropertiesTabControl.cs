/*
 * Defines the properties tab: the constructor assigns the folder name and a caption from a
 * multi-language resource tied to this class's type, and TabControlBase supplies the rest.
 */
using Siemens.Automation.FrameApplication;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// It is tab control for properties.
    /// </summary>
    sealed internal class ProgramPropertiesTabControl : TabControlBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ProgramPropertiesTabControl()
            : base()
        {
            this.TabFolderName = "PropertiesTab";
            this.PaletteCaption = new MultiLanguageString("HeadingPannelProperties", typeof(ProgramPropertiesTabControl));
        }
    }
}
