/*
 * Declares the contracts through which hooks, task resolution, variables and wiring charts are
 * reached, and the enumerations whose values these and other callers pass around. Both task
 * contexts share IHookOnlineAccess. ITaskHookContext is also its own IHookExecution type argument,
 * so a hook hands Execute a function that receives this same context. IVariable and IWiringChart
 * pair a change with a Can method taking the same leading arguments. Most enums add alias members
 * after their core values. Aliases share a number, so Enum.Parse accepts every spelling, while
 * ToString and GetName return just one of the names sharing that number, and not always the same
 * one.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
    /// <summary>
    /// Because it names itself as the IHookExecution type argument, both Execute overloads take a
    /// Func of ITaskHookContext returning IEsResult. A hook therefore reads Program, Statement and
    /// the task fields from the object passed to its function, and CheckOnly comes from that same
    /// base.
    /// </summary>
    public interface ITaskHookContext : Siemens.Welrator.FunctionCharts.Targets.IHookExecution<ITaskHookContext>, Siemens.Welrator.FunctionCharts.Logic.Interfaces.IHookOnlineAccess
    {
        HookCallContext CallContext { get; }
        /// <summary>
        /// Program and Statement are typed only as IDomainObject, so code needing more than the
        /// domain object contract has to test or cast them at run time.
        /// </summary>
        Siemens.Welrator.ES.Interfaces.IDomainObject Program { get; }
        Siemens.Welrator.ES.Interfaces.IDomainObject Statement { get; }
        /// <summary>
        /// TaskAdded with NewTask and TaskRemoved with OldTask form two flag-and-object pairs. The
        /// interface binds nothing about the object while its flag is false, so read the flag
        /// before the object.
        /// </summary>
        bool TaskAdded { get; }
        Siemens.Welrator.ES.Interfaces.IDomainObject NewTask { get; }
        bool TaskRemoved { get; }
        Siemens.Welrator.ES.Interfaces.IDomainObject OldTask { get; }
    }

    /// <summary>
    /// Unlike ITaskHookContext it has no IHookExecution base, so there is no CheckOnly or Execute
    /// here; the outstanding work comes back as ResolutionItem values from GetPendingItems.
    /// </summary>
    public interface ITaskResolutionContext : Siemens.Welrator.FunctionCharts.Logic.Interfaces.IHookOnlineAccess
    {
        HookCallContext CallContext { get; }
        /// <summary>
        /// Destination and ContextObject are both plain IDomainObject. CallContext has the same
        /// HookCallContext type as in ITaskHookContext, so one handler can inspect either context's
        /// call context the same way.
        /// </summary>
        Siemens.Welrator.ES.Interfaces.IDomainObject Destination { get; }
        Siemens.Welrator.ES.Interfaces.IDomainObject ContextObject { get; }
        /// <summary>
        /// GetPendingItems is a method returning IEnumerable, so each call may produce a new
        /// sequence; keep a materialized copy when the items are needed more than once.
        /// </summary>
        System.Collections.Generic.IEnumerable<ResolutionItem> GetPendingItems();
    }

    /// <summary>
    /// The Obsolete attribute has a message but no error flag, so each use of ITypeUpdate raises a
    /// build warning carrying that message rather than an error.
    /// </summary>
    [System.Obsolete("Use IFunctionChartsFrame.TypeUpdateService instead")]
    public interface ITypeUpdate
    {
        /// <summary>
        /// Both Compare overloads hand the difference out through an out parameter and report
        /// success in the returned IEsResult. That IObjectDifference is the type Update takes,
        /// which makes Compare the usual source of Update's first argument.
        /// </summary>
        Siemens.Welrator.ES.ErrorHandling.IEsResult Compare(Siemens.Welrator.FunctionCharts.Logic.Interfaces.OrganizationUnitParams orgUnitParams, out Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.IObjectDifference difference);
        Siemens.Welrator.ES.ErrorHandling.IEsResult Compare(Siemens.Welrator.ES.Interfaces.IDomainObject orgUnit, out Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.IObjectDifference difference);
        /// <summary>
        /// Update takes the difference together with a TypeUpdateInfo. ITypeUpdateService.Compare,
        /// in the TypeUpdate namespace, instead returns the difference inside
        /// IEsResult&lt;IObjectDifference&gt;, with no out parameter.
        /// </summary>
        Siemens.Welrator.ES.ErrorHandling.IEsResult Update(Siemens.Welrator.FunctionCharts.Logic.TypeUpdate.IObjectDifference difference, Siemens.Welrator.FunctionCharts.Logic.Interfaces.TypeUpdateInfo updateInfo);
    }

    /// <summary>
    /// Combines IExpression, IDomainObject and IServiceProvider, so a variable can be passed
    /// wherever an expression or domain object is expected, and GetService may return further
    /// services for it.
    /// </summary>
    public interface IVariable : Siemens.Welrator.FunctionCharts.Logic.Interfaces.IExpression, Siemens.Welrator.ES.Interfaces.IDomainObject, System.IServiceProvider
    {
        /// <summary>
        /// The parameterless overload returns every count as a read-only list of int pairs, while
        /// the other returns one int for one IO variable. Counts are therefore changed only through
        /// SetInstanceCount.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<System.Collections.Generic.KeyValuePair<int, int>> GetInstanceCount();
        int GetInstanceCount(Siemens.Welrator.ES.Interfaces.IDomainObject ioVariable);
        /// <summary>
        /// CanSetInstanceCount takes the same ioVariable and count as SetInstanceCount and also
        /// answers with an IEsResult, so a count can be tested before it is written.
        /// </summary>
        Siemens.Welrator.ES.ErrorHandling.IEsResult CanSetInstanceCount(Siemens.Welrator.ES.Interfaces.IDomainObject ioVariable, int count);
        Siemens.Welrator.ES.ErrorHandling.IEsResult SetInstanceCount(Siemens.Welrator.ES.Interfaces.IDomainObject ioVariable, int count);
        /// <summary>
        /// collectionParams defaults to null, so GetIOVariables() with no argument is a legal call.
        /// </summary>
        Siemens.Welrator.ES.Interfaces.IDomainObjectCollection GetIOVariables(Siemens.Welrator.ES.Interfaces.DomainCollectionParams collectionParams = null);
        /// <summary>
        /// IsInherited asks about the variable as a whole; IsValueInherited asks about one
        /// attribute, picked by its int id.
        /// </summary>
        bool IsInherited();
        bool IsValueInherited(int attributeId);

        /// <summary>Replace variable</summary>
        /// <param name="newType">Instance, type data record, or name (string) of new type</param>
        Siemens.Welrator.ES.ErrorHandling.IEsResult CanReplaceWith(object newType);

        /// <summary>Replace variable</summary>
        /// <param name="newType">Instance, type data record, or name (string) of new type</param>
        Siemens.Welrator.ES.Interfaces.ICreationResult ReplaceWith(object newType, out System.Collections.Generic.IList<Siemens.Welrator.ES.ErrorHandling.IEsResult> results);
    }

    public interface IWiringChart : Siemens.Welrator.ES.Interfaces.IDomainObject, System.IServiceProvider
    {
        /// <summary>
        /// CanCreateStatement returns ICreationResult, the same type as CreateStatement, so the
        /// check and the real call report in one shape. Pass both the same type and initializer to
        /// test a creation before making it.
        /// </summary>
        Siemens.Welrator.ES.Interfaces.ICreationResult CanCreateStatement(object type, Siemens.Welrator.FunctionCharts.Logic.Interfaces.StatementParams initializer);

        /// <summary>Create statement</summary>
        /// <param name="type">Instance, type data record, or name (string) of statement type</param>
        Siemens.Welrator.ES.Interfaces.ICreationResult CreateStatement(object type, Siemens.Welrator.FunctionCharts.Logic.Interfaces.StatementParams initializer);
    }

    /// <summary>
    /// Core values are neither in numeric order nor dense: 10 to 15, 28 to 31, 37 to 41, 44 to 48,
    /// 64, 73 to 80 and 82 are unused. Casting any int to this enum succeeds in C#, so check a
    /// converted number with Enum.IsDefined or a range test before trusting it.
    /// </summary>
    public enum IecDataType
    {
        Undef = 0,
        Bool = 1,
        Byte = 2,
        Char = 3,
        Word = 4,
        Int = 5,
        DWord = 6,
        DInt = 7,
        Real = 8,
        WChar = 9,
        /// <summary>
        /// S5Time is declared before Date but holds 19, after TimeOfDay's 18, because each member's
        /// number comes from its initializer, not from where it is declared.
        /// </summary>
        S5Time = 19,
        Date = 16,
        Time = 17,
        TimeOfDay = 18,
        Counter = 20,
        Timer = 21,
        DateAndTime = 22,
        LDate = 23,
        LTime = 24,
        LTimeOfDay = 25,
        LDateAndTime = 26,
        DTL = 27,
        WString = 32,
        String = 33,
        Pointer = 34,
        S7Any = 35,
        Variant = 36,
        Array = 42,
        Struct = 43,
        /// <summary>
        /// The generic group counts down from AnyBit 59 to AnyDerived 53, with AnyDate to AnyString
        /// at 60 to 63 in between, so 53 to 63 form one block with no gaps.
        /// </summary>
        AnyBit = 59,
        AnyInt = 58,
        AnyReal = 57,
        AnyNum = 56,
        AnyDate = 60,
        AnyDuration = 61,
        AnyChar = 62,
        AnyString = 63,
        AnyMagnitude = 55,
        AnyElementary = 54,
        AnyDerived = 53,
        SInt = 65,
        LInt = 66,
        USInt = 67,
        UInt = 68,
        UDInt = 69,
        ULInt = 70,
        LReal = 71,
        LWord = 72,
        SDTime = 81,
        /// <summary>
        /// The block values 49 to 51 and Any at 52 sit just below the generic block, so 49 through
        /// 63 are all used.
        /// </summary>
        BlockFB = 49,
        BlockFC = 50,
        BlockDB = 51,
        Any = 52,
        StructAlarmID = 83,
        // The names the callers use: other names of the values above, and the further values they need.
        Undefined = Undef,
        /// <summary>
        /// Nine names, Undef through Null, share 0, which is also the value of any IecDataType
        /// field that has not been assigned.
        /// </summary>
        Unknown = Undef,
        None = Undef,
        /// <summary>
        /// None and NONE differ only in case. C# keeps both as separate members, and Enum.Parse
        /// without ignoreCase maps each spelling to 0.
        /// </summary>
        NONE = Undef,
        _Undefined = Undef,
        UNDEFINED = Undef,
        Unspecified = Undef,
        Null = Undef,
        BOOL = Bool,
        eBOOL = Bool,
        dtBOOL = Bool,
        TypeBool = Bool,
        Boolean = Bool,
        PrimitiveBoolean = Bool,
        BYTE = Byte,
        WORD = Word,
        DWORD = DWord,
        INT = Int,
        TypeInt = Int,
        IntType = Int,
        DINT = DInt,
        REAL = Real,
        TypeReal = Real,
        SINT = SInt,
        USINT = USInt,
        UINT = UInt,
        TypeUInt = UInt,
        /// <summary>
        /// __iecUnsignedShort takes UInt's value, 68, not USInt's 67.
        /// </summary>
        __iecUnsignedShort = UInt,
        UDINT = UDInt,
        LINT = LInt,
        ULINT = ULInt,
        LREAL = LReal,
        TypeLReal = LReal,
        TypeString = String,
        TIME = Time,
        LTIME = LTime,
        S5TIME = S5Time,
        DATE = Date,
        LDATE = LDate,
        Time_Of_Day = TimeOfDay,
        TOD = TimeOfDay,
        TypeTOD = TimeOfDay,
        LTime_Of_Day = LTimeOfDay,
        LTOD = LTimeOfDay,
        Date_And_Time = DateAndTime,
        DT = DateAndTime,
        TypeDT = DateAndTime,
        LDate_And_Time = LDateAndTime,
        LDATE_AND_TIME = LDateAndTime,
        ARRAY = Array,
        STRUCT = Struct,
        StructVariable = Struct,
        /// <summary>
        /// UDT, StructVariable and DT_STRUCT all resolve to Struct, 43. A switch may list only one
        /// name of any alias group, since two case labels with the same value do not compile, and
        /// the value cannot tell which name was written.
        /// </summary>
        UDT = Struct,
        DT_STRUCT = Struct,
        /// <summary>
        /// StructAlarmId differs from StructAlarmID only in the case of its last letter; both are
        /// 83.
        /// </summary>
        StructAlarmId = StructAlarmID,
        Block_FB = BlockFB,
        Block_FC = BlockFC,
        Block_DB = BlockDB,
        Any_Bit = AnyBit,
        Any_Int = AnyInt,
        anyInt = AnyInt,
        Any_Real = AnyReal,
        anyReal = AnyReal,
        Any_Num = AnyNum,
        anyNum = AnyNum,
        Any_Date = AnyDate,
        Any_Duration = AnyDuration,
        Any_Char = AnyChar,
        Any_String = AnyString,
        Any_Magnitude = AnyMagnitude,
        Any_Elementary = AnyElementary,
        GenericAny_Atom = AnyElementary,
        GenericClass = AnyElementary,
        Any_Derived = AnyDerived,
        WELRATOR_ANY = Any,
        /// <summary>
        /// Members from Any_Type on are new values running 84 to 101 in order, directly after
        /// StructAlarmID's 83, and VOID is the only alias among them.
        /// </summary>
        Any_Type = 84,
        Void = 85,
        VOID = Void,
        ArrayOfStructs = 86,
        ValueType = 87,
        Connector = 88,
        NotSupportedType = 89,
        anyUnsigned = 90,
        SIN = 91,
        SIGN8STATUS = 92,
        BCD_S3 = 93,
        BCD_U3 = 94,
        BCD_S5 = 95,
        BCD_U5 = 96,
        BCD_S7 = 97,
        BCD_U7 = 98,
        SLT_D_D_TYPE = 99,
        ARRAY_OF_INT = 100,
        /// <summary>
        /// LDT is a value of its own, 101, not an alias of LDateAndTime's 26, while DT above does
        /// alias DateAndTime.
        /// </summary>
        LDT = 101,
    }

    /// <summary>
    /// The core values are single bits from 1 to 16 and combine with |. For example Valid | Value |
    /// Structured is 1 + 2 + 8 = 11, and a test such as (flags &amp; Structured) != 0 also matches
    /// ChildItems, which is the same bit.
    /// </summary>
    [System.Flags]
    public enum IecDataTypeFlags
    {
        None = 0,
        Valid = 1,
        Value = 2,
        Parameterizable = 4,
        Structured = 8,
        Generic = 16,
        // The names the callers use: other names of the values above, and the further values they need.
        ChildItems = Structured,
    }

    /// <summary>
    /// Modified is 1 and Initial 2, though they are declared in the other order. NotEmpty equals
    /// Initial, so code testing for NotEmpty also accepts Initial.
    /// </summary>
    public enum LoupeState
    {
        Empty = 0,
        Initial = 2,
        Modified = 1,
        // The names the callers use: other names of the values above, and the further values they need.
        NotEmpty = Initial,
        /// <summary>
        /// The values from Unknown on, 3 to 6, are states of their own, not aliases.
        /// </summary>
        Unknown = 3,
        Matched = 4,
        NotMatched = 5,
        Activated = 6,
    }

    /// <summary>
    /// Protected is 3 and Member 2, though declared in that order. Restricted follows Protected to
    /// 3, and each *Path alias takes its base's number.
    /// </summary>
    public enum LogicalPathNodeType
    {
        None = 0,
        Child = 1,
        Protected = 3,
        Member = 2,
        // The names the callers use: other names of the values above, and the further values they need.
        NoPath = None,
        ChildPath = Child,
        MemberPath = Member,
        Restricted = Protected,
    }

    /// <summary>
    /// Alias chains resolve through earlier aliases: ShareToControl is UseOtherTask, which is
    /// Special, so 1; Cyclic reaches Default, 0; EventTriggered reaches Suppress, 2. A new name has
    /// to join one of these numbers unless it is given a value of its own.
    /// </summary>
    public enum MainTaskMode
    {
        /// <summary>
        /// Default is 0, the value of any unassigned MainTaskMode. Null, None, Undefined,
        /// Automatic, Inherited, Disabled, UseContainingTask and Cyclic all read back as this same
        /// value.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Suppress is 2, and SUPPRESSED, Unassigned, AutoDetectTask and EventTriggered share it.
        /// </summary>
        Suppress = 2,
        Special = 1,
        // The names the callers use: other names of the three modes Statement.SetMainTask takes (the containing task,
        // a task given, no main task of its own), as each caller sets or reads it.
        Set = Special,
        SpecificTask = Special,
        Explicit = Special,
        UserDefined = Special,
        ASSIGNED = Special,
        Null = Default,
        None = Default,
        Undefined = Default,
        Automatic = Default,
        Inherited = Default,
        // additional tasks: the first associated task is left out, the main task a task given keeps there
        NoSpecification = Special,
        SUPPRESSED = Suppress,
        // a statement that runs in its program's task (TaskWatcher: implicit use)
        Disabled = Default,
        Unassigned = Suppress,
        UseOtherTask = Special,
        // a new statement's stored mode (0): it runs in its containing task, as an instance of a type made cyclic does
        UseContainingTask = Default,
        AutoDetectTask = Suppress,
        // an instance's main task is the first of the tasks given (ShareToControl, Freewheeling, Flexible, Task)
        ShareToControl = UseOtherTask,
        Cyclic = UseContainingTask,
        Task = UseOtherTask,
        EventTriggered = AutoDetectTask,
        Freewheeling = UseOtherTask,
        Flexible = UseOtherTask,
        /// <summary>
        /// PRG_MAIN_MODE_FREELY is the only member whose value, 12, is none of 0, 1 and 2.
        /// </summary>
        PRG_MAIN_MODE_FREELY = 12,
        // a statement that runs in the task it is given (DCC: a block in its runtime group)
        Direct = UseOtherTask,
    }

    /// <summary>
    /// Each of the three base modes, 0 to 2, has a lower-case alias and one further name:
    /// TwoLinesPerPage is 0, Modern 1 and FixedPage 2. The values from None on run from 3 to 14
    /// without gaps.
    /// </summary>
    public enum MarginMode
    {
        WithMargins = 0,
        FloatingMargins = 1,
        WithoutMargins = 2,
        // The names the callers use: other names of the values above, and the further values they need.
        withMargins = WithMargins,
        withoutMargins = WithoutMargins,
        floatingMargins = FloatingMargins,
        TwoLinesPerPage = WithMargins,
        Modern = FloatingMargins,
        FixedPage = WithoutMargins,
        /// <summary>
        /// None is 3 here, a mode of its own and not the zero value. An unset MarginMode reads as
        /// WithMargins.
        /// </summary>
        None = 3,
        MarginNone = None,
        Left = 4,
        Right = 5,
        Both = 6,
        Automatic = 7,
        Normal = 8,
        Narrow = 9,
        Exclude = 10,
        AutoWithMinimum = 11,
        ForceTwoLine = 12,
        MarginDashedLine = 13,
        Length = 14,
    }

    /// <summary>
    /// Inactive, Offline and Configured all equal None, 0, and Present and Online equal Watch, 1.
    /// ProgramCycle starts the added values at 5, leaving 3 and 4 unused, and they run on without
    /// gaps to Current at 10.
    /// </summary>
    public enum OnlineCycleType
    {
        None = 0,
        Watch = 1,
        Probe = 2,
        // The names the callers use: other names of the values above, and the further values they need.
        Inactive = None,
        Offline = None,
        Configured = None,
        WatchCycle = Watch,
        ProbeCycle = Probe,
        Present = Watch,
        Online = Watch,
        ProgramCycle = 5,
        Notification = 6,
        OperateMode = 7,
        Cycle0009 = 8,
        FastCyclic = 9,
        Current = 10,
    }

    /// <summary>
    /// A handler gets a batch of IOnlineValueResult values on each call and returns nothing, so any
    /// exception it throws goes to the code that invokes the delegate.
    /// </summary>
    public delegate void OnlineValueCallback(System.Collections.Generic.IEnumerable<Siemens.Welrator.FunctionCharts.Logic.Interfaces.IOnlineValueResult> results);

    /// <summary>
    /// User, Default and Unknown are all 0, so an org unit kind left unset reads as User. The
    /// values from FB on, 4 to 11, are added kinds rather than aliases.
    /// </summary>
    public enum OrgUnitKind
    {
        User = 0,
        System = 1,
        System_AtBeginning = 2,
        System_AtEnd = 3,
        // The names the callers use: other names of the values above, and the further values they need.
        Default = User,
        Unknown = User,
        FB = 4,
        FC = 5,
        Root = 6,
        Test__ = 7,
        Instance = 8,
        Static = 9,
        ScadaType = 10,
        Region = 11,
    }

    /// <summary>
    /// The numbers do not follow paper size: A5 is 0, A4 1, A3 2 and A1 10, with Landscape at 9
    /// among them, and 7 and 8 are unused.
    /// </summary>
    public enum PageSize
    {
        A5 = 0,
        A4 = 1,
        A3 = 2,
        Letter = 3,
        Legal = 4,
        Executive = 5,
        Statement = 6,
        // The names the callers use: other names of the values above, and the further values they need.
        // A0 and A6 bound the range a chart's page size is checked in (044 WiringChart), so every size lies between them.
        DIN_A4 = A4,
        A0 = -1,
        A6 = 11,
        Landscape = 9,
        A1 = 10,
    }

    /// <summary>
    /// Six aliases, Output, ResolveAndAttach, CreateNew, Compile, Import and UseForCopyMove, share
    /// GetExistingOrNewObject's 3, while NoChangeNoCreate and CurrentContext share
    /// GetExistingObject's 2. File 6, RejectIncompatible 8 and Copy 9 are new values, leaving 4, 5
    /// and 7 unused.
    /// </summary>
    public enum ResolutionMode
    {
        None = 0,
        ValidateInput = 1,
        GetExistingObject = 2,
        GetExistingOrNewObject = 3,
        // The names the callers use: other names of the values above, and the further values they need.
        Check = ValidateInput,
        Input = ValidateInput,
        Output = GetExistingOrNewObject,
        NoChangeNoCreate = GetExistingObject,
        CurrentContext = GetExistingObject,
        ResolveAndAttach = GetExistingOrNewObject,
        CreateNew = GetExistingOrNewObject,
        Compile = GetExistingOrNewObject,
        Import = GetExistingOrNewObject,
        File = 6,
        UseForCopyMove = GetExistingOrNewObject,
        RejectIncompatible = 8,
        Copy = 9,
    }

    /// <summary>
    /// Core codes fall into two numeric bands: one from 0 to 113 with gaps, and one from 1000 up.
    /// Every alias points at a code that exists, so adding an alias never adds a number.
    /// </summary>
    public enum ResultCode
    {
        OK = 0,
        OperationSuccessful = 1,
        OperationWarning = 2,
        ExistingInstance = 3,
        ValueNormalized = 4,
        FileNotFoundInProject = 5,
        TypeImported = 6,
        AssignmentRemoved = 9,
        AssignmentRemoved_Incompatible = 10,
        AssignmentRemoved_NotAssignable = 11,
        AssignmentRemoved_IODeleted = 12,
        ValueUpdated_Changed = 15,
        ValueUpdated_NotParameterizable = 16,
        ValueUpdated_ResetToType = 17,
        ChartOptimized = 20,
        ChartSequenceOptimized = 21,
        ChartNotOptimized_Excluded = 22,
        ChartNotOptimized_ReadOnly = 23,
        JumpTargetRemoved = 30,
        TaskAssociationsChanged = 31,
        ConnectorsIgnored = 32,
        /// <summary>
        /// OperationError opens the run from 1000 to 1058 without gaps; after the aliases the run
        /// resumes at 1059 with AggregatedType.
        /// </summary>
        OperationError = 1000,
        InternalError = 1001,
        ValueTypeError = 1002,
        ValueRequired = 1003,
        ElementHasNoValue = 1004,
        ElementIsReadOnly = 1005,
        OperationNotSupported = 1006,
        NameIsNotUnique = 1007,
        ValueOutOfRange = 1008,
        StringTooLong = 1009,
        SheetCountOutOfRange = 1010,
        NameOrAddressRequired = 1011,
        IncompatibleDataTypes = 1012,
        ObjectNotFound = 1013,
        ValuePrecisionError = 1014,
        IllegalAssignment = 1015,
        NotAssignable = 1016,
        OneAssignmentOnly = 1017,
        AlreadyAssigned = 1018,
        NoMemberAssignment = 1019,
        InvalidDataType = 1020,
        ValueSyntaxError = 1021,
        IllegalOutputAssignment = 1022,
        IllegalFeedbackLoop = 1023,
        UnknownTask = 1024,
        UnrelatedObjects = 1025,
        CrossTargetAssignment = 1026,
        PathSyntaxError = 1027,
        IncompatibleTargetSystem = 1028,
        InvalidChildDestination = 1029,
        DeletedObject = 1030,
        OrphanedAssignment = 1031,
        ValueTimedOut = 1032,
        OperationAborted = 1033,
        FileNotFound = 1034,
        FileIOError = 1035,
        FilenameError = 1036,
        IllegalCharacters = 1037,
        ValueMustRespectAssignments = 1038,
        InconsistentCopyObjectSet = 1039,
        IncompatibleBlockTypes = 1040,
        TypeUpdateNotSupported = 1041,
        InvalidPosition = 1042,
        TooManyCfcPartitions = 1043,
        AmbiguousTargetSystem = 1044,
        InvalidPassword = 1045,
        ParentAlreadyAssigned = 1046,
        MemberAlreadyAssigned = 1047,
        IncompatibleValue = 1048,
        CannotCopyOrMove = 1049,
        CannotCopyOrMoveObject = 1050,
        ProgramNestingTooDeep = 1051,
        InvalidMaxActivityTime = 1052,
        TypeNotSupported = 1053,
        NotSupportedInMultiuserSession = 1054,
        NameConflict = 1055,
        ChartNotOptimized_Error = 1056,
        TargetNotFound = 1057,
        ElementIsProtected = 1058,
        // The names the callers use: other names of the values above, and the further values they need.
        Value_out_of_range = ValueOutOfRange,
        /// <summary>
        /// The Dcc names map onto general codes. For example DccChartServiceMemoryLimitExceeded
        /// holds StringTooLong's 1009 and cannot be told apart from it in a value.
        /// </summary>
        DccChartServiceNameAlreadyUsed = NameIsNotUnique,
        DccChartServiceMemoryLimitExceeded = StringTooLong,
        DccChartServiceNestingTooDeep = ProgramNestingTooDeep,
        DccChartServiceInputTypesMismatch = IncompatibleDataTypes,
        DccChartServiceExternalParameterNumberOutOfRange = ValueOutOfRange,
        DccChartServiceIsProtected = ElementIsProtected,
        DccChartServiceIllegalInterchartLink = IllegalAssignment,
        // an existing resource, which CreateResource hands out and the folder copy takes (a success)
        AlreadyExisting = RemovingElement,
        /// <summary>
        /// Success starts a second block below 1000, 100 to 113, declared after the 1000 band.
        /// AlreadyExisting above refers forward to RemovingElement, 107, which an enum allows as
        /// long as the references do not form a cycle.
        /// </summary>
        Success = 100,
        GeneralSuccess = 101,
        GeneralWarning = 102,
        OperationCompletedNothingToDo = 103,
        OptimizeInfoAlreadyOptimized = 104,
        CopiedContainer = 105,
        JumpNotCopied = 106,
        RemovingElement = 107,
        ResetLiteral = 108,
        CantKeepLiteral = 109,
        TEXTOUT_IO_ASSINGMENT_DELETED = 110,
        TEXTOUT_IO_ASSIGNMENT_BROKEN_DATATYPEMISMATCH = 111,
        TEXTOUT_IO_ASSIGNMENT_BROKEN_ASSIGABLE_RESET = 112,
        IOAssignmentRestoreLoss = 113,
        /// <summary>
        /// AggregatedType continues the upper band at 1059. 1060 is skipped, and the block then
        /// runs without gaps from 1061 up to error at 1201.
        /// </summary>
        AggregatedType = 1059,
        AnotherArrayIllegalHere = 1061,
        AnotherHierarchyScopeObjects = 1062,
        AssignmentAlreadyExists = 1063,
        AssignmentToMacroInstanceNotAllowed = 1064,
        AttributeOutOfRange = 1065,
        BOUNDARY_VIOLATION_1008 = 1066,
        B_CROSS_LOGIC_FORBIDDEN = 1067,
        B_LOGIC_NOT_SUPPORTED = 1068,
        COMMON_INCONSISTENCYBUG = 1069,
        Cancelled = 1070,
        CannotAssign = 1071,
        CannotCreateAssignment = 1072,
        CannotCreateUnitAssignment = 1073,
        CircularChartInstantiation = 1074,
        CommentTooLong = 1075,
        CompilingProgram = 1076,
        ComponentNotFound = 1077,
        CopyMoveConnectorNotSupported = 1078,
        CopyMoveReferenceNotRestored = 1079,
        CopyMoveTypePairConflict = 1080,
        DomainObjectMultiAccessException = 1081,
        DomainType_ValueTypeMismatch = 1082,
        E_INVALID_SYMBOL_NAME = 1083,
        ElementAttribute_ValueContainsControlCharacters = 1084,
        ElementAttribute_ValueMustBeInRange = 1085,
        ElementAttribute_ValueTooLong = 1086,
        ElementCrossTarget = 1087,
        ElementDeleted = 1088,
        ElementIllegalSection = 1089,
        ElementRefRejected = 1090,
        EncounteredError = 1091,
        ErrorPartitionsMaxCount = 1092,
        Exception_IOException = 1093,
        Export_CfcVarImageFileNotFound = 1094,
        ExtRefAlreadyAssigned = 1095,
        ExternalLinkageNotSupported = 1096,
        ExternalReferenceNotPossible = 1097,
        GeneralError = 1098,
        HardReferenceLost = 1099,
        HardReferenceNotResolvable = 1100,
        HardwareConfigurationMismatch = 1101,
        IEC61131TypesDoNotMatch = 1102,
        IOAssignmentRestoreFailed = 1103,
        IncompatibleDataTypesSS = 1104,
        IncompatibleIOAssignment = 1105,
        IncompatibleIOAssignmentRestore = 1106,
        IncompatiblePreexistingType = 1107,
        IncompatibleReference = 1108,
        InconsistentState = 1109,
        InternallyCorrupted = 1110,
        InvalidArgument = 1111,
        InvalidArguments = 1112,
        InvalidArrayBounds = 1113,
        InvalidBoolConstant = 1114,
        InvalidControlChar = 1115,
        InvalidCopyTarget = 1116,
        InvalidElementInSequence = 1117,
        InvalidLength = 1118,
        InvalidName = 1119,
        InvalidObject = 1120,
        InvalidOperandPath = 1121,
        InvalidParameterValue = 1122,
        InvalidSyntax = 1123,
        InvalidType = 1124,
        InvalidTypeInfo = 1125,
        InvalidUnmergableUdtCall = 1126,
        KACH_ILLEGAL_INSERT_POSITION = 1127,
        KeyFigureExceedsAllowedBound = 1128,
        LDP_informationIncomplete = 1129,
        LDP_pathEmpty = 1130,
        LDP_pathNotFound = 1131,
        MAX_LENGTH_EXCEEDED_1009 = 1132,
        MULTIUSER_UPDATETYPE_NOTALLOWED_IN_PERSISTENCECONTEXT = 1133,
        MandatoryAttribute = 1134,
        MaxActivityTime_NotEnough = 1135,
        Merge_PreservedConnector_NotInTargetFB = 1136,
        MethodFailed_NotSupported = 1137,
        MovingUnderItself = 1138,
        MultipleSinkAssignmentsNotAllowed = 1139,
        NAME_ALREADY_USED = 1140,
        NameAlreadyExisting = 1141,
        NestingDepthExceeded = 1142,
        NoName = 1143,
        NoUserAttribute = 1144,
        NullResultError = 1145,
        NumberNotInRange = 1146,
        ObjectAlreadyDeleted = 1147,
        ObjectExistsInTarget = 1148,
        ObjectHasBeenDeleted = 1149,
        ObjectTargetMismatch = 1150,
        OnlineValueTimeout = 1151,
        OnlyLimitedNumberOfCharactersAreAllowed = 1152,
        OperationAbortedInternalError = 1153,
        OperationCancelled = 1154,
        OperationFailed = 1155,
        OperationNotPerformed = 1156,
        OptimizeErrorFailed = 1157,
        OptimizeErrorNotChartBased = 1158,
        OptimizeErrorNotOptimized = 1159,
        OptimizeErrorSummary = 1160,
        OrganizationUnitExpected = 1161,
        ParentAlreadyDeleted = 1162,
        PasswordProtected = 1163,
        PositionAmbiguous = 1164,
        PositionChangeNotPossible = 1165,
        PrecisionLoss = 1166,
        PropertyContainsInvalidCharacters = 1167,
        PropertyValueInvaild = 1168,
        RANGE_Value__1__is_out_of_legal_range = 1169,
        ReferencingDeletedObject = 1170,
        ReferencingNotAllowed = 1171,
        RequiredTextIsMissing = 1172,
        RootElementAlreadyExists = 1173,
        SYNTAX_Expected = 1174,
        SYNTAX_Expected_smaller_value = 1175,
        StructureTooLarge = 1176,
        SymRefAlreadyAssigned = 1177,
        SymbolicRefCopyOfCyclicStructureOrder = 1178,
        TargetObjectDoesNotExist = 1179,
        TargetObjectIdAlreadyExistsException = 1180,
        TargetObjectNotExisting = 1181,
        TargetObjectNotFoundException = 1182,
        TargetPlatformMismatch = 1183,
        TargetSystemAmbiguous = 1184,
        TargetSystemNotExisting = 1185,
        TargetSystemsNotCompatible = 1186,
        TaskNameUnknown = 1187,
        TaskNotDefined = 1188,
        TooManySourceRoots = 1189,
        UnexpectedComError = 1190,
        UnhandledException = 1191,
        UnsupportedDataTypeS = 1192,
        UserAbort = 1193,
        VariableCountInUse = 1194,
        VariableRangeConflict = 1195,
        WouldGenerateFeedbackLoop = 1196,
        WrongParentObject = 1197,
        WrongPassword = 1198,
        Xml_Menu_InvalidSourceImagePath = 1199,
        Xml_Menu_SourceImageFileNotFoundInCfcImagePath = 1200,
        error = 1201,
    }

    /// <summary>
    /// Four names point at VarInput (Input, In, spInput, INTERFACE_INPUT_SECTION) and four at
    /// VarOutput (Output, Outputs, spOutput, INTERFACE_OUTPUT_SECTION). The sections from Action
    /// on, 7 to 18, are new values.
    /// </summary>
    public enum SectionType
    {
        None = 0,
        VarInput = 1,
        VarInOut = 2,
        VarOutput = 3,
        Result = 4,
        Var = 5,
        VarTemp = 6,
        // The names the callers use: other names of the values above, and the further values they need.
        Undefined = None,
        Input = VarInput,
        In = VarInput,
        spInput = VarInput,
        INTERFACE_INPUT_SECTION = VarInput,
        InOut = VarInOut,
        Output = VarOutput,
        Outputs = VarOutput,
        spOutput = VarOutput,
        INTERFACE_OUTPUT_SECTION = VarOutput,
        Static = Var,
        LocalVariables = Var,
        Temp = VarTemp,
        Action = 7,
        Transition = 8,
        Alternative = 9,
        General = 10,
        Sentinel = 11,
        OutputSync = 12,
        GlobalVariableSource = 13,
        LocalOutput = 14,
        Direct = 15,
        Blank = 16,
        ChartLocalWiring = 17,
        AREALocalWiring = 18,
    }

    /// <summary>
    /// SfcSubAddressIdentifier.ASStartupState names this type in its SubIdentifier attribute.
    /// </summary>
    public enum SfcASStartupState
    {
        Undefined = 0,
        Consistent = 1,
        Inconsistent = 2
    }

    public enum SfcOperatingMode
    {
        /// <summary>
        /// Browsable(false) keeps Undefined, 0, out of UI lists that honour BrowsableAttribute,
        /// while code can still assign and compare it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        Undefined = 0,
        Auto = 1,
        Manual = 2,
        // The names the callers use: other names of the values above, and the further values they need.
        Run = Auto,
        /// <summary>
        /// Simulation 3 and Hardware 4 are modes of their own, while Run is only Auto's 1.
        /// </summary>
        Simulation = 3,
        Hardware = 4,
    }

    public enum SfcRestartMode
    {
        [System.ComponentModel.Browsable(false)]
        Undefined = 0,
        /// <summary>
        /// Cold below equals Initialize, 1, and Warm equals RetainState, 2.
        /// </summary>
        Initialize = 1,
        RetainState = 2,
        // The names the callers use: other names of the values above, and the further values they need.
        Cold = Initialize,
        Warm = RetainState,
    }

    /// <summary>
    /// States run from 0 to 16 without gaps. SfcSubAddressIdentifier.State names this type in its
    /// SubIdentifier attribute.
    /// </summary>
    public enum SfcState
    {
        Undefined = 0,
        Idle = 1,
        Starting = 2,
        Run = 3,
        Completing = 4,
        Completed = 5,
        Stopping = 6,
        Stopped = 7,
        Aborting = 8,
        Aborted = 9,
        Holding = 10,
        Held = 11,
        Resuming = 12,
        Error = 13,
        HeldError = 14,
        ResumingError = 15,
        ErrorCompleting = 16
    }

    /// <summary>
    /// Values run from 0 to 7 without gaps. SfcStepSubAddressIdentifier.State names this type in
    /// its SubIdentifier attribute.
    /// </summary>
    public enum SfcStepState
    {
        Undefined = 0,
        IdleNotProcessed = 1,
        IdleProcessed = 2,
        Active = 3,
        Held = 4,
        Error = 5,
        Restart = 6,
        RestartInconsistent = 7
    }

    /// <summary>
    /// Each member carries a SubIdentifier attribute naming the type of the value it addresses:
    /// Undefined names string, State names SfcStepState, and the other two name bool. The attribute
    /// sits on the enum field, so it is reached only through reflection on that field, and a new
    /// member needs its own attribute to match the rest.
    /// </summary>
    public enum SfcStepSubAddressIdentifier
    {
        [SubIdentifier(typeof(string))]
        Undefined = 0,
        [SubIdentifier(typeof(SfcStepState))]
        State = 1,
        [SubIdentifier(typeof(bool))]
        OperatorPrompt = 2,
        [SubIdentifier(typeof(bool))]
        StepErrorAcknowledge = 3
    }

    /// <summary>
    /// Identifiers run from 0 to 29 in order. Undefined, CurrentSequence and HeldSequence name
    /// string, while State, ASStartupState, OperatingMode and StepControlMode each name the enum of
    /// that value. Every other member names bool.
    /// </summary>
    public enum SfcSubAddressIdentifier
    {
        [SubIdentifier(typeof(string))]
        Undefined = 0,
        [SubIdentifier(typeof(SfcState))]
        State = 1,
        [SubIdentifier(typeof(string))]
        CurrentSequence = 2,
        [SubIdentifier(typeof(string))]
        HeldSequence = 3,
        [SubIdentifier(typeof(bool))]
        ContinousMode = 4,
        [SubIdentifier(typeof(bool))]
        ReadyToComplete = 5,
        [SubIdentifier(typeof(SfcASStartupState))]
        ASStartupState = 6,
        [SubIdentifier(typeof(bool))]
        InterconnectionError = 7,
        [SubIdentifier(typeof(bool))]
        OperatorError = 8,
        [SubIdentifier(typeof(bool))]
        StepError = 9,
        [SubIdentifier(typeof(bool))]
        OperatorPrompt = 10,
        [SubIdentifier(typeof(bool))]
        EnableManual = 11,
        [SubIdentifier(typeof(bool))]
        EnableAuto = 12,
        [SubIdentifier(typeof(bool))]
        SetEnableAuto = 13,
        [SubIdentifier(typeof(bool))]
        ResetEnableAuto = 14,
        [SubIdentifier(typeof(bool))]
        ForceHand = 15,
        [SubIdentifier(typeof(SfcOperatingMode))]
        OperatingMode = 16,
        [SubIdentifier(typeof(StepControlMode))]
        StepControlMode = 17,
        [SubIdentifier(typeof(bool))]
        CommandOutput = 18,
        [SubIdentifier(typeof(bool))]
        CyclicOperation = 19,
        [SubIdentifier(typeof(bool))]
        TimeMonitoring = 20,
        [SubIdentifier(typeof(bool))]
        Start = 21,
        [SubIdentifier(typeof(bool))]
        Hold = 22,
        [SubIdentifier(typeof(bool))]
        Resume = 23,
        [SubIdentifier(typeof(bool))]
        Abort = 24,
        [SubIdentifier(typeof(bool))]
        Complete = 25,
        [SubIdentifier(typeof(bool))]
        Stop = 26,
        [SubIdentifier(typeof(bool))]
        Restart = 27,
        [SubIdentifier(typeof(bool))]
        Reset = 28,
        [SubIdentifier(typeof(bool))]
        Error = 29
    }

    public enum SfcTransitionState
    {
        Undefined = 0,
        Idle = 1,
        Active = 2
    }

    /// <summary>
    /// Undefined names string, State names SfcTransitionState, and Result and OperatorPrompt name
    /// bool.
    /// </summary>
    public enum SfcTransitionSubAddressIdentifier
    {
        [SubIdentifier(typeof(string))]
        Undefined = 0,
        [SubIdentifier(typeof(SfcTransitionState))]
        State = 1,
        [SubIdentifier(typeof(bool))]
        Result = 2,
        [SubIdentifier(typeof(bool))]
        OperatorPrompt = 3
    }

    /// <summary>
    /// Values run from 0 to 9 without gaps. The members after the caller-names comment are new
    /// modes, not aliases, so each keeps a distinct value.
    /// </summary>
    public enum StepControlMode
    {
        [System.ComponentModel.Browsable(false)]
        Undefined = 0,
        Transition = 1,
        TransitionOrOperator = 2,
        TransitionAndOperator = 3,
        Operator = 4,
        StepSpecific = 5,
        // The names the callers use: other names of the values above, and the further values they need.
        SingleStep = 6,
        SfcBreakpoint = 7,
        QualifiedStepActivation = 8,
        StepEventControl = 9,
    }

    /// <summary>
    /// Normal and Simple equal Regular, 0, the value of an unset StepKind, and Initial equals
    /// Start, 1. SelectionEnd, 3, is the one new value.
    /// </summary>
    public enum StepKind
    {
        Regular = 0,
        Start = 1,
        End = 2,
        // The names the callers use: other names of the values above, and the further values they need.
        Normal = Regular,
        Simple = Regular,
        Initial = Start,
        SelectionEnd = 3,
    }

    /// <summary>
    /// The underlying type is long because the bits run from 2^0 to 2^39: Priorities is 2^31, above
    /// int.MaxValue, and NoAssignment through HasInstanceDb use 2^32 to 2^39. Storing features in
    /// an int drops those bits. Every member given a nonzero literal is a single bit, and no bit is
    /// used twice.
    /// </summary>
    [System.Flags]
    public enum TargetFeatures : long
    {
        TaskColumnInControlFlow = 1L,
        ChartEnable = 2L,
        ChartOptimizer = 4L,
        ReductionPhase = 8L,
        HideChartSequenceButton = 16L,
        StructMemberAssignment = 32L,
        NestedCharts = 64L,
        FixedEditingLanguage = 128L,
        CustomFolders = 256L,
        ParameterizableAny = 512L,
        ApplyTargetOnlineState = 1024L,
        InputForcing = 2048L,
        SymbolicReferences = 4096L,
        NoAccessProtection = 8192L,
        HideGotoControlFlow = 16384L,
        CrossTargetAssignment = 32768L,
        ExtendedNegation = 65536L,
        OutputForcing = 131072L,
        Sfc = 262144L,
        Multiuser = 524288L,
        MultiuserAutomark = 1048576L,
        // The names the callers use: other names of the values above, and the further values they need.
        None = 0,
        NONE = 0,
        MultipleTaskAssignment = TaskColumnInControlFlow,
        MULTITASK_SUPPORT = TaskColumnInControlFlow,
        EnableChart = ChartEnable,
        ChartOptimizerSupported = ChartOptimizer,
        OPTIMIZED_SUPPORT = ChartOptimizer,
        CanNestPrograms = NestedCharts,
        SupportsSfc = Sfc,
        Forcing_Local = InputForcing,
        Forcing_Global = OutputForcing,
        /// <summary>
        /// Forcing is InputForcing | OutputForcing, 2048 + 131072 = 133120. HasFlag(Forcing) is
        /// true only when both bits are set, while (f &amp; Forcing) != 0 is true with either;
        /// ForcingAccess is the same combined value.
        /// </summary>
        Forcing = InputForcing | OutputForcing,
        ScanCycleGen = 2097152L,
        DoesNotNeedSystemBlockFolder = 4194304L,
        DynamicMapping = 8388608L,
        UseReferences = 16777216L,
        InstantValues = 33554432L,
        CodeBlockConversion2 = 67108864L,
        OptimizedCodeGen = 134217728L,
        ProtectionNotSupported = 268435456L,
        TriggeredEvents = 536870912L,
        LDConnectionByText = 1073741824L,
        Priorities = 2147483648L,
        NoAssignment = 4294967296L,
        COMPILE_ONLY = 8589934592L,
        RATIO_OFFSET = 17179869184L,
        ChartInstancingByReferenceOnly = 34359738368L,
        SupportsStaOnServer = 68719476736L,
        ChartBasedPartition = 137438953472L,
        NoLanguage = 274877906944L,
        HasInstanceDb = 549755813888L,
        TargetOnlineState = ApplyTargetOnlineState,
        ForcingAccess = Forcing,
    }

    /// <summary>
    /// All is 1|2|4|8|16|32 = 63, and AllExceptUnavailable leaves out GenericCompatibility, giving
    /// 31. ChildItems 64, Int16 128 and Bit 256 lie outside All, so a request for All does not
    /// include them.
    /// </summary>
    [System.Flags]
    public enum TypeInfoAspects
    {
        None = 0,
        GenericCompatibility = 32,
        DataType = 1,
        Members = 2,
        Bounds = 4,
        Subrange = 8,
        DisplayName = 16,
        // The names the callers use: other names of the values above, and the further values they need.
        All = DataType | Members | Bounds | Subrange | DisplayName | GenericCompatibility,
        TypeInfoAspectsEverything = All,
        AllElements = All,
        TypeInfoAspectDataType = DataType,
        TypeOnly = DataType,
        Simple = DataType,
        /// <summary>
        /// Declaration is 1|4|8 = 13, TypeDefinition adds Members to reach 15, and
        /// TypeInfoAspectsWithDisplayName is 1|16 = 17.
        /// </summary>
        Declaration = DataType | Bounds | Subrange,
        TypeDefinition = DataType | Members | Bounds | Subrange,
        TypeInfoAspectLength = Bounds,
        SameBounds = Bounds,
        Array = Bounds,
        Constraints = Subrange,
        StructuredName = DisplayName,
        TypeInfoAspectsWithDisplayName = DataType | DisplayName,
        IsCompatible = GenericCompatibility,
        AllExceptUnavailable = DataType | Members | Bounds | Subrange | DisplayName,
        ChildItems = 64,
        Int16 = 128,
        Bit = 256,
    }

    /// <summary>
    /// Contexts run from 0 to 5, with OpenEditor and OpenChartForEditing equal to Editor, 1, and
    /// NewChartDialog adds 6.
    /// </summary>
    public enum ValidationCallContext
    {
        None = 0,
        Editor = 1,
        Online = 2,
        Compile = 3,
        Download = 4,
        Print = 5,
        // The names the callers use: other names of the values above, and the further values they need.
        OpenEditor = Editor,
        OpenChartForEditing = Editor,
        NewChartDialog = 6,
    }

    /// <summary>
    /// Single bits from 2^0 to 2^21, declared out of order: ForcingEnabled 64 and ForcingActive 128
    /// come after the array bits 256 to 1024. InOut is Input | Output, 3, so (f &amp; InOut) ==
    /// InOut means both bits are set.
    /// </summary>
    [System.Flags]
    public enum VariableFlags
    {
        None = 0,
        Input = 1,
        Output = 2,
        Result = 4,
        EnEno = 8,
        StructMember = 16,
        StructRoot = 32,
        ArrayElement = 256,
        ArrayMember = 512,
        ArrayRoot = 1024,
        ForcingEnabled = 64,
        ForcingActive = 128,
        // The names the callers use: other names of the values above, and the further values they need.
        Struct = StructRoot,
        Array = ArrayRoot,
        IsArrayMember = ArrayMember,
        InOut = Input | Output,
        /// <summary>
        /// SinkRole, Readable and ReadOnly are all the Input bit, 1, so setting any one of them
        /// sets Input, and a value cannot show which name was meant.
        /// </summary>
        SinkRole = Input,
        Readable = Input,
        ReadOnly = Input,
        io_output = Output,
        EnableMember = EnEno,
        Forcing = ForcingEnabled,
        /// <summary>
        /// Access_StructOfAny is StructRoot, 32, and Access_Simple is StructMember, 16, the two
        /// bits AccessMask covers.
        /// </summary>
        Access_StructOfAny = StructRoot,
        Access_Simple = StructMember,
        /// <summary>
        /// AccessMask is StructRoot | StructMember, 48. The expression f &amp; AccessMask keeps
        /// only those two bits: for example 49, which is Input plus both, yields 48.
        /// </summary>
        AccessMask = StructRoot | StructMember,
        StructInStruct = StructMember,
        Field = StructMember,
        Command = 2048,
        OptionalConnection = 4096,
        Connection = 8192,
        LocalOnly = 16384,
        Edit = 32768,
        ParameterNet = 65536,
        Lvalue = 131072,
        CopyByLink = 262144,
        InvalidConnector = 524288,
        ReferenceToMacroPin = 1048576,
        IsSkipMemberVariable = 2097152,
    }

    /// <summary>
    /// Input and UserSection equal User, 0, and EN equals EnEno, 1. Subvariable through Internal, 5
    /// to 9, are new kinds.
    /// </summary>
    public enum VariableKind
    {
        User = 0,
        EnEno = 1,
        Result = 2,
        System = 3,
        SystemManaged = 4,
        // The names the callers use: other names of the values above, and the further values they need.
        Input = User,
        UserSection = User,
        EN = EnEno,
        Subvariable = 5,
        LocalVariable = 6,
        Direct = 7,
        Empty = 8,
        Internal = 9,
    }

    /// <summary>
    /// Each name is a const, so its text is copied at build time into any assembly that uses it.
    /// Changing one requires rebuilding those assemblies, or they keep the old string.
    /// </summary>
    public static class ViewNames
    {
        public const string DataFlow = "DataFlow";
        public const string ControlFlow = "ControlFlow";
        public const string Interface = "Interface";
        public const string ProgramSequence = "ProgramSequence";
        public const string TaskSequence = "TaskSequence";
        public const string SfcLoupe = "SfcLoupe";
        public const string SymbolicReferences = "SymbolicReferences";
    }
}
