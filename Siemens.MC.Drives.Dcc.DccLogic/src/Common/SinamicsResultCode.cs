/*
 * Numbers every outcome a chart engineering operation can report. Members fall in blocks: 0 for
 * success, 200, a run from 4200 covering general, library and chart import results, 4300 for
 * compile, 4310 to 4326 mostly for online engineering, 4327 onward and 4380 to 4382 for know-how
 * protection, 4360 to 4371 for upload, 4390 for the API, and 1008 outside all blocks. The tail
 * adds alias names sharing a value above; such a value has no single name, so ToString and
 * Enum.GetName may return any alias, and a switch can't list an alias and its target as two cases.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Result codes of the chart engineering operations.
    /// </summary>
    public enum SinamicsResultCode
    {
        /// <summary>
        /// Ok is 0, which is also the default of any SinamicsResultCode field or array element
        /// never assigned, so an unset result reads as success; the alias Success has this same
        /// value.
        /// </summary>
        Ok = 0,
        /// <summary>
        /// 200 stands alone below the 4200 block and is a different value from
        /// DccOperationNotSupported (4363), so a check against one of them does not match the
        /// other.
        /// </summary>
        OperationNotSupported = 200,
        /// <summary>
        /// From here through 4286 the values rise by one with no gap; 4287 to 4289 have no member,
        /// and the next value is 4290.
        /// </summary>
        SilentOperationCancelled = 4200,
        Error_ValueOutOfRange = 4201,
        Error_BlockTypeCreation = 4202,
        Error_TextualReference = 4203,
        Error_InvalidBicoValue = 4204,
        Error_InvalidBicoValueBoolean = 4205,
        /// <summary>
        /// An Info_ value inside a run of Error_ values; nothing in this enum marks severity except
        /// the prefix of the name.
        /// </summary>
        Info_ChartName = 4206,
        Error_LibraryIsMissingForBlockType = 4207,
        Error_ParameterNumberCollisionDuringAutomaticPublish = 4208,
        Error_StudioLibBlockWithSameNameNotSupported = 4209,
        Error_InvalidName = 4210,
        Error_TargetSystemIncompatible = 4211,
        Error_NoMoreFreeBlockNumberInChart = 4212,
        Error_NoMoreFreeParameterNumberInDriveObject = 4213,
        Error_NoMoreFreeChartNumberInDriveObject = 4214,
        Info_ParameterNumberChanged = 4215,
        Error_BicoConnectionChangeIncompatibility = 4216,
        Error_DccIsNotSupportedByTarget = 4217,
        Decision_LibraryVersionUpdate = 4218,
        Warning_TimesliceSettingDoesNotExist = 4219,
        Warning_TimesliceSettingDefaultIsSelected = 4220,
        Error_OnlineEditingIsNotSupported = 4221,
        Error_PinIsNotConnectable = 4222,
        Upload_Warning_StarterProjectInTheDevice = 4223,
        Upload_Info_Started = 4224,
        Upload_Info_Finished = 4225,
        Import_Info_BicoParameterCreated = 4226,
        Error_DcbLibNotSupportedOnDevice = 4227,
        LibraryImport_Error_Duplicated = 4228,
        LibraryImport_Error_StandardLibAlreadyAvailable = 4229,
        LibraryImport_Error_UnsupportedLibraryType = 4230,
        LibraryImport_Error_CouldNotParseStudioLib = 4231,
        LibraryImport_Error_OverallPinLimitExceeded = 4232,
        LibraryImport_Error_GenericPinLimitExceeded = 4233,
        Import_Info_Started = 4234,
        Import_Info_Finished = 4235,
        Import_Error = 4236,
        Import_Error_BlockCreation = 4237,
        Import_Error_NoCompiledClassicChart = 4238,
        Import_Error_BlockTypeNotFound = 4239,
        Import_Error_ChartCreation = 4240,
        Import_Error_ConnectionCreationNotSupported = 4241,
        Import_Error_ContainsChartWithSameName = 4242,
        Import_Info_BicoParameterOverwrite = 4243,
        Import_Error_DccImportException = 4244,
        Import_Error_PublishedStructAlarmId = 4245,
        Import_Error_FileNotExists = 4246,
        Import_Error_IllegalConnection = 4247,
        Import_Error_IllegalInstanceType = 4248,
        Import_Error_InterfaceCreation = 4249,
        Import_Error_CannotCreateConnection = 4250,
        Import_Error_LayoutSettings = 4251,
        Import_Error_MultipleRuntimeGroup = 4252,
        Import_Error_NotSupportedLibrary = 4253,
        Import_Error_ParameterDefinitionSyntaxError = 4254,
        Import_Error_PinNotExists = 4255,
        Import_Error_ProblemInClassicImportFormat = 4256,
        Import_Error_ResolveNotUniquePinPinConnection = 4257,
        Import_Error_SetInvisible = 4258,
        Import_Error_SetTest = 4259,
        Import_Error_TextblockCreation = 4260,
        Import_Error_TextBlockParse = 4261,
        Import_Error_TypicalNotSupported = 4262,
        Import_Error_UnitName = 4263,
        Import_Error_UnknownFormat = 4264,
        Import_Error_CouldNotParseFormatVersion = 4265,
        Import_Error_DifferentDccFormatVersion = 4266,
        Import_Error_KnowHowProtected = 4267,
        Import_Error_SimotionChart = 4268,
        Import_Error_XmlParseError = 4269,
        Import_Error_FileContentCompromised = 4270,
        Import_Error_SchemaError = 4271,
        Import_Error_DcbTypeDifferentVersionAlreadyUsed = 4272,
        Import_Error_TiaRunSequenceIncompatiblity = 4273,
        Import_Error_FileAlreadyInUse = 4274,
        LibraryImport_Error_InvalidHash = 4275,
        Import_Info_TextualConnectionCreated = 4276,
        Import_Info_BicoParameterOverwriteByTextualReference = 4277,
        Import_Info_ConnectionNotCreatedLong = 4278,
        Import_Info_ConnectionChangedLong = 4279,
        Export_Error_Info = 4280,
        Export_Error_UndefinedBlockType = 4281,
        Import_Info_MissedConnectionPartnerLong = 4282,
        LibraryImport_Error_IntegrityCheckFailed = 4283,
        LibraryImport_Error_UserAborted = 4284,
        Error_ExtLibraryNotSupportedOnFwVersion = 4285,
        Error_ExtLibraryNotSupportedOnDeviceGeneric = 4286,
        Error_UserHasInsufficientPermission = 4290,
        /// <summary>
        /// Compile results use 4300 to 4303, then the numbering jumps to 4310.
        /// </summary>
        Compile_Info_Success = 4300,
        Compile_Error_TextualReference = 4301,
        Compile_Error_UndefinedBlockType = 4302,
        Compile_Error_ChartInterfaceWithoutConnection = 4303,
        /// <summary>
        /// 4310 to 4326 run without a gap; the OnlineEngineering names begin at 4313, and the one
        /// at 4319 has no underscore after that prefix, so a text search for OnlineEngineering_
        /// misses it.
        /// </summary>
        Info_ConnectionDroppedDueToDODeletion = 4310,
        Info_ParameterResetDueToDODeletion = 4311,
        Error_MonitoringDisabledDueToChartSequenceInconsistency = 4312,
        OnlineEngineering_Error_ESIssue = 4313,
        OnlineEngineering_Error_NoResponse = 4314,
        OnlineEngineering_Error_RTIssue = 4315,
        Import_Error_InvalidDeltaFile = 4316,
        OnlineEngineering_Error_Inconsistency = 4317,
        OnlineEngineering_Error_MonitoringOff = 4318,
        OnlineEngineeringError_NotSupportedVersionOnDevice = 4319,
        OnlineEngineering_Error_KhpOrWriteProtection = 4320,
        OnlineEngineering_Error_LibraryNotAvailableOnline = 4321,
        OnlineEngineering_Error_NotSupportedDeltaChangeVersion = 4322,
        OnlineEngineering_Error_UnmovableBlock = 4323,
        OnlineEngineering_Warning_FaultyTransaction = 4324,
        OnlineEngineering_Error_TooManyChangesSafeguard = 4325,
        OnlineEngineering_Error_ChartInterfaceDoesNotLeadToSinglePin = 4326,
        /// <summary>
        /// Know-how protection codes take 4327 to 4349 without a gap and resume at 4380 to 4382, so
        /// a range test on the first block misses those three.
        /// </summary>
        ChartKhp_Info_Started = 4327,
        ChartKhp_Info_Finished = 4328,
        ChartKhp_Error_CompileAndPersistSelectedCharts = 4329,
        ChartKhp_Error_ExportSelectedCharts = 4330,
        ChartKhp_Error_SetCfcFlag = 4331,
        ChartKhp_Error_EditingIsNotSupported = 4332,
        ChartKhp_Error_GetAndPersistParameterDescriptions = 4333,
        ChartKhp_Error_MultipleChartsEncryptedWithDifferentPasswordsOrSessions = 4334,
        ChartKhp_Error_EncryptSelectedCharts = 4335,
        ChartKhp_Error_PersistLibraries = 4336,
        ChartKhp_Error_OutboundConnectionsToUnselectedCharts = 4337,
        ChartKhp_Error_DisallowedConnectionOnPin = 4338,
        ChartKhp_Error_DecryptionFailed = 4339,
        ChartKhp_Error_PasswordsDoNotMatch = 4340,
        ChartKhp_Error_UnableToRetrieveEncryptedChartData = 4341,
        ChartKhp_Error_ImportSelectedCharts = 4342,
        ChartKhp_Error_InconsistentSelection = 4343,
        ChartKhp_Info_PreliminaryChecksPerformed = 4344,
        ChartKhp_Error_ProtectedChartsCannotBeOpened = 4345,
        ChartKhp_Error_ParameterNumberCollision = 4346,
        ChartKhp_Error_DifferentLibraryVersionOnTargetDevice = 4347,
        ChartKhp_Error_RefuseLibraryUpdate = 4348,
        ChartKhp_Error_ChartUpdateFailedForNewContext = 4349,
        /// <summary>
        /// 4350 stands alone between the know-how block and the upload block.
        /// </summary>
        CutAndPaste_Error_ActionIsNotAllowedBetweenDeviceOrDriveObject = 4350,
        /// <summary>
        /// Upload codes run 4360 to 4362, DccOperationNotSupported takes 4363, and ClassicUpload
        /// resumes at 4364 to 4369 before the two quantity limit codes 4370 and 4371.
        /// </summary>
        Upload_Info_ProjectWasDownloadedWithVersionOfDccEs = 4360,
        Upload_Error_ProjectUploadBlockedAsFeaturesFromNewerDccAreUsed = 4361,
        Upload_Warning_AdditionalEsDataWasNotUploaded = 4362,
        DccOperationNotSupported = 4363,
        ClassicUpload_Warning_OnlineEngineering = 4364,
        ClassicUpload_Warning_UnsupportedFirmwareVersion = 4365,
        ClassicUpload_Error_Generic = 4366,
        ClassicUpload_Error_DecodingFailed = 4367,
        ClassicUpload_Info_UploadStarted = 4368,
        ClassicUpload_Warning_SourceMissing = 4369,
        SinamicsIntegrated_QuantityStructureLimitExceeeded = 4370,
        SinamicsIntegrated_QuantityStructureLimitExceeededWithConsequence = 4371,
        ChartKhp_Error_NVRamBlockPreventsSameDeviceChartCopy = 4380,
        ChartKhp_Error_ChartCopyToSameDriveObject = 4381,
        ChartKhp_Error_NVRamBlockPreventsSameDeviceChartImport = 4382,
        /// <summary>
        /// Same name as OpennessResultCode.Openness_Error_InvalidTypeForPin, but that member is
        /// 1000 and this one 4390; casting the number across carries 4390 into OpennessResultCode,
        /// where no member has it.
        /// </summary>
        Openness_Error_InvalidTypeForPin = 4390,

        /// <summary>
        /// The framework's conversion result for a value outside its type's range.
        /// </summary>
        BL_InvalidValue = 1008,

        // Other names the callers use for the codes above.
        Success = Ok,
        /// <summary>
        /// These two names spell their own values, 4201 and 4363; Success just above likewise
        /// shares Ok's 0, and like every alias below, none adds a new value.
        /// </summary>
        _4201 = Error_ValueOutOfRange,
        _4363 = DccOperationNotSupported,
        /// <summary>
        /// 4201 ends up with five names: Error_ValueOutOfRange, _4201 and these three;
        /// (SinamicsResultCode)4201 compares equal to all of them, and its printed name can be any
        /// one.
        /// </summary>
        Error_ValueOutOfRange_1s1s = Error_ValueOutOfRange,
        Pin_Value_Outside_Range_Min_Max = Error_ValueOutOfRange,
        DccInvalidParameterNumberInvalidValue = Error_ValueOutOfRange,
        InvalidBicoValue = Error_InvalidBicoValue,
        InvalidBicoSimpleValue = Error_InvalidBicoValueBoolean,
        ImportLibraryIsMissing = Error_LibraryIsMissingForBlockType,
        DccInvalidNameChartName = Error_InvalidName,
        /// <summary>
        /// Three names share 4213 here, and the two lines after this one give 4214 two more names
        /// besides its own.
        /// </summary>
        INALLOCATION_CONNOT_GET_FREE_PARAM_NUMBER = Error_NoMoreFreeParameterNumberInDriveObject,
        DccNoMoreFreeParameterNumberInDriveObject = Error_NoMoreFreeParameterNumberInDriveObject,
        DccTooManyChartsChart = Error_NoMoreFreeChartNumberInDriveObject,
        DCC_Import_Error_DeviceChartLimitReached = Error_NoMoreFreeChartNumberInDriveObject,
        /// <summary>
        /// An alias whose Error_ prefix differs from its target's Warning_ prefix; the value is
        /// 4220 either way, so code testing the value can't tell which name was meant.
        /// </summary>
        Error_RtgSettingsRestoredFromSwTimeslice = Warning_TimesliceSettingDefaultIsSelected,
        /// <summary>
        /// From here the library import aliases map onto LibraryImport_Error_ members; 4228 and
        /// 4231 each gain two more names.
        /// </summary>
        LibraryImportAlreadyAvailable = LibraryImport_Error_Duplicated,
        DCBLibraryImportError_AlreadyImported = LibraryImport_Error_Duplicated,
        LibraryImportStandardLibraryAlreadyAvailable = LibraryImport_Error_StandardLibAlreadyAvailable,
        LibraryImportUnsupportedLibraryType = LibraryImport_Error_UnsupportedLibraryType,
        LibraryImportCorruptedStudioLibrary = LibraryImport_Error_CouldNotParseStudioLib,
        DCBLibraryImportError_Create = LibraryImport_Error_CouldNotParseStudioLib,
        LibraryImportOverallPinLimitExceeded = LibraryImport_Error_OverallPinLimitExceeded,
        LibraryImport_Ext_Pin_LimitError = LibraryImport_Error_OverallPinLimitExceeded,
        LibraryImportGenericPinLimitExceeded = LibraryImport_Error_GenericPinLimitExceeded,
        LibraryImport_Ext_Generic_LimitError = LibraryImport_Error_GenericPinLimitExceeded,
        LibraryImportLatchIntegrityBroken = LibraryImport_Error_InvalidHash,
        LibraryImportStatisticDataIntegrityBroken = LibraryImport_Error_IntegrityCheckFailed,
        /// <summary>
        /// Import aliases: 4246 gets two extra names, one with a DCBLibraryImport prefix, so that
        /// name resolves into the Import_Error range.
        /// </summary>
        DccImportFailed = Import_Error,
        DccImportBlockCreationFailed = Import_Error_BlockCreation,
        DccImportBlockTypeNotFound = Import_Error_BlockTypeNotFound,
        DccImportChartCreationFailed = Import_Error_ChartCreation,
        ImportChartWithSameNameAlreadyAvailable = Import_Error_ContainsChartWithSameName,
        ApcAlarmIdNotEqualInDriveobject = Import_Error_PublishedStructAlarmId,
        IMPORT_FILE_NOT_FOUND = Import_Error_FileNotExists,
        DCBLibraryImportError_FileNotFound = Import_Error_FileNotExists,
        DccInvalidDocument = Import_Error_XmlParseError,
        DccLibraryImportDcbTypeAlreadyExistsWithDifferentVersion = Import_Error_DcbTypeDifferentVersionAlreadyUsed,
        /// <summary>
        /// 4274 ends up with four names, including LibraryImport_Error_FileAccess two lines down; a
        /// file in use and a library file access error are one value here.
        /// </summary>
        ImportFileAlreadyInUse = Import_Error_FileAlreadyInUse,
        DCBLibraryImportError_LockForWrite = Import_Error_FileAlreadyInUse,
        LibraryImport_Error_FileAccess = Import_Error_FileAlreadyInUse,
        /// <summary>
        /// The two export aliases point at 4280 and 4281; the Exception-named one is 4281,
        /// Export_Error_UndefinedBlockType.
        /// </summary>
        DccGeneralExportExceptionFailed = Export_Error_Info,
        DccGeneralExportExceptionException = Export_Error_UndefinedBlockType,
        /// <summary>
        /// A third name for 4363, after DccOperationNotSupported and _4363.
        /// </summary>
        PUBLISH_VARIABLE_TYPE_NOT_SUPPORTED = DccOperationNotSupported,
        /// <summary>
        /// Same value, 4346, as ChartKhp_Error_ParameterNumberCollision.
        /// </summary>
        ChartKhp_Error_ParameterExitsAlready = ChartKhp_Error_ParameterNumberCollision,
    }
}
