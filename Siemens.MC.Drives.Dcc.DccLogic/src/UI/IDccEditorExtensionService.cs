using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;

namespace Siemens.MC.Drives.Dcc.DccLogic.UI
{
    /// <summary>
    /// The DCC side of the chart editor (context menus, caption); closes a chart's editor.
    /// </summary>
    internal interface IDccEditorExtensionService
    {
        void CloseEditor(UChart uChart);
    }
}
