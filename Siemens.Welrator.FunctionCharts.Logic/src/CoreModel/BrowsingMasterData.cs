namespace Siemens.Welrator.FunctionCharts.CoreModel
{
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Automation.ObjectFrame.Private;

    /// <summary>
    /// The 'BrowsingInformation' base type whose BrowsingProxy relation (and its inverse,
    /// BrowsingMaster) the masters and proxies of the other CoreModel types derive.
    /// </summary>
    internal static class BrowsingMasterData
    {
        public static readonly TypeId TypeId = GeneratedCodeHelper.CreateTypeId(5246984);

        public static readonly RelationId BrowsingProxy = GeneratedCodeHelper.CreateRelationId(5251073);

        public static class InRelations
        {
            public static readonly RelationId BrowsingMaster = GeneratedCodeHelper.CreateRelationId(5251074);
        }
    }
}
