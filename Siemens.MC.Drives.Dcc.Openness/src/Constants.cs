using System;

namespace Siemens.MC.Drives.Dcc.Openness
{
    /// <summary>
    /// The values are const, so the compiler copies them into every place of use; a change only
    /// takes effect in code that is rebuilt.
    /// </summary>
    internal static class Constants
    {
        #region Constants

        /// <summary>
        /// The identifier for the dcc container information in the copy buffer, which is stored by the openness framework.
        /// </summary>
        public const string s_DccContainerIdentifier = "DriveControlChartContainer";

        /// <summary>
        /// The identifier for the dcc import results container information in the copy buffer containing all remapped parameter numbers, which is stored by the openness framework.
        /// </summary>
        public const string s_ImportResultRemappedParametersIdentifier = "RemappedParameterNumbers";

        /// <summary>
        /// The base name of DCC roles.
        /// </summary>
        public const string s_CommonRoleName = "Name";

        /// <summary>
        /// The common role name of the comment.
        /// </summary>
        public const string s_CommonRoleComment = "Comment";

        /// <summary>
        /// The role property name to get the Generic Inputs of a block.
        /// </summary>
        public const string s_BlockRoleGenericPinCount = "GenericInputsNumber";


        /// <summary>
        /// The role property name to get the X location of a chart block.
        /// </summary>
        public const string s_StatementPositionX = "PositionX";

        /// <summary>
        /// The role property name to get the Y location of a chart block.
        /// </summary>
        public const string s_StatementPositionY = "PositionY";

        /// <summary>
        /// The role property name to get the partition of a chart block.
        /// </summary>
        public const string s_StatementPartition = "Partition";

        /// <summary>
        /// The name of the data in the PinValue role.
        /// </summary>
        public const string s_PinRoleValue = "Value";

        /// <summary>
        /// The name of the data in the PinValue role.
        /// </summary>
        public const string s_PinRoleUnit = "Unit";

        /// <summary>
        /// The name of the data in the PinValue role.
        /// </summary>
        public const string s_PinRoleIsInvisible = "Invisible";

        /// <summary>
        /// The name of the data in the PinValue role.
        /// </summary>
        public const string s_PinRoleIsForTest = "ForTest";


        /// <summary>
        /// The name of the data in the DCC parameter role, 
        /// which is used in a block pin.
        /// </summary>
        public const string s_ParameterNumber = "ParameterNumber";

        /// <summary>
        /// The name of the data in the DCC parameter role,
        /// which is used in a block pin, when the pin type is
        /// a ParameterArray.
        /// </summary>
        public const string s_ParameterArrayIndex = "ArrayIndex";

        /// <summary>
        /// The name of the data in the DCC parameter role, which indicates
        /// whether the parameter is a sink.
        /// </summary>
        public const string s_AttributeIsSink = "IsSink";

        /// <summary>
        /// The name of the data in the DCC parameter role, 
        /// which is used in a block pin.
        /// </summary>
        public const string s_AttributeIsSignal = "IsSignal";

        /// <summary>
        /// The name of the data in the DCC parameter role,
        /// which indicates whether a parameter is an input.
        /// </summary>
        public const string s_AttributeIsInput = "IsInput";

        /// <summary>
        /// The name of the data in the DCC parameter role,
        /// which contains the text used in the OM interconnection editor to show to
        /// the user. If the property is not set, "ParameterNo. xxx" is printed by 
        /// default.
        /// </summary>
        public const string s_AttributeParameterText = "ParameterText";


        /// <summary>
        /// The name of the data in the DCC library file name role,
        /// which is a used for the library reference file names.
        /// </summary>
        public const string s_DcbLibraryName = "LibraryName";

        /// <summary>
        /// The name of the data in the DCC library file name role,
        /// which is a used for the library version.
        /// </summary>
        public const string s_DcbLibraryVersion = "Version";

        /// <summary>
        /// The name of the data in the block scaling role,
        /// which is used for HorizontalSheets.
        /// </summary>
        public const string s_AttributeHorizontalSheets = "HorizontalSheets";

        /// <summary>
        /// The name of the data in the block scaling role,
        /// which is used for VerticalSheets.
        /// </summary>
        public const string s_AttributeVerticalSheets = "VerticalSheets";

