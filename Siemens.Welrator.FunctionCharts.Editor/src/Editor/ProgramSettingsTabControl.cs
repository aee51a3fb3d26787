/*
 * Defines the settings tab: the constructor sets the tab folder name and a caption from a
 * multi-language resource keyed by this class's type, and TabControlBase provides the rest.
 */
using Siemens.Automation.FrameApplication;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// It is tab control for settings.
    /// </summary>
    sealed internal class ProgramSettingsTabControl : TabControlBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ProgramSettingsTabControl()
            : base()
        {
            this.TabFolderName = "SettingsTab";
            this.PaletteCaption = new MultiLanguageString("HeadingPannelSettings", typeof(ProgramSettingsTabControl));
        }
    }
}
