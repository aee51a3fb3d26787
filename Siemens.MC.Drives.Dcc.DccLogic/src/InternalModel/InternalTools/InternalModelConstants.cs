using System;
using System.Text.RegularExpressions;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools
{
    /// <summary>
    /// Internal Model constants.
    /// </summary>
    internal static class InternalModelConstants
    {
        #region Constant Declarations

        /// <summary>
        /// The commondata file name.
        /// </summary>
        internal const string s_CommonDataXmlFileName = "CommonData.xml";

        /// <summary>
        /// Name of the xml document containing the index.
        /// </summary>
        internal const string s_IndexXmlFileName = "DccExport.xml";

        /// <summary>
        /// The connections data file name.
        /// </summary>
        internal const string s_ConnectionsDataXmlFileName = "Connections.xml";

        /// <summary>
        /// The parameters data file name.
        /// </summary>
        internal const string s_ParametersDataFileName = "Parameters.xml";

        /// <summary>
        /// The name of the charts folder inside the packed dcc.
        /// </summary>
        internal const string s_ChartContainerDirectoryName = "Charts";

        /// <summary>
        /// String indicating that the chart is not compiled.
        /// </summary>
        internal const string s_ChartNotCompiled = "Error not compiled";
        
        /// <summary>
        /// File extension for encrypted chart sources.
        /// </summary>
        internal const string s_EncryptedChartSourceExtension = ".bin";

        /// <summary>
        /// The name attribute of charts, blocks and interfaces
        /// </summary>
        internal const string s_Name = "Name";

        /// <summary>
        /// The parent attribute of blocks
        /// </summary>
        internal const string s_Parent = "Parent";

        /// <summary>
        /// The comment attribute of charts, blocks and interfaces
        /// </summary>
        internal const string s_Comment = "Comment";

        /// <summary>
        /// The test attribute of charts, blocks and interfaces
        /// </summary>
        internal const string s_Test = "Test";

        /// <summary>
        /// The visible attribute of charts, blocks and interfaces
        /// </summary>
        internal const string s_Visible = "Visible";

        /// <summary>
        /// The default attribute of charts, blocks and interfaces
        /// </summary>
        internal const string s_Default = "Default";
        
        /// <summary>
        /// The ParameterBase attribute of blocks
        /// </summary>
        internal const string s_ParameterBase = "ParameterBase";

        /// <summary>
        /// The DOName attribute of ChartContainers
        /// </summary>
        internal const string s_DOName = "DOName";

        /// <summary>
        /// The CUName attribute of ChartContainers
        /// </summary>
        internal const string s_CUName = "CUName";

        /// <summary>
        /// The Author attribute of ChartContainers
        /// </summary>
        internal const string s_Author = "Author";

        /// <summary>
        /// The UMCVersion attribute of ChartContainers
        /// </summary>
        internal const string s_UMCVersion = "UMCVersion";

        /// <summary>
        /// The Version attribute of ChartContainers
        /// </summary>
        internal const string s_Version = "Version";

        /// <summary>
        /// The RtTypeID attribute of the library
        /// </summary>
        internal const string s_RtTypeId = "RtTypeId";
        
        /// <summary>
        /// The name of the element containing the position of a chart or block.
        /// </summary>
        internal const string s_Position = "POSITION";
        
        /// <summary>
        /// The X position attribute of a chart or block
        /// </summary>
        internal const string s_XPosition = "X";

        /// <summary>
        /// The Y position attribute of a chart or block
        /// </summary>
        internal const string s_YPosition = "Y";
        
        /// <summary>
        /// The Content of Charts.xml file from the archive
        /// </summary>
        internal const string s_ChartPartition = "CHART";

        /// <summary>
        /// The Addr attribute of blocks
        /// </summary>
        internal const string s_BlockAddr = "Addr";

        /// <summary>
        /// The Addr attribute of ChartContainers
        /// </summary>
        internal const string s_Addr = "Addr";

        /// <summary>
        /// The PrevAddr attribute of blocks
        /// </summary>
        internal const string s_PredecessorAddr = "PrevAddr";

        /// <summary>
        /// Element name for standard attributes.
        /// </summary>
        internal const string s_EXEC_INFO = "EXEC_INFO";

        /// <summary>
        /// Element name for block definitions.
        /// </summary>
        internal const string s_DCB_TYPE = "DCB_TYPE";
        
        /// <summary>
        /// Element name for dynamic block definitions.
        /// </summary>
        internal const string s_DCB_TYPES = "DCB_TYPES";

        /// <summary>
        /// Element name for block inputs.
        /// </summary>
        internal const string s_INPUT = "INPUT";

        /// <summary>
        /// The max generic count attribute
        /// </summary>
        internal const string s_MaxGenericCount = "MaxGenericCount";

        /// <summary>
        /// The generic attribute
        /// </summary>
        internal const string s_Generic = "Generic";

        /// <summary>
        /// Element name for the block inputs/outputs. Identifies if is input or output
        /// </summary>
        internal const string s_IsInput = "IsInput";

        /// <summary>
        /// Element name for block outputs.
        /// </summary>
        internal const string s_OUTPUT = "OUTPUT";
        
        /// <summary>
        /// Element name for textblock elements
        /// </summary>
        internal const string s_TEXTBLOCKS = "TEXTBLOCKS";

        /// <summary>
        /// Element name for textblock element
        /// </summary>
        internal const string s_TEXTBLOCK = "TEXTBLOCK";
        
        /// <summary>
        /// Element name for the textblock text format
        /// </summary>
        internal const string s_TEXTFORMAT = "TEXTFORMAT";

        /// <summary>
        /// The rows atrribute of the textblock export .xml.
        /// </summary>
        internal const string s_Rows = "Rows";
        
        /// <summary>
        /// The columns attribute of the textblock export .xml.
        /// </summary>
        internal const string s_Columns = "Columns";

        /// <summary>
        /// Element name for textblock element
        /// </summary>
        internal const string s_GROUPS = "GROUPS";

        /// <summary>
        /// Element name for textblock element
        /// </summary>
        internal const string s_GROUP = "GROUP";
        
        /// <summary>
        /// Attribute name for the runtime group in the runtime group setting
        /// </summary>
        internal const string s_RunTimeGroupId = "GroupID";

        /// <summary>
        /// Attribute name for the runtime group index in the runtime group setting
        /// </summary>
        internal const string s_RunTimeGroupIndex = "RunTimeGroupIndex";
        
        /// <summary>
        /// Element name for symbolic names.
        /// </summary>
        internal const string s_SymExport = "SymExport";

        /// <summary>
        /// Element name for symbolic names.
        /// </summary>
        internal const string s_Symbols = "Symbols";
        
        /// <summary>
        /// Element name for SymbolicName elements.
        /// </summary>
        internal const string s_Symbol = "Symbol";
        
        /// <summary>
        /// Attribute name for the symbol type.
        /// </summary>
        internal const string s_SymType = "SymType";

        /// <summary>
        /// The name of element containing instances
        /// </summary>
        internal const string s_INSTANCES = "INSTANCES";

        /// <summary>
        /// Element name for instance elements.
        /// </summary>
        internal const string s_INSTANCE = "INSTANCE";
        
        /// <summary>
        /// Element name for PIN elements.
        /// </summary>
        internal const string s_PIN = "PIN";

        /// <summary>
        /// Element name for LINK elements.
        /// </summary>
        internal const string s_LINK = "LINK";

        /// <summary>
        /// Attribute name for the target pin identifier of a LINK element.
        /// </summary>
        internal const string s_To = "To";

        /// <summary>
        /// Attribute name for external connections
        /// </summary>
        internal const string s_Root = "Root";

        /// <summary>
        /// The character separating different pin paths
        /// </summary>
        internal const char s_RootPathSeparator = ',';

        /// <summary>
        /// Attribute name for the source pin identifier of a LINK element.
        /// </summary>
        internal const string s_From = "From";

        /// <summary>
        /// The Textual attribute for export
        /// </summary>
        internal const string s_Textual = "Textual";

        /// <summary>
        /// Attribute name for the regular value of a pin.
        /// </summary>
        internal const string s_PinValue = "PinValue";

        /// <summary>
        /// The unit attribute for libraries
        /// </summary>
        internal const string s_UnitName = "UnitName";

        /// <summary>
        /// Element name for libraries used within a drive object
        /// </summary>
        internal const string s_LIBRARIES = "LIBRARIES";

        /// <summary>
        /// Element name for libraries used within a rungroup
        /// </summary>
        internal const string s_LIBRARY = "LIBRARY";

        /// <summary>
        /// String value of a library in which user defined chart blocks are stored
        /// </summary>
        internal const string s_UserLib = "UserLib";

        /// <summary>
        /// String for TechnologyPackage library
        /// </summary>
        internal const string s_TP = "TP";

        /// <summary>
        /// The identifier of dcblib in ASCI-Code.
        /// </summary>
        internal const string s_dcblib = "dcblib";
        
        /// <summary>
        /// The string representation of the boolean value false.
        /// </summary>
        internal const string s_false = "false";
        
        /// <summary>
        /// The string representation of the boolean value true.
        /// </summary>
        internal const string s_true = "true";

        /// <summary>
        /// Structure of array p0200 with index 0 till 199
        /// </summary>
        internal const string s_p21000 = "p21000";

        /// <summary>
        /// Structure of array p0200 with index 100 till 199
        /// </summary>
        internal const string s_p21100WithoutPrefix = "21100";

        /// <summary>
        /// The attribute indicating a groupid/-value value
        /// </summary>
        internal const string s_RunTimeGValue = "GroupValue";
        
        /// <summary>
        /// The core class name of all the explicit parameter
        /// </summary>
        internal const string s_VALUES = "VALUES";

        /// <summary>
        /// The core class name of all the explicit parameter
        /// </summary>
        internal const string s_VAL = "VAL";

        /// <summary>
        /// The type guid of the blocks
        /// </summary>
        internal const string s_TypeGuid = "TypeGuid";

        /// <summary>
        /// Identify if a chart is a contorl unit
        /// </summary>
        internal const string s_IsControlUnit = "IsControlUnit";

        /// <summary>
        /// The program attribute
        /// </summary>
        internal const string s_Program = "Program";

        /// <summary>
        /// The IEx-Import attribute
        /// </summary>
        internal const string s_IExImport = "IExImport";

        /// <summary>
        /// The falling square bracket of an array parameter open.
        /// </summary>
        internal const string s_SquareBracketOpen = "[";

        /// <summary>
        /// a prefix standing for some SIMOTION standard library
        /// </summary>
        internal const string s_SimotionLibrary = "TPdcblib_SIMOTION_";

        /// <summary>
        /// The yet unknown "plans" element name
        /// </summary>
        internal const string s_SUBPLANS = "SUBPLANS";

        /// <summary>
        /// The yet unknown "plan" element name
        /// </summary>
        internal const string s_SUBPLAN = "SUBPLAN";

        /// <summary>
        /// A representation for the element separator '_' used in classic path's
        /// </summary>
        internal const string s_ClassicPathSeparator = "_";

        /// <summary>
        /// Prefix for classic DO connections to distinguish DO pins from local pins
        /// </summary>
        internal const string s_ConnectionPrefixBetweenDOs = "_device\\";

        /// <summary>
        /// Moved from the domain: Default width of a new subchart
        /// </summary>
        internal const int s_DefaultClassicSubchartWidth = 16;

        /// <summary>
        /// Moved from the domain: Default height of a new subchart
        /// </summary>
        internal const int s_DefaultClassicSubchartHeight = 5;
                
        #endregion Constant Declarations

        #region Xml tag string definitions

        /// <summary>
        /// Indicating that the chart interface should be on the diagramm invisible
        /// </summary>
        internal const string s_InVisible = "InVisible";

        /// <summary>  
        /// The name of the "Type" attribute.
        /// </summary>
        internal const string s_Type = "Type";

        /// <summary>
        /// The name of the "Datatype" attribute.
        /// </summary>
        internal const string s_Datatype = "Datatype";

        /// <summary>
        /// The name of the "Published" attribute.
        /// </summary>
        internal const string s_Published = "Published";

        /// <summary>
        /// The name of the bico block tag
        /// </summary>
        internal const string s_Bico = "Bico";

        /// <summary>
        /// String value of a library in which user defined chart blocks are stored
        /// </summary>
        internal const string s_IsStandardLibrary = "IsStandardLibrary";

        #endregion

        /// <summary>
        /// These names carry no summary. XML names are case-sensitive, so this "Pin" and the "PIN"
        /// constant name different items, and neither matches the other on read.
        /// </summary>
        internal const string s_Data = "Data";
        internal const string s_Chart = "Chart";
        internal const string s_Library = "Library";
        internal const string s_Init = "Init";
        internal const string s_Pin = "Pin";
        internal const string s_PinState = "PinState";
        /// <summary>
        /// "0" and "1" are held as text, so they compare only with the exact one-character strings,
        /// never with "01" or " 1".
        /// </summary>
        internal const string s_0 = "0";
        internal const string s_1 = "1";

        /// <summary>
        /// Xml string const
        /// </summary>
        internal const string s_Val = "Val";

        /// <summary>Xml string for the guid tag of pin overrides</summary>
        internal const string s_Guid = "Guid";

        /// <summary>
        /// Attribute 360["Instantiated for scaling of V< 15000 / n< 300 and output only in [%]"]
        /// </summary>
        internal const ushort s_26000 = 26000;

        #region ParameterElement & Attribute Definitions

        /// <summary>
        /// The element/attribute name of the element containing the textual information of a parameter.
        /// </summary>
        internal const string s_ParameterText = "ParameterText";

        /// <summary>
        /// The IsIndex element/attribute name of the element containing the index of an indexed parameter.
        /// </summary>
        internal const string s_ParameterIndex = "Index";

        /// <summary>
        /// The element/attribute name of the element containing the bit number of a bitfield-bit parameter.
        /// </summary>
        internal const string s_ParameterBitNumber = "BitNumber";

        /// <summary>
        /// The IsIndex element/attribute name of the element containing the index of an indexed parameter.
        /// </summary>
        internal const string s_ParameterIsIndex = "IsIndex";

        /// <summary>
        /// The IsBit element/attribute name of the element containing bit number related data
        /// </summary>
        internal const string s_ParameterIsBit = "IsBit";

        /// <summary>
        /// The element/attribute name of the element containing indicating if a parameter is an header of a bitfield.
        /// </summary>
        internal const string s_ParameterIsBitfieldHeader = "IsBitfieldHeader";

        /// <summary>
        /// The UserDefined element/attribute name of the element containing indicating if a parameter is an user defined parameter.
        /// </summary>
        internal const string s_UserDefined = "UserDefined";

        /// <summary>
        /// The ConnectioType element/attribute
        /// </summary>
        internal const string s_ConnectionType = "ConnectionType";

        /// <summary>
        /// The IsHeader element/attribute name of the element containing indicating if a parameter is an header of a bitfield.
        /// </summary>
        internal const string s_ParameterIsHeader = "IsHeader";

        /// <summary>
        /// The IsArrayHeader element/attribute name of the element containing indicating if a parameter is an header of an array.
        /// </summary>
        internal const string s_ParameterIsArrayHeader = "IsArrayHeader";

        /// <summary>
        /// The Level element/attribute name of the element containing the level value of a parameter.
        /// </summary>
        internal const string s_ParameterLevel = "Level";

        /// <summary>
        /// The IsRuntimeAddress element/attribute name of the element containing the information if a pin has a runtime address.
        /// </summary>
        internal const string s_ParameterIsRuntimeAddress = "IsRuntimeAddress";

        /// <summary>
        /// The HasBitNumber element/attribute name of the element containing an information if a parameter has a bit number.
        /// </summary>
        internal const string s_ParameterHasBitNumber = "HasBitNumber";

        #endregion ParameterElement & Attribute Definitions
        
        /// <summary>
        /// Export/Import constant for the hot fix version in the drive object element
        /// </summary>
        internal const string s_HotFixVersion = "HotFixVersion";

        /// <summary>
        /// Export/Import constant for the interface version in the drive object  element
        /// </summary>
        internal const string s_InterfaceVersion = "InterfaceVersion";

        /// <summary>
        /// Export/Import constant for the major version in the drive object element
        /// </summary>
        internal const string s_MajorVersion = "MajorVersion";

        /// <summary>
        /// Export/Import constant for the minor version in the drive object element
        /// </summary>
        internal const string s_MinorVersion = "MinorVersion";

        /// <summary>
        /// Export/Import constant for the mimimal firmware major version in the drive object element
        /// </summary>
        internal const string s_MinRequiredFwMajorVersion = "MinRequiredFwMajorVersion";

        /// <summary>
        /// Export/Import constant for the mimimal firmware minor version in the drive object element
        /// </summary>
        internal const string s_MinRequiredFwMinorVersion = "MinRequiredFwMinorVersion";

        /// <summary>
        /// Export/Import constant for the object assembly name in the drive object element
        /// </summary>
        internal const string s_OaName = "OaName";
        
        /// <summary>
        /// Export/Import constant for the service pack version in the drive object element
        /// </summary>
        internal const string s_ServicePackVersion = "ServicePackVersion";

        /// <summary>
        /// Export/Import constant for the standard information in the library element
        /// </summary>
        internal const string s_Standard = "Standard";

        /// <summary>
        /// Export/Import constant for the studio information in the library element
        /// </summary>
        internal const string s_Studio = "Studio";

        /// <summary>
        /// Export/Import constant for the statement that a block has a generic input
        /// </summary>
        internal const string s_HasGeneric = "HasGeneric";

        /// <summary>
        /// Export/Import constant for creation date of the classic chart
        /// </summary>
        internal const string s_CreationDate = "CreationDate";

        /// <summary>
        /// Export/Import constant for the family attribute in the parameters element
        /// </summary>
        internal const string s_Family = "Family";

        /// <summary>
        /// The indentation character
        /// </summary>
        internal const string s_IndentationCharacter = " ";
        
        /// <summary>
        /// The indentation length.
        /// The unit is the number of indentation characters
        /// </summary>
        internal const ushort s_IndentationLength = 2;
        
        /// <summary>
        /// A constant string being equal to "LibraryType"
        /// </summary>
        internal const string s_LibraryType = "LibraryType";


        /// <summary>
        /// The Output attribute in the xml file
        /// </summary>
        internal const string s_Output = "Output";

        /// <summary>
        /// The Input attribute in the xml file
        /// </summary>
        internal const string s_Input = "Input";

        /// <summary>
        /// The string for given the generic pin name to the xml file
        /// </summary>
        internal const string s_GenericPinName = "GenericPinName";

        /// <summary>
        /// The string for given the for test attribute from the cfc editor to the xml file
        /// </summary>
        internal const string s_ForTest = "ForTest";

        /// <summary>
        /// The string for given the size attribute from the cfc editor to the xml file
        /// </summary>
        internal const string s_Size = "Size";

        /// <summary>
        /// The string for given the pin value from the cfc editor to the xml file
        /// </summary>
        internal const string s_Value = "Value";

        /// <summary>
        /// The string for given the unit from the cfc editor to the xml file
        /// </summary>
        internal const string s_Unit = "Unit";

        /// <summary>
        /// The string for given the pin generic flag attribute from the cfc editor to the xml file
        /// </summary>
        internal const string s_IsGeneric = "IsGeneric";

        /// <summary>
        /// The string for given the min value from the cfc editor to the xml file
        /// </summary>
        internal const string s_Min = "Min";

        /// <summary>
        /// The string for given the max value from the cfc editor to the xml file
        /// </summary>
        internal const string s_Max = "Max";
        
        /// <summary>
        /// The parameter state
        /// </summary>
        internal const string s_ParameterState = "ParameterState";

        /// <summary>
        /// The parameter display type
        /// </summary>
        internal const string s_DisplayType = "DisplayType";

        /// <summary>
        /// The parameter data type
        /// </summary>
        internal const string s_DataType = "DataType";

        /// <summary>
        /// The parameter state, a una modified parameter
        /// </summary>
        internal const string s_FormerValue = "FormerValue";

        /// <summary>
        /// The parameter state, an una refreshed parameter
        /// </summary>
        internal const string s_ActualValue = "ActualValue";

        /// <summary>
        /// The chart id
        /// </summary>
        internal const string s_ChartId = "ChartId";

        /// <summary>
        /// The run- time group conmfiguration
        /// </summary>
        internal const string s_RuntimeGroupSetting = "RuntimeGroupSetting";

        /// <summary>
        /// Identify the root chart
        /// </summary>
        internal const string s_IsRootChart = "IsRootChart";

        /// <summary>
        /// Element name for protected charts
        /// </summary>
        internal const string s_Protected = "Protected";

        /// <summary>
        /// Element name for optimized charts
        /// </summary>
        internal const string s_Optimization = "Optimization";

        /// <summary>
        /// Represents the page size of the chart
        /// </summary>
        internal const string s_PageSize = "PageSize";

        /// <summary>
        /// Represents the mode in which the margins are defined
        /// </summary>
        internal const string s_MarginMode = "MargineMode";

        /// <summary>
        /// The exported margin size
        /// </summary>
        internal const string s_MarginSize = "MarginSize";

        /// <summary>
        /// The exported margin lines
        /// </summary>
        internal const string s_MarginLines = "MarginLines";

        /// <summary>
        /// Represents if the block has generics
        /// </summary>
        internal const string s_GenericCount = "GenericCount";

        /// <summary>
        /// Represents the width of a chart/subchart
        /// </summary>
        internal const string s_Width = "Width";

        /// <summary>
        /// Represents the height of a chart/subchart
        /// </summary>
        internal const string s_Height = "Height";

        /// <summary>
        /// Represents the font used in the text block
        /// </summary>
        internal const string s_Font = "Font";

        /// <summary>
        /// Represents the font size in the text block
        /// </summary>
        internal const string s_FontSize = "FontSize";

        /// <summary>
        /// Represents the text color used in the textblock
        /// </summary>
        internal const string s_TextColor = "TextColor";

        /// <summary>
        /// Represents the background color used in the textblock
        /// </summary>
        internal const string s_BackColor = "BackColor";

        /// <summary>
        /// Represents the line color used in the textblock
        /// </summary>
        internal const string s_LineColor = "LineColor";

        /// <summary>
        /// Represents the line width used in the textblock
        /// </summary>
        internal const string s_LineWidth = "LineWidth";

        /// <summary>
        /// Represents the aligment used in the textblock
        /// </summary>
        internal const string s_Alignment = "Alignment";

        /// <summary>
        /// Represents the auto wrap used in the textblock
        /// </summary>
        internal const string s_AutoWrap = "AutoWrap";

        /// <summary>
        /// Represents the background used in the textblock
        /// </summary>
        internal const string s_Background = "Background";

        /// <summary>
        /// Represents the wallpaper to be used
        /// </summary>
        internal const string s_Wallpaper = "Wallpaper";

        /// <summary>
        /// Represents the wallpaper gamma
        /// </summary>
        internal const string s_WallpaperGamma = "WallpaperGamma";

        /// <summary>
        /// The Chart Position
        /// </summary>
        internal const string s_ChartPosition = "ChartPosition";

        /// <summary>
        /// The input count
        /// </summary>
        internal const string s_InputCount = "InputCount";

        /// <summary>
        /// The standard xml header/footer string
        /// </summary>
        internal const string s_XmlHeader = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>";
        
        /// <summary>
        /// The "sink" attribute
        /// </summary>
        internal const string s_Sink = "Sink";

        /// <summary>
        /// The "source" attribute
        /// </summary>
        internal const string s_Source = "Source";

        /// <summary>
        /// The character separating the block name and the pin name for classic textual paths
        /// </summary>
        internal const string s_BlockPinSeparator = ".";

        /// <summary>
        /// The character separating DO/RTG and value
        /// </summary>
        internal const string s_RuntimeGroupSeparator = ".";

        /// <summary>
        /// Imported sink parameter number attribute
        /// </summary>
        internal const string s_SinkParameterNumber = "SinkParameterNumber";

        /// <summary>
        /// Imported source parameter number attribute
        /// </summary>
        internal const string s_SourceParameterNumber = "SourceParameterNumber";

        /// <summary>
        /// The is chart local element/attribute
        /// </summary>
        internal const string s_IsChartLocal = "IsChartLocal";

        /// <summary>
        /// The file extension used for chart containers.
        /// </summary>
        internal const string s_ExportedDccPackageExtension = "dcc";

        #region File Dialog Settings

        /// <summary>
        /// The default DCCPlus chart file extension.
        /// </summary>
        internal const string s_DccPlusChartFileFilter = "DCCPlus Chart Files (*.dcc)|*.dcc";

        /// <summary>
        /// The name of the temp folder.
        /// </summary>
        internal const string s_TempFolder = "_dcctmp";
        
        #endregion File Dialog Settings

        #region Regex Constants
        /// <summary>
        /// The singleline compiled option 
        /// </summary>
        internal const RegexOptions s_SingleLineCompiledRegexOptions = RegexOptions.Singleline | RegexOptions.Compiled;

        /// <summary>
        /// 1373 [...] is hex interpreted and must consist of 32 hexadecimal characters and a part defined value
        /// </summary>
        internal static readonly string s_ExportUserMessage = "<[A-F0-9]{32}:00000001>";
        
        /// <summary>
        /// 1373 [...] is hex interpreted and must consist of 32 hexadecimal characters and a part defined value
        /// </summary>
        internal static readonly string s_ChartXmlInformationPattern = "<[A-F0-9]{32}:00000002>";

        /// <summary>
        /// 1373 [...] is hex interpreted and must consist of 32 hexadecimal characters and a part defined value
        /// </summary>
        internal static readonly string s_UploadedChartXmlInformationPattern = "<[A-F0-9]{32}:00000008>";

        /// <summary>
        /// 1373 [...] is hex interpreted and must consist of 32 hexadecimal characters and a part defined value
        /// </summary>
        internal static readonly string s_RuntimeGroupXmlInformationPattern = "<[A-F0-9]{32}:00000004>";

        /// <summary>
        /// The whole content must be one or more capital letters A to P followed by a single
        /// closing '1'. Lower-case letters, other digits, spaces and leading text make it fail.
        /// Because '$' also matches before one final line break, "ABP1\n" still matches. Example:
        /// "ABP1" matches; "abp1" and "ABP1 x" do not.
        /// </summary>
        internal static readonly Regex s_ClassicImportedKnowHowProtectedChartContentRegex = new Regex("^[A-P]+1$", RegexOptions.Compiled);
        
        /// <summary>
        /// There are no anchors, so the run is found anywhere inside a larger text. The run needs
        /// at least 256 letters A to P directly before a '1'. With 255 letters it does not match,
        /// and any text around the run is ignored. Matching is case-sensitive, as in the imported
        /// pattern.
        /// </summary>
        internal static readonly Regex s_ClassicUploadedKnowHowProtectedChartContentRegex = new Regex("[A-P]{256,}1", RegexOptions.Compiled);

        /// <summary>
        /// These are group names used to read captures from the patterns below. Each must be
        /// spelled exactly like its (?&lt;name&gt;) in the pattern. Otherwise Groups[name] returns
        /// a group whose Success is false and whose value is empty, and no error is raised.
        /// </summary>
        internal const String s_Regex_ParameterOffset = "parameterOffset";
        internal const String s_Regex_ParameterText = "parameterText";

        /// <summary>
        /// The isBico group matches zero or one star. When the star is absent, Success is still
        /// true and the value is empty, so test the value, not Success.
        /// </summary>
        internal const String s_Regex_IsBico = "isBico";
        /// <summary>
        /// This is the value the isBico group holds when the star is present.
        /// </summary>
        internal const String s_Regex_BicoCharacter = "*";
        /// <summary>
        /// The names doName, prefix, parameterNumber, bit and index belong to the "_device#"
        /// parameter patterns.
        /// </summary>
        internal const String s_Regex_DoName = "doName";
        internal const String s_Regex_Prefix = "prefix";
        internal const String s_Regex_ParameterNumber = "parameterNumber";
        internal const String s_Regex_ParameterDefinition = "parameterDefinition";
        internal const String s_Regex_BitPosition = "bit";
        internal const String s_Regex_Index = "index";
        /// <summary>
        /// The names driveObjectID and parameterDefinition belong only to the textual patterns.
        /// </summary>
        internal const String s_Regex_DriveObjectId = "driveObjectID";

        /// <summary>
        /// The chart part of the pin-pin pattern is optional. For a local connection this group
        /// does not succeed and its value is empty.
        /// </summary>
        internal const String s_Regex_ChartName = "chartName";
        internal const String s_Regex_BlockName = "blockName";
        internal const String s_Regex_PinName = "pinName";

        /// <summary>
        /// This is the same "@" as InternalModelXmlConstants.s_PublishedParameterPrefix and as the
        /// first character the definition pattern requires, so change all three together.
        /// </summary>
        internal const String s_ClassicParamPrefix = "@";

        internal const String s_Regex_ClassicParameterDefinitionFormat = @"^@(?<isBico>[\*]?)(?<parameterOffset>\d+)(?<parameterText>.*)$";

        /// <summary>
        /// "_device#CU_1.r2090.3" gives doName "CU_1", prefix "r", parameterNumber "2090" and bit
        /// "3". The prefix is one lower-case r or p. The number has 1 to 5 digits and the bit 1 to
        /// 3, so "p123456.1" and "p5.1000" fail. A drive object name containing '.' or '-' never
        /// matches.
        /// </summary>
        internal const String s_Regex_Classic_BitParameterConnection = @"^(_device\#(?<doName>[A-Za-z0-9_]+))\.(?<prefix>[rp]{1,1})(?<parameterNumber>\d{1,5})\.(?<bit>\d{1,3})$";
        /// <summary>
        /// The head is the same as in the bit pattern, and the index follows in square brackets.
        /// "_device#CU_1.p2900[2]" gives parameterNumber "2900" and index "2".
        /// </summary>
        internal const String s_Regex_Classic_IndexedParameterConnection = @"^(_device\#(?<doName>[A-Za-z0-9_]+))\.(?<prefix>[rp]{1,1})(?<parameterNumber>\d{1,5})\[(?<index>\d{1,3})\]$";
        /// <summary>
        /// The head is the same, with nothing after the number, as in "_device#CU_1.p2900". The two
        /// literals are joined at compile time into one constant. Each of the three tails differs,
        /// so one text matches at most one of these patterns.
        /// </summary>
        internal const String s_Regex_Classic_RootParameterConnection = @"^(_device\#(?<doName>[A-Za-z0-9_]+))\.(?<prefix>[rp]{1,1})" + @"(?<parameterNumber>\d{1,5})$";

        /// <summary>
        /// The drive object id is optional. "2050" gives no driveObjectID and parameterDefinition
        /// "2050". "3.2050" gives driveObjectID "3".
        /// </summary>
        internal const String s_Regex_Classic_RootTextualConnection = @"^((?<driveObjectID>[0-9]+)\.)?(?<parameterDefinition>[0-9]+)$";
        /// <summary>
        /// The bit stays inside parameterDefinition. "3.2050.1" gives driveObjectID "3" and
        /// parameterDefinition "2050.1". A text such as "3.205" matches both this pattern (no id,
        /// definition "3.205") and the root pattern (id "3", definition "205"), so the pattern
        /// tried first decides.
        /// </summary>
        internal const String s_Regex_Classic_BitTextualConnection = @"^((?<driveObjectID>[0-9]+)\.)?(?<parameterDefinition>[0-9]+\.\d{1,3})$";
        /// <summary>
        /// The index stays inside parameterDefinition and has 1 to 3 digits. "3.2050[1]" gives
        /// driveObjectID "3" and parameterDefinition "2050[1]".
        /// </summary>
        internal const String s_Regex_Classic_IndexedTextualConnection = @"^((?<driveObjectID>[0-9]+)\.)?(?<parameterDefinition>[0-9]+\[\d{1,3}\])$";

        /// <summary>
        /// "_device\Chart1._B1.Out" gives chartName "Chart1", blockName "B1" and pinName "Out".
        /// "._B1.Out" is a local connection with no chart. Here a backslash follows "_device",
        /// matching s_ConnectionPrefixBetweenDOs, not the '#' of the parameter patterns. Only the
        /// start is anchored, so in "._B1.Out.x" the trailing ".x" is neither required nor
        /// captured.
        /// </summary>
        internal const String s_Regex_Classic_PinPinConnectionFormat = @"^(_device\\(?<chartName>[A-Za-z0-9_]+))?\._(?<blockName>[A-Za-z0-9_]+)\.(?<pinName>[A-Za-z0-9_]+)";

        /// <summary>
        /// Static readonly fields are initialized in textual order. This separator and
        /// s_TextualPathToChart must stay above the formats built from them, or those formats are
        /// built from unset values.
        /// </summary>
        internal static readonly char s_CfcElementSeparator = '/';
        /// <summary>
        /// This field is typed object though it holds a string. Comparing it with == against a
        /// string compares references, not text; use Equals.
        /// </summary>
        internal static readonly object s_Common = "Common";
        internal static readonly string s_Id = "Id";
        /// <summary>
        /// This yields "!/{0}". It is private and used only through the two formats below.
        /// </summary>
        private static readonly string s_TextualPathToChart = "!" + s_CfcElementSeparator + "{0}";
        /// <summary>
        /// "!/{0}/{1}.{2}" turns chart "C1", block "B1" and pin "Out" into "!/C1/B1.Out".
        /// </summary>
        internal static readonly string s_TextualPathToPinFormat = s_TextualPathToChart + s_CfcElementSeparator + "{1}.{2}";
        /// <summary>
        /// "!/{0}.{1}" turns chart "C1" and interface "In1" into "!/C1.In1". An interface follows
        /// its chart after '.', while a block follows after '/'.
        /// </summary>
        internal static readonly string s_TextualPathToChartInterfaceFormat = s_TextualPathToChart + ".{1}";
        /// <summary>
        /// This is the same "._" that the pin-pin pattern requires before the block name.
        /// </summary>
        internal static readonly string s_ClassicConnectionPrefix = "._";
        #endregion Regex Constants
    }
}