        /// <summary>
        /// A common string for role properties, that are not required by EOM-BLMO.
        /// </summary>
        internal const string s_NotRequiredString = "Not required by EOM-BLMO!";
        #endregion Constants


        #region Roles

        /// <summary>
        /// The RoleProvider handling identification of all DCC-related objects when the user is
        /// "Derived Content Library Creation" (a.k.a "Drive Control Library Creation").
        /// </summary>
        internal const string s_RoleProviderDlc = "Siemens.MC.Drives.Dcc.Openness.RoleProviderDlc";
        #endregion Roles


        #region Working contexts

        // provided by Security/Framework
        internal const string s_ViewWorkingContextDlc = "Siemens.Automation.Openness.Services.ViewWorkingContext";
        #endregion Working contexts


        #region Licensing

        /// <summary>
        /// Used as a feedback id string; a misspelling here is not caught by the compiler.
        /// </summary>
        internal const string s_LicenseNotFoundFeedbackId = "AlmLicenseNotFound";
        #endregion Licensing


        /// <summary>
        /// Full type names are held as strings; renaming or moving the named types does not update
        /// them.
        /// </summary>
        internal const string s_ChartRoleBrowsableTypeName =           "Siemens.MC.Drives.Dcc.Openness.Roles.DriveControlChartRole";
        /// <summary>
        /// Keep this in step with the chart role name above; both follow the same namespace.
        /// </summary>
        internal const string s_ChartContainerRoleBrowsableTypeName =  "Siemens.MC.Drives.Dcc.Openness.Roles.DriveControlChartContainerRole";
        /// <summary>
        /// The namespace in this name is the same one IDccRole imports for IAttribute.
        /// </summary>
        internal const string s_IAttributeProvider =                    "Siemens.Automation.Openness.ObjectModel.IAttributeProvider";


        #region Commands

        /// <summary>
        /// Each command name carries a prefix before the dot; most here use Openness, but the
        /// delete command below uses Common.
        /// </summary>
        internal const string s_OpennessImport =                "Openness.Import";
        internal const string s_OpennessExport =                "Openness.Export";
        /// <summary>
        /// The command string says ImportDcbLibrary, which is longer than the constant name.
        /// </summary>
        internal const string s_OpennessImportLibrary =         "Openness.ImportDcbLibrary";
        /// <summary>
        /// This command and GetRunSequence further down are separate commands with different
        /// strings.
        /// </summary>
        internal const string s_OpennessGetChartSequence =      "Openness.GetChartSequence";
        /// <summary>
        /// Uses the Common prefix rather than Openness, unlike its neighbours.
        /// </summary>
        internal const string s_CommonDelete =                          "Common.Delete";
        /// <summary>
        /// This command and FunctionCharts.OptimizeChart below are distinct command strings.
        /// </summary>
        internal const string s_OpennessOptimizeRunSequence =   "Openness.OptimizeRunSequence";
        internal const string s_OpennessSetAsPredecessor =      "Openness.SetAsPredecessor";
        /// <summary>
        /// The command string is Openness.Publish; the longer constant name is not part of it.
        /// </summary>
        internal const string s_OpennessPublishAsParameter =    "Openness.Publish";
        internal const string s_OpennessUnpublish =             "Openness.Unpublish";
        internal const string s_OpennessConnect =               "Openness.Connect";
        /// <summary>
        /// The word here is RuntimeSequence, while the neighbouring commands use RunSequence.
        /// </summary>
        internal const string s_OpennessMoveInRuntimeSequence = "Openness.MoveInRuntimeSequence";
        internal const string s_OpennessGetRunSequence =        "Openness.GetRunSequence";
        internal const string s_OpennessShowDccEditor =         "Openness.ShowDccEditor";

        /// <summary>
        /// These two use the FunctionCharts prefix and form their own group apart from the Openness
        /// commands.
        /// </summary>
        internal const string s_CfcOptimizeChart =              "FunctionCharts.OptimizeChart";
        /// <summary>
        /// The value is SetInsertPosition, not a name that matches the constant.
        /// </summary>
        internal const string s_CfcSetPredecessor =             "FunctionCharts.SetInsertPosition";
        #endregion Commands


        #region Command Arguments

