namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools
{
    /// <summary>
    /// Contains the constants used in the xml-files.
    /// </summary>
    public static class InternalModelXmlConstants
    {
        #region CommonData and Globs

        /// <summary>Name of the drive objects tag</summary>
        internal const string s_DriveObjects = "DriveObjects";

        /// <summary>Name of the drive object tag</summary>
        internal const string s_DriveObject = "DriveObject";
        
        /// <summary>Attribute name of the drive object name in the drive object tag</summary>
        internal const string s_DriveObjectName = "Name";

        /// <summary>Attribute name of the drive object id in the drive object tag</summary>
        internal const string s_DriveObjectId = "DriveObjectId";

        /// <summary>Attribute name of the drive object type name in the drive object tag</summary>
        internal const string s_DriveObjectTypeName = "DriveObjectTypeName";

        /// <summary>Attribute name of the format version in the GLOBS tag</summary>
        internal const string s_FormatVersion = "FormatVersion";

        /// <summary>Attribute name of the dcc build of the GLOBS tag</summary>
        internal const string s_DccBuild = "DccBuild";

        /// <summary>Attribute name of the cfc build of the GLOBS tag</summary>
        internal const string s_CfcBuild = "CfcBuild";

        /// <summary>
        /// Start tag of the DCC export
        /// 1512 XInclude defined in http://www.w3.org/2001/XInclude is used to reference other xml-files
        /// </summary>
        internal const string s_DccExportDataStartTag = "<DccExportData  xmlns:xi=\"http://www.w3.org/2003/XInclude\">";

        /// <summary>Xml namespace definition for the XInclude url.</summary>
        internal const string s_XmlNamespaceXi = "xmlns:xi";

        /// <summary>1512 XInclude url</summary>
        internal const string s_XIncludeUrl = "http://www.w3.org/2003/XInclude";

        /// <summary>Xml identifier of a xi:include reference</summary>
        internal const string s_XiInclude = "xi:include";

        /// <summary>1512 Relative path used in the href attribute of the xinclude tag</summary>
        internal const string s_Href = "href";
                
        #endregion
        
        /// <summary>Name of the ChartContainer element.</summary>
        internal const string s_ChartContainer = "ChartContainer";

        /// <summary>Name of the Chart element.</summary>
        internal const string s_Chart = "Chart";

        /// <summary>Name of the Name attribute.</summary>
        internal const string s_Name = "Name";

        /// <summary>Attribute name of rootchart tag.</summary>
        internal const string s_IsRootChart = "IsRootChart";

        /// <summary>Attribute name of type tag.</summary>
        internal const string s_Type = "Type";
                
        /// <summary>Attribute name of partnertype tag.</summary>
        internal const string s_PartnerType = "PartnerType";
        
        /// <summary>Element name for comments.</summary>
        internal const string s_Comment = "Comment";

        /// <summary>Attribute name of author tag.</summary>
        internal const string s_Author = "Author";
        
        /// <summary>Attribute name of chartid tag.</summary>
        internal const string s_ChartId = "ChartId";

        /// <summary>Element name of guid tag.</summary>
        internal const string s_Guid = "Guid";

        /// <summary>Element name for body statements.</summary>
        internal const string s_Statements = "OrderedStatements";

        /// <summary>Element name for blocks.</summary>
        internal const string s_Block = "Block";

        /// <summary>Element name for charts.</summary>
        internal const string s_Charts = "Charts";

        /// <summary>Element name for ExternalVariables.</summary>
        internal const string s_ExternalVariable = "ExternalVariable";

        /// <summary>Element name for DccExport.</summary>
        internal const string s_DccExportData = "DccExportData";

        /// <summary>Element name for DCC Export.</summary>
        internal const string s_DccExport = "DCC_Export";

        /// <summary>Element name for CommonData</summary>
        internal const string s_CommonData = "CommonData";

        /// <summary>Element name for Common.</summary>
        internal const string s_Common = "Common";

        /// <summary>Attribute name for XPath expression.</summary>
        internal const string s_XPointer = "xpointer";
        
        /// <summary>File extension of the data file(s)</summary>
        internal const string s_DotXml = ".xml";

        /// <summary>File extension of the dcc file</summary>
        internal const string s_DotDcc = ".dcc";

        /// <summary>Export/Import constant for the file extension of the dcc file.</summary>
        internal const string s_DccFileTypeExtension = ".dcc";

        /// <summary>
        /// Export/Import constant for the filename prefix of the chart data files.
        /// Note: This prefix must be the same as in the DCCSetup.ISS unregister_on_uninstall command.
        /// </summary>
        internal const string s_ChartDataPrefix = "ChartData_";

        /// <summary>
        /// The name of the partitions element
        /// </summary>
        internal const string s_Partitions = "Partitions";

        /// <summary>
        /// The name of the partition element
        /// </summary>
        internal const string s_Partition = "Partition";

        /// <summary>
        /// The name of the location element
        /// </summary>
        internal const string s_Location = "Location";

        /// <summary>
        /// The XPosition element/attribute name.
        /// </summary>
        internal const string s_XPosition = "X";

        /// <summary>
        /// The YPosition element/attribute name.
        /// </summary>
        internal const string s_YPosition = "Y";

        /// <summary>
        /// The partition id element/attribute name.
        /// </summary>
        internal const string s_PartitionId = "PartitionId";

        /// <summary>
        /// The name of the groups element
        /// </summary>
        internal const string s_Groups = "Groups";

        /// <summary>
        /// The name of the group element
        /// </summary>
        internal const string s_Group = "Group";

        /// <summary>
        /// The name of the pnv folders element
        /// </summary>
        internal const string s_PnvFolders = "PnvFolders";
        
        /// <summary>
        /// The chart layout element name
        /// </summary>
        internal const string s_ChartLayout = "ChartLayout";

        /// <summary>
        /// The chart layout name
        /// </summary>
        internal const string s_PageSize = "PageSize";

        /// <summary>
        /// The chart layout name
        /// </summary>
        internal const string s_Columns = "Columns";

        /// <summary>
        /// The chart layout name
        /// </summary>
        internal const string s_Rows = "Rows";

        /// <summary>
        /// The chart layout name
        /// </summary>
        internal const string s_MarginMode = "MarginMode";

        /// <summary>
        /// The chart layout name
        /// </summary>
        internal const string s_MarginSize = "MarginSize";

        /// <summary>
        /// The chart layout name
        /// </summary>
        internal const string s_MarginLines = "MarginLines";

        /// <summary>
        /// The block element name
        /// </summary>
        internal const string s_Size = "Size";

        /// <summary>
        /// The block element name
        /// </summary>
        internal const string s_Width = "Width";

        /// <summary>
        /// The block element name
        /// </summary>
        internal const string s_Height = "Height";

        /// <summary>
        /// The text block element name
        /// </summary>
        internal const string s_TextBlock = "TextBlock";

        /// <summary>
        /// The text blocks
        /// </summary>
        internal const string s_TextBlocks = "TextBlocks";

        /// <summary>
        /// The font
        /// </summary>
        internal const string s_Font = "Font";

        /// <summary>
        /// The font size
        /// </summary>
        internal const string s_FontSize = "FontSize";

        /// <summary>
        /// The text color
        /// </summary>
        internal const string s_TextColor = "TextColor";

        /// <summary>
        /// The back color
        /// </summary>
        internal const string s_BackColor = "BackColor";

        /// <summary>
        /// The line color
        /// </summary>
        internal const string s_LineColor = "LineColor";

        /// <summary>
        /// The line width
        /// </summary>
        internal const string s_LineWidth = "LineWidth";

        /// <summary>
        /// The alignment
        /// </summary>
        internal const string s_Alignment = "Alignment";

        /// <summary>
        /// The auto wrap
        /// </summary>
        internal const string s_AutoWrap = "AutoWrap";

        /// <summary>
        /// The background
        /// </summary>
        internal const string s_Background = "Background";

        /// <summary>
        /// The wallpaper
        /// </summary>
        internal const string s_Wallpaper = "Wallpaper";

        /// <summary>
        /// The wallpaper gamma
        /// </summary>
        internal const string s_WallpaperGamma = "WallpaperGamma";

        /// <summary>
        /// The pins element name
        /// </summary>
        internal const string s_Pins = "Pins";

        /// <summary>
        /// The pin element name
        /// </summary>
        internal const string s_Pin = "Pin";

        /// <summary>
        /// The pin element name
        /// </summary>
        internal const string s_PIN = "PIN";

        /// <summary>
        /// The pin type element/attribute name.
        /// </summary>
        internal const string s_PinType = "PinType";

        /// <summary>
        /// The pin for test element/attribute name.
        /// </summary>
        internal const string s_ForTest = "ForTest";

        /// <summary>
        /// The generic pin unit element/attribute name.
        /// </summary>
        internal const string s_Unit = "Unit";

        /// <summary>
        /// The generic pin element/attribute name.
        /// </summary>
        internal const string s_IsGeneric = "IsGeneric";

        /// <summary>
        /// The generic pin element/attribute name.
        /// </summary>
        internal const string s_GenericCFC = "GenericCFC";

        /// <summary>
        /// The valid values element name
        /// </summary>
        internal const string s_ValidValues = "ValidValues";

        /// <summary>
        /// The min value element/attribute name.
        /// </summary>
        internal const string s_Min = "Min";

        /// <summary>
        /// The max value element/attribute name.
        /// </summary>
        internal const string s_Max = "Max";
        
        /// <summary>
        /// Attribute name of invisible tag of a PIN.
        /// </summary>
        internal const string s_IsInvisible = "IsInvisible";

        /// <summary>
        /// The chart interface direction in, out, inout
        /// </summary>
        internal const string s_Direction = "Direction";

        /// <summary>
        /// The parameterizable attribute of a chart interface
        /// </summary>
        internal const string s_Parameterizable = "Parameterizable";

        /// <summary>
        /// The chart interface element
        /// </summary>
        internal const string s_ChartInterface = "ChartInterface";

        /// <summary>
        /// The chart interface element
        /// </summary>
        internal const string s_ChartInterfaces = "ChartInterfaces";

        /// <summary>Element name of drive parameter sinks and sources.</summary>
        internal const string s_BicoReference = "BicoReference";

        /// <summary>Element name of knowhow protected bico sinks and sources.</summary>
        internal const string s_KhpBicoReference = "KhpBicoReference";

        /// <summary>Element name of DriveParameter, Sink, Source, Pin and Block data types.</summary>
        internal const string s_Datatype = "Datatype";


        
        /// <summary>Element name for user defined attributes.</summary>
        internal const string s_UdaList = "UDALIST";

        /// <summary>Element name for a single user defined attribute.</summary>
        internal const string s_Uda = "UDA";

        /// <summary>Attribute name for the key of a user defined attribute.</summary>
        internal const string s_UdaKey = "Key";

        /// <summary>
        /// Element name for visible S7 interface.
        /// </summary>
        internal const string s_InterfaceVisible = "S7_visible";

        /// <summary>
        /// Element name for unit S7 interface.
        /// </summary>
        internal const string s_InterfaceUnit = "S7_unit";

        /// <summary>
        /// Element name for for-test S7 interface.
        /// </summary>
        internal const string s_InterfaceForTest = "S7_dynamic";

        /// <summary>
        /// Element name for is-Parameterizable S7 interface.
        /// </summary>
        internal const string s_InterfaceIsParameterizable = "S7_param";

        /// <summary>
        /// The value element name.
        /// </summary>
        internal const string s_Value = "Value";

        /// <summary>
        /// The pin state
        /// </summary>
        internal const string s_PinState = "PinState";

        /// <summary>
        /// The Default element
        /// </summary>
        internal const string s_DefaultValue = "DefaultValue";

        /// <summary>
        /// The Default 
        /// </summary>
        internal const string s_Default = "Default";

        /// <summary>
        /// Attribute name of version tag.
        /// </summary>
        internal const string s_Version = "Version";
        
        /// <summary>
        /// The GenericPinName element
        /// </summary>
        internal const string s_GenericPinName = "GenericPinName";

        /// <summary>
        /// The MaxGenericCount element
        /// </summary>
        internal const string s_MaxGenericCount = "MaxGenericCount";
        
        /// <summary>
        /// The property element name.
        /// </summary>
        internal const string s_Id = "Id";

        /// <summary>
        /// The pin family identification element (was "Fatype" before export version 202)
        /// </summary>
        internal const string s_Family = "Family";

        /// <summary>
        /// The properties element name.
        /// </summary>
        internal const string s_Properties = "Properties";

        /// <summary>
        /// Id used to initialy create a rawdocument.
        /// </summary>
        internal const string s_CommentId = "CommentId";

        /// <summary>
        /// Element name for control unit parameters.
        /// </summary>
        internal const string s_Parameters = "Parameters";

        /// <summary>
        /// Element name for control unit parameter.
        /// </summary>
        internal const string s_Parameter = "Parameter";
        
        /// <summary>
        /// The element name of pin numbers, which are used to distinguish a param pin of the same type such as in block "dcsub".
        /// </summary>
        internal const string s_ParameterNumber = "ParameterNumber";

        /// <summary>
        /// The element name of the address attribute of a parameter pin.
        /// </summary>
        internal const string s_Addr = "Addr";

        /// <summary>
        /// The element name of the parameter display type
        /// </summary>
        internal const string s_DisplayType = "DisplayType";

        /// <summary>
        /// The element name of the parameter data type
        /// </summary>
        internal const string s_DataType = "DataType";

        /// <summary>
        /// The element name of the "IsInput" flag contained by a parameter.
        /// </summary>
        internal const string s_IsInput = "IsInput";

        /// <summary>
        /// The element name of the "IsBico" flag contained by a parameter.
        /// </summary>
        internal const string s_IsBico = "IsBico";

        /// <summary>
        /// The element name of all the parameters data.
        /// </summary>
        internal const string s_ParameterText = "ParameterText";

        /// <summary>
        /// The prefix used to signal a bico in a parameter in .xml files.
        /// </summary>
        internal const string s_PublishedParameterPrefix = "@";

        /// <summary>
        /// The element name of all connection-related information.
        /// </summary>
        internal const string s_PublishedPartners = "PublishedPartners";

        /// <summary>
        /// The element name of a published partner.
        /// </summary>
        internal const string s_PublishedPartner = "Partner";

        /// <summary>
        /// Attribute name of path tag.
        /// </summary>
        internal const string s_Path = "Path";

        /// <summary>
        /// Attribute name of libraries tag.
        /// </summary>
        internal const string s_Libraries = "Libraries";

        /// <summary>
        /// Attribute name of DCBLibrary tag.
        /// </summary>
        internal const string s_DcbLibrary = "DCB_LIBRARY";

        /// <summary>
        /// Attribute name of DCBType tag.
        /// </summary>
        internal const string s_DcbType = "DCB_TYPE";

        /// <summary>
        /// The libraries block-type attribute name
        /// </summary>
        internal const string s_LibraryType = "LibraryType";

        /// <summary>
        /// The libraries version attribute name
        /// </summary>
        internal const string s_LibraryVersion = "LibraryVersion";

        /// <summary>
        /// Export/Import constant for the interface version in the globs element
        /// </summary>
        internal const string s_InterfaceVersion = "InterfaceVersion";

        /// <summary>
        /// Export/Import constant for the mimimal firmware major version in the globs element
        /// </summary>
        internal const string s_MinRequiredFwMajorVersion = "MinRequiredFwMajorVersion";

        /// <summary>
        /// Export/Import constant for the mimimal firmware minor version in the globs element
        /// </summary>
        internal const string s_MinRequiredFwMinorVersion = "MinRequiredFwMinorVersion";

        /// <summary>
        /// Export/Import constant for the object assembly name in the globs element
        /// </summary>
        internal const string s_OaName = "OaName";

        /// <summary>
        /// Export/Import constant for the major version in the globs element
        /// </summary>
        internal const string s_MajorVersion = "MajorVersion";

        /// <summary>
        /// Export/Import constant for the minor version in the globs element
        /// </summary>
        internal const string s_MinorVersion = "MinorVersion";

        /// <summary>
        /// Export/Import constant for the service pack version in the globs element
        /// </summary>
        internal const string s_ServicePackVersion = "ServicePackVersion";

        /// <summary>
        /// Export/Import constant for the hot fix version in the globs element
        /// </summary>
        internal const string s_HotfixVersion = "HotFixVersion";

        /// <summary>
        /// Export/Import constant for the run-time group settings
        /// </summary>
        internal const string s_RuntimeGroupSettings = "RuntimeGroupSettings";

        /// <summary>
        /// Export/Import constant for the run-time group id
        /// </summary>
        internal const string s_RunTimeGroupId = "RunTimeGroupId";

        /// <summary>
        /// Export/Import constant for the assigned time-slice id
        /// </summary>
        internal const string s_AssignedTimeSliceId = "AssignedTimeSliceId";
        
        /// <summary>
        /// Export/Import constant for the task id
        /// </summary>
        internal static readonly string s_TaskId = "TaskId";

        /// <summary>
        /// Export/Import constant for the run-time group index
        /// </summary>
        internal static readonly string s_RunTimeGroupIndex = "RunTimeGroupIndex";

        /// <summary>
        /// Name of the connection element.
        /// </summary>
        internal const string s_Connection = "Connection";

        /// <summary>
        /// Name of the connections element.
        /// </summary>
        internal const string s_Connections = "Connections";

        /// <summary>
        /// Attribute name of textual tag.
        /// </summary>
        internal const string s_Textual = "Textual";

        /// <summary>
        /// Attribute name of sink tag.
        /// </summary>
        internal const string s_Sink = "Sink";

        /// <summary>
        /// Attribute name of source tag.
        /// </summary>
        internal const string s_Source = "Source";

        /// <summary>
        /// Attribute name of global tag.
        /// </summary>
        internal const string s_Global = "Global";

        /// <summary>
        /// Element name for pin string entries.
        /// </summary>
        internal const string s_TextLayout = "TextLayout";

        /// <summary>
        /// Element name for pin string layout entries.
        /// </summary>
        internal const string s_Text = "Text";

        /// <summary>
        /// Attribute name of blockaddress tag.
        /// </summary>
        internal const string s_BlockAddr = "Addr";

        /// <summary>
        /// Attribute name of chartpath tag.
        /// </summary>
        internal const string s_ChartPath = "ChartPath";

        /// <summary>
        /// Attribute name of BlockName tag.
        /// </summary>
        internal const string s_BlockName = "BlockName";

        /// <summary>
        /// Attribute name of LibraryGuid tag.
        /// </summary>
        internal const string s_LibraryGuid = "LibraryGuid";
        
        /// <summary>Element name for the DO name at the chart container</summary>
        internal const string s_DriveObjectNameOnChartContainer = "DOName";

        /// <summary>Element name for the CU name at the chart container</summary>
        internal const string s_ControlUnitNameOnChartContainer = "CUName";
        
        /// <summary>Identifies a device connection pin-pin connection within the textual export format</summary>
        internal const string s_ClassicFormat_DevicePrefix = "_device#";

        /// <summary>
        /// Element name tag for the know how protected chart name
        /// </summary>
        internal const string s_KnowHowProtected = "KnowHowProtected";

        /// <summary>
        /// Element name tag for the know how protected chart data
        /// </summary>
        internal const string s_ProtectedChartData = "ProtectedChartData";

        /// <summary>
        /// The element name of the YDB data
        /// </summary>
        internal const string s_YdbFiles = "YdbFiles";

        /// <summary>
        /// YdbFile element within YdbFiles
        /// </summary>
        internal const string s_YdbFile = "YdbFile";

        /// <summary>
        /// Attribute name "YdbFilename" for YdbFile 
        /// </summary>
        internal const string s_YdbFilename = "YdbFilename";

        /// <summary>
        /// This is the element holding the encryption values of a know-how-protected chart. The
        /// names below match KnowHowProtectedChart's EncryptionID, Salt, InitializationVector and
        /// AuthenticationTag, and the key of BinaryFileContent.
        /// </summary>
        internal const string s_EncryptionData = "EncryptionData";
        /// <summary>
        /// EncryptionID takes no part in KnowHowProtectedChart equality, so two charts that differ
        /// only here compare equal.
        /// </summary>
        internal const string s_EncryptionID = "EncryptionID";
        /// <summary>
        /// Salt, initialization vector and tag are byte arrays on the chart, so XML needs them in a
        /// text encoding. Writing and reading must use the same encoding, since chart equality
        /// compares these arrays byte by byte.
        /// </summary>
        internal const string s_Salt = "Salt";
        internal const string s_InitializationVector = "InitializationVector";
        /// <summary>
        /// The tag must come back unchanged. A null tag and an empty tag make two charts unequal.
        /// </summary>
        internal const string s_AuthenticationTag = "AuthenticationTag";
        /// <summary>
        /// This is the name of the encrypted binary file, used as the key of BinaryFileContent. If
        /// it comes back empty, HoldsEncryptedData is false for that chart.
        /// </summary>
        internal const string s_BinaryFilename = "BinaryFilename";

        /// <summary>
        /// 1541 Element name for the node containing all the nv-ram hashes.
        /// </summary>
        internal const string s_NVRamHashData = "NVRamHashData";

        /// <summary>
        /// 1541 Attribute name of the path hash.
        /// </summary>
        internal const string s_PathHash = "PathHash";
    }
}
