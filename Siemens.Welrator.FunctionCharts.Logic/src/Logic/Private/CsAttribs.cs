/*
 * Gathers 23 string constants, each the prefix FunctionCharts. followed by the member's own name,
 * so code that reads or writes a grid cell or container property uses one spelling. The class has
 * no state or methods, and as const fields the values are copied into each use at compile time.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Property names (column ids) of the trend view and watch table grid rows; the property
    /// containers of curves, axes, trend views and watch entries answer to them.
    /// </summary>
    internal static class CsAttribs
    {
        /// <summary>
        /// All values are distinct, so a new key should follow the same prefix and name pattern to
        /// avoid colliding with an existing one.
        /// </summary>
        public const string Type = "FunctionCharts.Type";
        public const string Comment = "FunctionCharts.Comment";
        public const string SectionType = "FunctionCharts.SectionType";
        public const string LogicalPath = "FunctionCharts.LogicalPath";
        public const string Value = "FunctionCharts.Value";
        public const string Unit = "FunctionCharts.Unit";
        public const string UnitFirstMember = "FunctionCharts.UnitFirstMember";
        public const string OnlineValue = "FunctionCharts.OnlineValue";
        public const string OnlineValueIgnoreForTest = "FunctionCharts.OnlineValueIgnoreForTest";
        public const string OfflineValue = "FunctionCharts.OfflineValue";
        public const string OfflineValueFirstMember = "FunctionCharts.OfflineValueFirstMember";
        public const string ForTest = "FunctionCharts.ForTest";
        public const string ForcingEnabled = "FunctionCharts.ForcingEnabled";
        public const string ForcingActive = "FunctionCharts.ForcingActive";
        public const string ForceValue = "FunctionCharts.ForceValue";
        public const string CycleTime = "FunctionCharts.CycleTime";
        public const string CurveColor = "FunctionCharts.CurveColor";
        public const string Emphasis = "FunctionCharts.Emphasis";
        public const string PointStyle = "FunctionCharts.PointStyle";
        public const string ValueItemType = "FunctionCharts.ValueItemType";
        public const string Position = "FunctionCharts.Position";
        /// <summary>
        /// Min and Max are separate keys, so a range is read or written as two properties.
        /// </summary>
        public const string Min = "FunctionCharts.Min";
        public const string Max = "FunctionCharts.Max";
    }
}