        /// <summary>
        /// Argument keys share values with role property names, such as "Name" and "Value". The
        /// constants are separate, so changing one does not change the other.
        /// </summary>
        internal const string s_CommandArgumentKeyParameters =  "Parameters";
        /// <summary>
        /// Same value as s_CommonRoleName, but kept as its own constant.
        /// </summary>
        internal const string s_CommandArgumentKeyName =        "Name";
        /// <summary>
        /// Same value as s_PinRoleValue; each constant must be changed on its own.
        /// </summary>
        internal const string s_CommandArgumentKeyValue =       "Value";
        internal const string s_CommandArgumentAggregationName =     "AggregationName";
        internal const string s_CommandArgumentInitializer =    "Initializer";
        /// <summary>
        /// This key and those after it, up to partner, are lower case, unlike the PascalCase keys
        /// above.
        /// </summary>
        internal const string s_CommandParameterPath =          "path";
        /// <summary>
        /// Written in camel case, unlike the PascalCase keys above.
        /// </summary>
        internal const string s_CommandParameterImportOptions = "importOptions";
        internal const string s_CommandArgumentKeySetAsBico =   "setAsBico";
        internal const string s_CommandArgumentKeyParameterNumber = "parameterNumber";
        internal const string s_CommandArgumentKeyIndex = "index";
        internal const string s_CommandArgumentKeyPartner =     "partner";

        internal const string s_OpennessBlockTypeInitializerName = "BlockType";
        /// <summary>
        /// Same value as s_DcbLibraryName, but kept as a separate initializer name.
        /// </summary>
        internal const string s_OpennessBlockTypeLibraryInitializerName = "LibraryName";
        #endregion Command Arguments


        #region Relations

        /// <summary>
        /// The name of the Relation corresponding to the parent object, which might currently either
        /// be a library or subchart object or may not exist at all.
        /// </summary>
        internal const string s_ParentRelationName = "Parent";

        /// <summary>
        /// The name of the Relation corresponding to the charts of a library or subchart object, which
        /// might currently either be a library or subchart object or may not exist at all.
        /// </summary>
        internal const string s_ChartsRelationName = "Charts";

        /// <summary>
        /// The name of the Relation corresponding to the blocks of a chart object, which
        /// might currently either be a library or subchart object or may not exist at all.
        /// </summary>
        internal const string s_BlocksRelationName = "Blocks";

        /// <summary>
        /// The name of the Relation corresponding to the subcharts of a block, which might
        /// currently either be a library or subchart object or may not exist at all.
        /// </summary>
        internal const string s_SubchartsRelationName = "Subcharts";

        /// <summary>
        /// The name of the Relation corresponding to the pins of a block, which might currently
        /// either be a library or subchart object or may not exist at all.
        /// </summary>
        internal const string s_PinsRelationName = "Pins";

        /// <summary>
        /// The name of the Relation corresponding to the connections of a pin, which might 
        /// currently either be a library or subchart object or may not exist at all.
        /// </summary>
        internal const string s_ConnectionsRelationName = "Connections";

        /// <summary>
        /// The name of the Relation between a pin connection and its source.
        /// </summary>
        internal const string s_SourceRelationName = "Source";

        /// <summary>
        /// The name of the Relation between a pin connection and its sink.
        /// </summary>
        internal const string s_SinkRelationName = "Sink";

        /// <summary>
        /// The name of the Relation corresponding to the chart containers of an Interconnection domain object.
        /// </summary>
        internal const string s_DccChartContainerRelationName = "Siemens.MC.Drives.Dcc.Openness.DccChartContainer";

        /// <summary>
        /// The name of the Relation corresponding to the parameter of a parameter block object, which
        /// might currently either be a library or subchart object or may not exist at all.
        /// </summary>
        internal const string s_ParameterRelationName = "Parameter";

        /// <summary>
        /// The name of the Relation corresponding to the parameter of a drive parameter block object, which
        /// might currently either be a library or subchart object or may not exist at all.
        /// </summary>
        internal const string s_DriveParameterRelationName = "DriveParameter";

        /// <summary>
        /// The name of the Relation corresponding to the DCB libraries.
        /// </summary>
        internal const string s_DcbLibrariesRelationName = "DcbLibraries";

        /// <summary>
        /// The name of the Relation between a page and its partitions.
        /// </summary>
        internal const string s_PartitionsRelationName = "Partitions";

        #endregion Relations
    }
}
