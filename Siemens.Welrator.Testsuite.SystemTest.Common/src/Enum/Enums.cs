namespace Siemens.Welrator.Testsuite.SystemTest.Common.Enum
{
    /// <summary>
    /// Outcome of executing one or more system test cases. The interpreter (012), the precondition
    /// check and execution helper (083) and the Openness command (085) each name a status in their
    /// own words; names that mean the same outcome share one value.
    /// </summary>
    public enum ExecutionStatus
    {
        Success,
        Passed = Success,
        Prerequisite = Success,
        Fail,
        StepInconclusive = Fail,
        Error,
        Cancelled,
        AbortedByUser = Cancelled,
        PreconditionNotMet,
        NotExecuted = PreconditionNotMet,
        InvalidTargetAddress = PreconditionNotMet,
        NotPrecondition,
        ConnectionError,
        NotConnected = ConnectionError,
        TargetNotInRunState,
        ServerNotRunning = TargetNotInRunState,
        TargetNotSupported
    }

    /// <summary>
    /// Outcome of one step. A statement that could not be carried out marks its step Fail or
    /// Failed, which the result view shows as inconclusive.
    /// </summary>
    public enum StepExecutionStatus
    {
        OK,
        Inconclusive,
        Fail = Inconclusive,
        Failed = Inconclusive
    }

    /// <summary>
    /// Outcome of one statement, as the interpreter (012) sets it and the loggers (083) read it.
    /// </summary>
    public enum StatementExecutionStatus
    {
        Pass,
        Success = Pass,
        Fail,
        Failed = Fail,
        Error,
        Inconclusive,
        SyntaxError,
        DeviationError,
        ReadOperationError,
        ReadError = ReadOperationError,
        WriteOperationError,
        ReconnectError,
        ConnectionError = ReconnectError,
        ConversionErrorForRead,
        ConversionErrorForWrite,
        NotSupportedSchema,
        NoDataFound,
        TypeMismatch,
        InvalidData,
        SystemError
    }

    /// <summary>
    /// Status of one imported file. The completion names are the feedback message keys.
    /// </summary>
    public enum FileImportStatus
    {
        File,
        ReadInProgress = File,
        StartImport = File,
        FileImportCompletedSuccessfully,
        FileImportCompletedWithWarnings,
        FileImportCompletedWithError,
        FileImportFailed,
        FileImportAborted
    }

    /// <summary>
    /// Status of one imported test case. The result names are the feedback message keys.
    /// </summary>
    public enum TestcaseImportStatus
    {
        GeneratingTestcases,
        InProgress = GeneratingTestcases,
        StartImport = GeneratingTestcases,
        TestcaseImportCompletedSuccessfully,
        TestcaseImportCompletedWithWarnings,
        TestcaseImportFailed,
        TestcaseImportFailedIncorrectDefinition
    }

    /// <summary>
    /// The block of a system test file a line belongs to.
    /// </summary>
    public enum TestcaseBlockType
    {
        None,
        Test_Case,
        PropertyBlock,
        TestcaseData,
        Invalid
    }

    /// <summary>
    /// Where the property block reader stands within a "NAME : VALUE" property line.
    /// </summary>
    public enum PropertyState
    {
        Unknown,
        ReadingValue,
        FindingEndOfValue,
        Invalid
    }

    /// <summary>
    /// Data access operations of the system test DAL (066).
    /// </summary>
    public enum TestcaseOperation
    {
        None,
        CreateTestcaseWithDefaultValues,
        CreateTestcaseWithImportedValues,
        UpdateTestcaseForName,
        FindTestcaseForName,
        UpdateTestcaseForFoldingInfo,
        UpdateTestcaseForTestcaseData,
        UpdateTestcaseForPropertyInfo,
        UpdateTestcaseWithImportedValues,
        LoadTestcase,
        DeleteTestcase,
        PasteTestcase,
        UpdateTestcaseScope,
        FindTestcase
    }
}

namespace Siemens.Welrator.Testsuite.SystemTest.Common.Enum
{
    /// <summary>
    /// Findings of the system test file reader and import validator (080). The import commands of
    /// the editor (057) and of Openness (085) read some findings under their own names; those
    /// names share the value of the finding the validator reports.
    /// </summary>
    public enum DataValidationErrorCodes
    {
        Success,
        DefaultValue,
        DataNotValid,
        InvalidTestsuiteName,
        InvalidTestcaseName,
        TestcaseNameIsNull,
        TestcaseNameMissingQuotes,
        TestcaseIsEmpty,
        TestcaseContentNodeIsEmpty,
        InvalidTestcaseExportSyntax,
        EndTestcaseMissing,
        DuplicateTestcaseNameInSameFile,
        DuplicateObjectwithSameName = DuplicateTestcaseNameInSameFile,
        TestcaseAlreadyPresenet,
        ObjectAlreadyExists = TestcaseAlreadyPresenet,
        InvalidAuthorName,
        InvalidAuthor = InvalidAuthorName,
        InvalidAuthorProperty = InvalidAuthorName,
        InvalidVersion,
        InvalidVersionProperty = InvalidVersion,
        InvalidServerAddress,
        MissingOpcuaServerAddressProperty = InvalidServerAddress,
        ErrorInServerAddress,
        InvalidOpcuaServerAddress = ErrorInServerAddress,
        InvalidOpcuaServerAddressProperty = ErrorInServerAddress,
        ErrorInFolderPath,
        InvalidFolderPath = ErrorInFolderPath,
        ErrorInserverInterfaceType,
        InvalidServerInterface = ErrorInserverInterfaceType,
        InvalidServerInterfaceReference = ErrorInserverInterfaceType,
        TestcaseCallingAnotherTestcaseFromWithInItself,
        UndefinedTestBenchUsedInTestcase,
        GlobalErrorCodesNotInUse,
        TestBenchContainsMultipleSameNameTestdevice,
        TestdeviceInTestbenchIsNotDefined,
        TestdeviceIsNotUsedorNotavailable,
        TestcasesContainsUndefinedTestdevicesorTestbenches,
        XMLSchemaNotFound,
        InvalidXSDSchema,
        InvalidEnumValue,
        MissingRequiredProperty,
        InvalidPropertyDataType
    }
}
