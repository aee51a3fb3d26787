/*
 * Sets up a tab control for the program statistics panel: at construction it gives its tabs the
 * folder name "StatisticsTab" and a localized palette caption looked up by resource key.
 */
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Specialization of TabControlBase for Program Statistics Rollout Browsers
    /// </summary>
    sealed class ProgramStatisticsTabControl : TabControlBase
    {
        #region construction
        public ProgramStatisticsTabControl()
            : base()
        {
            TabFolderName = "StatisticsTab";
            PaletteCaption = new MultiLanguageString("HeadingPannelStatistics", typeof(ProgramStatisticsTabControl));
        }
        #endregion construction
    }
}
