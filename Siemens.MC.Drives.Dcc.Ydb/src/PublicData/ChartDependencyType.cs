#region Using directives

using Siemens.MC.Drives.Dcc.Common.Tools;
#endregion

namespace Siemens.MC.Drives.Dcc.Ydb.PublicData
{
    /// <summary>
    /// Dependency Information for DCC Charts.
    /// </summary>
    public enum ChartDependencyType
    {
        /// <summary>
        /// Members after DependencyNone take the implicit values 1 to 3, so inserting or reordering
        /// members changes them.
        /// </summary>
        DependencyNone = 0, // No dependency specified.
        DependencyInstances, // Chart depends on some instances.
        DependencyRtgroups, // Chart depends On SubRuntimeGroups
        DependencyConnections, // Chart depends on some connections.
        // CompileLogic's names: the creation file depends on the groups file, the connection file on the creation file
        SectionOrderChangeOrCompileSettingsChange = DependencyRtgroups,
        ConnectionChangeOrPublicVariableChange = DependencyInstances,
    }
}
