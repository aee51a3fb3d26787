namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    /// <summary>
    /// Defines the constant names of specififc custom attributes.
    /// </summary>
    public static class SinamicsTargetAttributes
    {
        /// <summary>
        /// Attribute to mark instances are used by DccMapping component
        /// </summary>
        public static readonly string s_InstanceGuid = "InstanceGuid";

        /// <summary>
        /// Name of the target attribute for the Dcc name.
        /// </summary> 
        public const string s_DccName = "Dcc.Name";

        /// <summary>
        /// Stored in external variable representation. A value can be either "BICO" or "CIC".
        /// </summary>
        public static readonly string s_ExtVarConnectionType = "ConnectionTypeBIorCI";

        /// <summary>
        /// Stored in external variable representation, takes the presentation from UptList
        /// </summary>
        public static readonly string s_ExtVarParameterNumber = "ExtVarParameterNumber";

        /// <summary>
        /// Stored in external variable representation, takes the presentation from UptList
        /// </summary>
        public static readonly string s_ExtVarParameterText = "ExtVarParameterText";

        /// <summary>
        /// Stored in external variable representation, takes the presentation from UptList
        /// </summary>
        public static readonly string s_ExtVarHeaderParameterText = "ExtVarHeaderParameterText";

        /// <summary>
        /// Stored in external variable representation, tells if the represented parameter is an array
        /// </summary>
        public static readonly string s_ExtVarIsArray = "ExtVarIsArray";

        /// <summary>
        /// Stored in external variable representation, denotes the index of the represented parameter array
        /// </summary>
        public static readonly string s_ExtVarArrayIndex = "ExtVarArrayIndex";

        /// <summary>
        /// Stored in external variable, is this parameterschould be handled as bit index type.
        /// </summary>
        public static readonly string s_ExtVarIsBitIndexed = "ExtVarIsBitIndexed";

        /// <summary>
        /// Stored in external variable, the bit index of the represented parameter.
        /// </summary>
        public static readonly string s_ExtVarBitIndex = "ExtVarBitIndex";

        /// <summary>
        /// Stored in external variable representation, self drive object flag
        /// </summary>
        public static readonly string s_ExtVarIsSelfDriveObject = "ExtVarIsSelfDriveObject";

        /// <summary>
        /// Stored in external variable representation, DriveObjectId
        /// </summary>
        public static readonly string s_ExtVarDriveObjectId = "ExtVarDriveObjectId";

        /// <summary>
        /// Is it a reference to parameters where the text will be placed (not textual)
        /// </summary>
        public static readonly string s_ExtVarIsTextualReference = "ExtVarIsTextualReference";

        /// <summary>
        /// Stored in external variable representation, specific for bit-indexed headers, tells of the header is a bitfield (bitfield containing scaling info is not handled like that)
        /// </summary>
        public static readonly string s_ExtVarHeaderIsBitfield = "ExtVarHeaderIsBitfield";

        /// <summary>
        /// Stored in external variable representation, specific for bit-indexed headers, tells if the reference should identify it as array
        /// </summary>
        public static readonly string s_ExtVarHeaderIsArray = "ExtVarHeaderIsArray";

        /// <summary>
        /// Stored in external variable representation, the ACX type of the represented parameter.
        /// </summary>
        public static readonly string s_ExtVarAcxDataType = "ExtVarAcxDataType";

        /// <summary>
        /// Stored in external variable representation, to be able to handle CCom& values also as floats
        /// </summary>
        public static readonly string s_ExtVarConnectableIntAsFloat = "ExtVarConnectableIntAsFloat";

        /// <summary>
        /// Stored in external variable representation, takes true value if it needs to be traced in a trace
        /// </summary>
        public static readonly string s_ExtVarTraceable = "ExtVarTraceable";

        /// <summary>
        /// Stored in external variable representation, takes true value if it needs to be input.
        /// </summary>
        public static readonly string s_ExtVarIsInput = "ExtVarIsInput";


        /// <summary>
        /// Stored in the Time Slice, takes the corresponding time slice parameter number 
        /// </summary>
        public static readonly string s_AssocTimeSliceParamNum = "AssocTimeSliceParamNum";
        
        /// <summary>
        /// Stored in the Time Slice, takes the corresponding time slice parameter index (for drive sets)
        /// </summary>
        public static readonly string s_AssocTimeSliceParamIdx = "AssocTimeSliceParamIdx";        
        
        /// <summary>
        /// Stored in the external variable, it takes the Time Slice Id on which the block is inserted
        /// </summary>
        public static readonly string s_RunsInTimeSliceId = "RunsInTimeSliceId";


        /// <summary>
        /// True, if variable shall be handled as if it was a valid "parameter" ("I/O variable") in a valid block type xml for target layer.
        /// </summary>
        public const string s_IsValidParameter = "IsValidParameter";

        /// <summary>
        /// true, if IO variable published
        /// </summary>
        public const string s_Published = "Published";

        /// <summary>
        /// Stored in io variable, corresponding parameter number
        /// </summary>
        public const string s_ParameterNumber = "ParameterNumber";

        /// <summary>
        /// Name of the target attribute for parameter text (or variants of parameter numbering).
        /// It shall be the units table text of the corresponding parameter.
        /// </summary>
        public const string s_ParameterText = "ParameterText";

        /// <summary>
        /// True, if io variable is BICO
        /// </summary>
        public const string s_IsBico = "IsBico";

        /// <summary>
        /// Default value of a parameter
        /// </summary>
        public const string s_DefaultValue = "DefaultValue";
        /// <summary>
        /// Name of the target attribute for saved value of a parameter
        /// </summary>
        public const string s_SavedValue = "SavedValue";
        
        /// <summary>
        /// Name of the target attribute for min value of a parameter
        /// </summary>
        public const string s_AssignedParamMinValue = "ParamMinValue";

        /// <summary>
        /// Name of the target attribute for max value of a parameter
        /// </summary>
        public const string s_AssignedParamMaxValue = "ParamMaxValue";
        
        
        /// <summary>
        /// Value of the spare parameter
        /// </summary>
        public const string s_ParameterSpareValue = "ParameterSpareValue";


        /// <summary>
        /// Guid of the Dcc part of the drive object
        /// </summary>
        public const string s_DriveObjectDccPartGuid = "DriveObjectDccPartGuid";
        /// <summary>
        /// Name of the target attribute for chart Id
        /// </summary> 
        public const string s_ChartId = "DccChartId";

        /// <summary>
        /// Denotes that the chart is copying
        /// </summary>
        public const string s_ChartIsCopying = "ChartIsCopying";

        /// <summary>
        /// Name of the target attribute for parameter Guid
        /// </summary>
        public const string s_ParameterGuid = "ParameterGuid";

        /// <summary>
        /// Name of the target attribute for chart id array: Set the same value for each block in a chart by chart id
        /// </summary>
        public const string s_ChartIdArray = "ChartIdArray";

        /// <summary>
        /// Name of the target attribute for partition id and text. Set the target attributes of each TimeplanConfigEntry
        /// </summary>
        public const string s_TimeSliceIdsAndText = "TimeSliceIdsTexts";

        /// <summary>
        /// Name of attribute contains the address in SCL for this variable member
        /// </summary>
        public const string s_VariableRootBlockAddress = "DccBlockAddress";

        /// <summary>
        /// Denotes that the block is copying
        /// </summary>
        public const string s_BlockIsCopying = "BlockIsCopying";

        /// <summary>
        /// Textblock id
        /// </summary>
        public const string s_TextblockId = "TextblockId";

        /// <summary>
        /// Function block type id
        /// </summary>
        public const string s_FunctionBlockTypeId = "DccBlockTypeId";

        /// <summary>
        /// Target attribute for function block type xml
        /// </summary>
        public const string s_FunctionBlockTypeXml = "DccBlockTypeXml";

        /// <summary>
        /// Lib name in system language of block type
        /// </summary>
        public const string s_FunctionBlockLibraryName = "LibraryName";

        /// <summary>
        /// Target attribute for function block Retain memory size
        /// </summary>
        public const string s_FunctionBlockRetainMemorySize = "RetainMemorySize";

        /// <summary>
        /// Function block is online insertable
        /// </summary>
        public const string s_FunctionBlockIsOnlineInsertable = "IsOnlineInsertable";

        /// <summary>
        /// Lib display name in system language of block type
        /// </summary>
        public const string s_FunctionBlockLibraryDisplayName = "LibraryDisplayName";

        /// <summary>
        /// Target attribute of library guid of block
        /// </summary>
        public const string s_FunctionBlockLibraryGuid = "LibraryGuid";

        /// <summary>
        /// Id of the variable member
        /// </summary>
        public const string s_VariableMemberId = "DccPinId";

        /// <summary>
        /// Min val
        /// </summary>
        public const string s_MinimumValue = "MinimumValue";

        /// <summary>
        /// Max val
        /// </summary>
        public const string s_MaximumValue = "MaximumValue";

        /// <summary>
        /// Default value of io variable
        /// </summary>
        public const string s_IOVariableDefaultValue = "DccPinDefaultValue";

        /// <summary>
        /// Data type of io variable
        /// </summary>
        public const string s_IOVariableDataType = "DccPinDataType";

        /// <summary>
        /// array of pin to block mapping in sd format
        /// </summary>
        public const string s_BlockAddressArray = "BlockAddressArray";

        /// <summary>
        /// stored last free block number
        /// </summary>
        public const string s_LastFreeBlockAddress = "LastFreeBlockAddress";

        /// <summary>
        /// stored next free block number
        /// </summary>
        public const string s_NextFreeBlockAddress = "NextFreeBlockAddress";
    }
}
