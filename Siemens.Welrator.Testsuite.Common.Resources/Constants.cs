namespace Siemens.Welrator.Testsuite.Common.Resources.Constants
{
    /// <summary>
    /// Outcome of a literal, type or semantic check. The name of an error is the key of its message. The parts spell
    /// "no error" in several ways: all of them are the one value 0.
    /// </summary>
    public enum ErrorCodes
    {
        NoError = 0,
        NO_ERROR = NoError,
        No_Error = NoError,
        NONE = NoError,
        Success = NoError,
        success = NoError,
        SEMANTIC_SUCCESS = NoError,

        Invalid = 1,
        EmptyValue,
        EMPTY_INPUT,
        MissingValue,
        OutOfRange,
        SyntaxErrorOutOfRange,
        InvalidFormat,
        InvalidInput,
        InvalidDateValue,
        DatePatternMatch,
        TypeError,
        INVALID_VALUE,
        INVALID_VARIABLE,
        ISREADONLY,
        CantAssignValueToReadOnlyVariable,
        InvalidValueAssigned,
        INVALID_DATATYPE_ASSERT,
        INVALID_DATATYPE_ATF,
        INVALID_DATATYPE_MAPPING,
        INVALID_ST_DATATYPE,
        ST_INVALID_DATATYPE,
        ST_ERR_INVALID_TYPE,
        INVALID_ASSERT_PARAMETER,
        ExpectingAssertCompareType,
        MAXVALUE_MORETHAN_MINVALUE,
        PIN_CONNECTION_CONST_STRING_LENGTH_EXCEEDS,
        PIN_CONNECTION_CONST_VALUE_EXCEEDS_LIMIT,
        PIN_CONNECTION_CONST_VALUE_IS_EMPTY,
        UNDECLARED_IDENTIFIER,
        ComponentNotSearchable,
        IndexOutOfRange,
        InvalidArrayIndex,
        InvalidInterfaceExpression,
        PassVariableIsNotValid,
        DuplicateNode,
        DuplicateStepName,
        MissingStepNode,
        ERR0017_TestStepMissing,
        ERR0022_UnableToTypeConvert,
        UnkownKeyword,
        AssignStatementAfterAssertStatement,
        AssignStatementNotExpected,
        RunStatementAfterAssertStatement,
        RunStatementCycleValueOutofRange,
        RunStatementMissingInStep,
        RepeatedRunStatement,
        InvalidRunStatementCycleValue,
        RunstatementWithConditionNoMemberDataAssignedValue,
        SEMANTIC_UNKNOWN_ERROR,
        WAIT_STATEMENT_EXPECTED,
        ST_ERR_ALIAS_ALREADY_DEFINED,
        ST_ERR_ALIAS_ASSIGN_EXPECTED,
        ST_ERR_ASSERT_EXPECTED,
        ST_ERR_EXTRA_WAIT_STATEMENT,
        ST_ERR_IDENTIFIER_EXPECTED,
        ST_ERR_INVALID_SYNTAX,
        ST_ERR_INVALID_WAIT_NEGATIVE,
        ST_ERR_INVALID_WAIT_SYNTAX,
        ST_ERR_STEP_HAS_BEEN_DECLARED,
        ST_ERR_WAIT_NOT_FOUND,
    }

    /// <summary>
    /// The test suite application an object or a command belongs to. Its name is written as a create command's
    /// "ApplicationContext" argument and as an object's subtype, and parsed back case-sensitively.
    /// </summary>
    public enum ApplicationContext
    {
        Applicationtest,
        Styleguide,
        Systemtest,
        SystemTest,
        SystemTestEditor,
        VCAutoTests,
        System,
        TestcaseEditor,
        SiclApplicationTest,
        TSVSConfig,
        Testsuite,
        UI_COMMAND,
        _StyleGuide,
        ATF,
        INTEGRATED,
        SapLocal,
        // One subtype under several names: an application test case's (written on create and import, read by its
        // clipboard) and a system test case's (written on create and import, read by its clipboard).
        XmlDefaultApplicationName = TestcaseEditor,
        Integrated = TestcaseEditor,
        MultiTestingSystem = System,
        GUI = System,
    }

    /// <summary>
    /// Where copied test suite objects come from. The clipboard support sets it, the paste commands read it.
    /// </summary>
    public enum CopySourceType
    {
        NONE,
        FROM_PROJECT,
        REFERENCEPROJECT,
        REMOTE,
        FROM_LIBRARY,
        FROM_MASTER_COPY,
        MultipleInstances,
        MultipleMaster,
        MultipleRuleset,

        None = NONE,
        none = NONE,
        Invalid = NONE,
        Unknown = NONE,
        NotIdentified = NONE,
        TestProject = FROM_PROJECT,
        WorkflowData = FROM_PROJECT,
        RemoteProjectToPc = REMOTE,
        LibraryToPc = FROM_LIBRARY,
        MasterCopy = FROM_MASTER_COPY,
        LibraryZoomInToPc = FROM_MASTER_COPY,
        Projecnavigator = FROM_PROJECT,
        ReferenceProject = REFERENCEPROJECT,
        RselaxRemoteProject = REMOTE,
        Library = FROM_LIBRARY,
        LibraryElement = FROM_MASTER_COPY,
    }

    /// <summary>
    /// The user's choice when pasted objects clash with existing names: replace the existing ones, or paste under a
    /// new name. The paste dialog sets Replace or Rename; the paste commands read them as Overwrite/AddSuffix/Copy.
    /// </summary>
    public enum PasteConflictResolution
    {
        Cancel,
        Replace,
        Rename,

        Overwrite = Replace,
        AddSuffix = Rename,
        Copy = Rename,
    }
}
