using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// The values a know-how protected chart shows in place of its own.
    /// </summary>
    internal static class AutomationProtection
    {
        public static object Read => PropertyResource.GetString("ControlTextChartIsProtected");
    }
}
