/*
 * Shared constant values for the DCC logic: parameter number ranges, BICO values and addresses,
 * drive object IDs, file and directory names for download and export, attribute and column names,
 * and editor limits. Several constants are built from others by compile-time string concatenation.
 * Changing a base name therefore changes every path derived from it.
 */
using System;
using System.Globalization;
using Siemens.MC.Drives.Dcc.Common.DataType;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public static class DccConstants
    {
        /// <summary>
        /// The escaped backslash makes the ending a literal backslash followed by n, not a line
        /// break.
        /// </summary>
        public const string s_CurrentCompatibilityVersion = "17.00.00.00;17.00.00.00;\\n";

        public const string s_DeviceSubTypePrefix = "AcxSinamics";
        public const string s_TargetName = "SinamicsTarget";
        public const ushort s_RuntimeGroupParameterNumber = 21100;
        /// <summary>
        /// Bounds of the DCC parameter number range; the runtime group parameter number above,
        /// 21100, lies below the minimum.
        /// </summary>
        public const ushort s_MinParameterNumber = 21500;
        public const ushort s_MaxParameterNumber = 25999;
        public const ushort s_MaxBlockNameLength = 128;
        public const ushort s_StarterChartId = 0;
        public const ushort s_MaxNumberOfCharts = 30;

        /// <summary>
        /// Verbatim strings keep backslashes literal, so this concatenates to
        /// Data\FunctionCharts\Targets\, then the target name, then \Private.
        /// </summary>
        public const string s_PrivateDir =
            @"Data\FunctionCharts\Targets\" + s_TargetName + @"\Private";

        public const string s_HexadecimalPrefix = "16#";
        public const string s_OARootDirectory = @"Data\Startdrive\FW\OA\";

        public const string s_DcbIconsDirName = "icon";
        public const string s_IcoFileExtension = ".ico";

        public const string s_DccSourceFileExtension = ".dcc";
        public const string s_DccSourceFileExtension2 = ".d2c";
        public const int s_MaxNumberOfOnlineChangeCommandsTogether = 100;

        public const string s_YdbFilesExtension = ".YDB";
        /// <summary>
        /// Concatenates to ACTIVATE.YDB; changing the extension constant changes this name too.
        /// </summary>
        public const string s_ActivateYdb = "ACTIVATE" + s_YdbFilesExtension;
        public const string s_DccDownloadDirectory = "CFOCON";
        /// <summary>
        /// Both paths resolve under the download directory, giving CFOCON\PROJECT.XML and
        /// CFOCON\SDRPROJ.TXT.
        /// </summary>
        public const string s_ProjectXmlPath = s_DccDownloadDirectory + @"\" + "PROJECT.XML";
        public const string s_SdrProjTxtPath = s_DccDownloadDirectory + @"\" + "SDRPROJ.TXT";
        public const string s_SignatureCommentConst = "SINAMICS DCC";
        public const string s_DccProductTypeForLicensing = "SINAMICS DCC";

        //Download
        public const string s_fileDownloadKeyPrefix = @"FILE:\";
        public const string s_DownloadSourceDir = @"CFOCON\TIADCC\";
        /// <summary>
        /// Resolves to DCCESINFO.TXT inside the download source directory, which itself lies below
        /// the download directory.
        /// </summary>
        public const string s_EsInfoTxtPath = s_DownloadSourceDir + "DCCESINFO.TXT";
        public const string s_DccExportDownloadTempDirectoryName = "Export";

        public const string s_BlockPinSeparator = ".";
        public const string s_CfcElementSeparator = "/";
        public const string s_BlockInstanceNamePrefix = "_";

        public const string s_SkipLoadDccChartsSingallingFileName = "SKL.TXT";

        public const uint s_GetDeltaFileDownloadPathCCICommandId = 4244635648;

        /// <summary>
        /// Unlike const fields, these static readonly strings are read at run time, so assemblies
        /// using them pick up a changed value without being rebuilt.
        /// </summary>
        public static readonly string s_DriveObjectConnectionStringSeparator = ": ";
        public static readonly string s_ParameterCommentSeparator = ": ";

        /// <summary>
        /// Single-letter prefixes for parameter identifiers: p for writeable, r for read-only and c
        /// for BICO sink parameters.
        /// </summary>
        public const char s_WriteableParameterPrefix = 'p';
        public const char s_ReadOnlyParameterPrefix = 'r';
        public const char s_BicoSinkParameterPrefix = 'c';

        public const string s_BicoValueZeroPercent = "0%";
        public const string s_BicoValueOneHundredPercent = "100%";
        public const string s_BicoValueOneHundred = "100";
        public const string s_BicoValueZero = "0";
        public const string s_BicoValueOne = "1";
        public const string s_BiCoInputMarker = " ";

        /// <summary>
        /// The legacy fixed BICO value transformer matches a BICO input's value against these two
        /// addresses and replaces 0 with the generic server value 0 and 65536 with 1.
        /// </summary>
        public const uint s_BicoAddressZero = 0;
        public const uint s_BicoAddressOne = 65536;
        public const uint s_ZeroForGenericBicoServer = 0;
        public const uint s_OneForGenericBicoServer = 1;
        /// <summary>
        /// BICO addresses are stored as uint over the full range from 0 to uint.MaxValue;
        /// UParameter.DataType also reports UDouble for void-typed pins.
        /// </summary>
        public const DccDataType s_BicoAddressDataType = DccDataType.UDouble;
        public const uint s_BicoAddressRangeMax = uint.MaxValue;
        public const uint s_BicoAddressRangeMin = 0;
        public const string s_BicoUnknown = "Unknown BICO";

        public static readonly Type s_BicoAddressType = typeof(uint);
        /// <summary>
        /// Matches the ushort type of IParameter.ParameterNumber.
        /// </summary>
        public static readonly Type s_ParameterNumberType = typeof(UInt16);

        /// <summary>
        /// Zero is kept as the invalid drive object ID, apart from the control unit's 1 and the
        /// local 63.
        /// </summary>
        public const ushort s_LocalDriveObjectId = 63;

        public const ushort s_ControlUnitDriveObjectId = 1;

        public const ushort s_InvalidDriveObjectId = 0;

        /// <summary>
        /// Invariant culture keeps number and text formatting the same on every machine, whatever
        /// the user's locale.
        /// </summary>
        public static readonly CultureInfo DccCultureInfo = CultureInfo.InvariantCulture;
        public const string s_TextualConnectionMarker = "!";

        // Need to use hard coded string for compatibility with TIA
        public const string s_CoreAttributeSet = "Siemens.Automation.ObjectFrame.ICoreAttributes";
        public const string s_CoreAttributeName = "Name";

        public const string s_ChartSequenceStarterButton = "Siemens.MC.Drives.Dcc.DccLogic.RunSequence.SequenceStarterButton";

        // General column names for XView
        public const string s_ColumnName = "Name";
        public const string s_ColumnType = "Type";
        public const string s_ColumnDccRuntimeSlice = "SamplingInterval";

        // Column names from COSERV.idl
        public const string s_DccChartSequenceView = "DccChartSequenceView";
        public const string s_ViewId = "ViewId";
        public const string s_Root = "Root";
        public const string s_AccessRights = "AccessRights";
        public const string s_DragPosition = "DragPosition";
        public const string s_FormatterCache = "FormatterCache";
        public const string s_PasteBehaviour = "PasteBehaviour";
        public const string s_SourceOperation = "SourceOperation";
        public const string s_DropViewId = "DropViewId";
        public const string s_IsDrop = "IsDrop";
        public const string s_IsLink = "IsLink";

        // Target System Data
        public const int s_TargetSystemDataSyncFlag = 0;

        public const string s_DcbCatalogGridConfigFile = "MC-Drives-Dcc-DomainGrid-DcbCatalog.xml";

        public const string s_ClipboardTypeName = "InstructionLibBlock";

        public const int s_MaxDccClassicTextBoxCharacterCount = 15000;
        public const int s_MaxDccPlusTextBoxCharacterCount = 1000;

        // Help IDs for Run Sequence DCC block (only used in DCC Library, here it is duplicated)
        public const string s_DcbHelpPrefix = "oh-hlp:CTSDRBausteintooltips/";
        /// <summary>
        /// Each help ID is the shared help prefix followed by a numeric topic; the three run
        /// sequence entries differ only in that number.
        /// </summary>
        public const string s_RunSequenceHelpId1 = s_DcbHelpPrefix + "2105616";
        public const string s_RunSequenceHelpId2 = s_DcbHelpPrefix + "2105617";
        public const string s_RunSequenceHelpId3 = s_DcbHelpPrefix + "2105618";

        #region Characters used for representation of RichTextBoxed code in the textbox

        /// <summary>
        /// Directly copied from AWL
        /// If this variable is changed, it may affect having to change the editor body code.
        /// </summary>
        public const string s_FontType = @"Courier New";

        public const string s_UserFilesFolderName = @"UserFiles";

        public const string s_ImagesDirectoryName = @"CFCImages"; // Taken from AWL OaProvider class

        public const string s_ClassicImportFont = @"Lucida Sans Typewriter";

        #endregion

        #region structure FTD alarm ID ranges
        /// <summary>
        /// Ten consecutive fault IDs, 51050 to 51059, are followed directly by ten alarm IDs, 51060
        /// to 51069, so the two ranges do not overlap.
        /// </summary>
        public const ushort s_StructAlarmIdFaultMin = 51050; // same as for DCC plus blocks
        public const ushort s_StructAlarmIdFaultMax = 51059; // same as for DCC plus blocks
        public const ushort s_StructAlarmIdAlarmMin = 51060; // same as for DCC plus blocks
        public const ushort s_StructAlarmIdAlarmMax = 51069; // same as for DCC plus blocks
        #endregion

        #region DCB Library attributes
        public const string s_AttributeDcbLibraryFileName = "DcbLibraryFileName";
        public const string s_AttributeDcbLibraryZipFile = "DcbLibraryZipFile";
        public const string s_AttributeDcbLibraryGuid = "DcbLibraryGuid";

        /// <summary>
        /// Four separate attribute keys hold the library version parts: major, minor, service pack
        /// and hotfix.
        /// </summary>
        public const string s_AttributeDcbLibraryMinor = "DcbLibraryMinor";
        public const string s_AttributeDcbLibraryMajor = "DcbLibraryMajor";
        public const string s_AttributeDcbLibraryServicePack = "DcbLibraryServicePack";
        public const string s_AttributeDcbLibraryHotfix = "DcbLibraryHotfix";

        public const string s_AttributeDcbLibraryOaName = "DcbLibraryOaName";
        public const string s_AttributeDcbStandardLibraryDisplayName = "dcblib_SINAMICS_5_2";
        public const string s_AttributeDcbLibraryName = "DcbLibraryName";
        public const string s_AttributeDcbLibraryVersion = "DcbLibraryVersion";
        #endregion

        public const string s_ResourceLink = "Siemens.Automation.ObjectFrame.CoreTarget.FunctionChartsResource2";

        public const string s_GlobalFeedbackId = "Global_Feedback";
    }
}
