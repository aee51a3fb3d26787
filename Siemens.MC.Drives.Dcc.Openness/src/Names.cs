namespace Siemens.MC.Drives.Dcc.Openness
{
    // The names the roles answer to under the names they are looked up by; the strings are those of
    // Constants.

    /// <summary>Property names of the chart editor's objects as the API exposes them.</summary>
    internal static class ChartEditorConstants
    {
        internal static class PropertyNames
        {
            internal const string Name = Constants.s_CommonRoleName;
            internal const string Comment = Constants.s_CommonRoleComment;
            internal const string Value = Constants.s_PinRoleValue;
            internal const string IsInput = Constants.s_AttributeIsInput;
            internal const string Unit = Constants.s_PinRoleUnit;
        }
    }

    /// <summary>Relations of a pin role.</summary>
    internal static class RelationNames
    {
        internal const string Connections = Constants.s_ConnectionsRelationName;
        internal const string Parameter = Constants.s_ParameterRelationName;
    }

    /// <summary>Relations of a chart container role to the objects it lists.</summary>
    internal static class DccAsRelatedObjectName
    {
        internal const string s_Charts = Constants.s_ChartsRelationName;
        internal const string s_DcbLibraries = Constants.s_DcbLibrariesRelationName;
    }

    /// <summary>Aggregations a chart container role creates children in.</summary>
    internal static class DccAggregationNames
    {
        internal const string s_Charts = Constants.s_ChartsRelationName;
    }

    /// <summary>Properties of the import result role.</summary>
    internal static class PropertyName
    {
        internal const string s_RemappedParameterNumbers = Constants.s_ImportResultRemappedParametersIdentifier;
    }

    /// <summary>Keys of a pin's parameter definition (its target attributes).</summary>
    internal static class TemplateParameters
    {
        internal static class KeyParameters
        {
            internal const string ParameterNumber = Constants.s_ParameterNumber;
        }
    }
}
