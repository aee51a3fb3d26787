using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorLogic;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Editor  Platform Goto Target Interface for ESEditor internal usage
    /// </summary>
    internal interface IGotoTarget : IView
    {
        /// <summary>
        /// Goto specified object
        /// </summary>
        /// <param Name="obj">object destination for goto command</param>
        void Goto(object obj);

        /// <summary>
        /// Gets the name of the editor view for which the target was
        /// created.
        /// </summary>
        /// <returns>Name of the editor view.</returns>
        string GetViewName();

        /// <summary>
        /// Platform eindeutige Id des ESEditors der fuer das Projekt auf geoeffnet ist,an dessen Domain dieses 
        /// EsGotoTarget haengt
        /// </summary>
        string EditorInstanceId { get; set; }
    }

    /// <summary>
    /// The values are set explicitly, so they stay stable as numbers. Renumbering or reusing one
    /// changes what any stored number maps to.
    /// </summary>
    public enum SettingsEntryId
    {
        ViewId = 0,
        PropertyPage = 1,
        PropertyViewControl = 2,
        DomainGrid = 3,
    }
}
