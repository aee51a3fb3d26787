namespace Siemens.Welrator.FunctionCharts.TrendWatchModel
{
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Automation.ObjectFrame.Private;

    /// <summary>The base type of trend views and watch tables.</summary>
    internal static class TrendWatchBaseData
    {
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5247018);
    }

    /// <summary>A watch table and its entries.</summary>
    internal static class WatchTableData
    {
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5247019);

        public static readonly RelationId WatchEntries = GeneratedCodeHelper.CreateRelationId(5251148);
    }

    /// <summary>An entry of a watch table.</summary>
    internal static class WatchEntryData
    {
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5247020);
    }
}
