// Stand-in for the engineering platform's PLC-engineering components (Siemens.Welrator.Lang, .PlcLanguages, .Dcs tracing, .HwCpuInterface, .HwConfiguration; outside host): members as the parts call them.
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.HwCpuInterface
{
    public static partial class Constants
    {
        public const ushort NoDevNumber = ushort.MaxValue;
    }
}

namespace Siemens.Welrator.HwConfiguration.Basics.Meta
{
    public partial interface IHwcnMetaService
    {
        global::Siemens.Automation.ObjectFrame.Meta.IObjectTypeInfo GetConfigObjectTypeInfo(string configObjectTypeName, global::Siemens.Automation.Basics.DlcVersion version);
    }
}

namespace Siemens.Welrator.Dcs.Common.Tracing.Managed.API
{
    public partial interface ITrace
    {
        bool IsTraceActive(Severity severity, string flag);
        void TraceCall(string message, string flag, string fileName, string callerName, int callerLine);
        void TraceDebug(string message, string flag, string fileName, string callerName, int callerLine);
        void TraceInfo(string message, string flag, string fileName, string callerName, int callerLine);
        void TraceVerbose(string message, string flag, string fileName, string callerName, int callerLine);
        void TraceWarning(string message, string flag, string fileName, string callerName, int callerLine);
        void TraceError(string message, string flag, string fileName, string callerName, int callerLine);
        void TraceFatal(string message, string flag, string fileName, string callerName, int callerLine);
    }

    // Tracers by subsystem and module; a tracer writes to System.Diagnostics.Trace once its severity is switched on.
    public static partial class TraceManager
    {
        private static readonly Dictionary<string, Tracer> s_Tracers = new Dictionary<string, Tracer>();

        public static ITrace GetTracer(string subsystem, string module)
        {
            string key = subsystem + "/" + module;
            lock (s_Tracers)
            {
                if (!s_Tracers.TryGetValue(key, out var tracer)) s_Tracers[key] = tracer = new Tracer(key);
                return tracer;
            }
        }

        public static void SetActive(string subsystem, string module, params Severity[] severities) => ((Tracer)GetTracer(subsystem, module)).Active = new HashSet<Severity>(severities);

        private sealed class Tracer : ITrace
        {
            private readonly string m_Name;
            public Tracer(string name) { m_Name = name; }
            public HashSet<Severity> Active { get; set; } = new HashSet<Severity>();
            public bool IsTraceActive(Severity severity, string flag) => Active.Contains(severity);
            public void TraceCall(string message, string flag, string fileName, string callerName, int callerLine) => Write(Severity.Call, message, flag, fileName, callerName, callerLine);
            public void TraceDebug(string message, string flag, string fileName, string callerName, int callerLine) => Write(Severity.Debug, message, flag, fileName, callerName, callerLine);
            public void TraceInfo(string message, string flag, string fileName, string callerName, int callerLine) => Write(Severity.Info, message, flag, fileName, callerName, callerLine);
            public void TraceVerbose(string message, string flag, string fileName, string callerName, int callerLine) => Write(Severity.Verbose, message, flag, fileName, callerName, callerLine);
            public void TraceWarning(string message, string flag, string fileName, string callerName, int callerLine) => Write(Severity.Warning, message, flag, fileName, callerName, callerLine);
            public void TraceError(string message, string flag, string fileName, string callerName, int callerLine) => Write(Severity.Error, message, flag, fileName, callerName, callerLine);
            public void TraceFatal(string message, string flag, string fileName, string callerName, int callerLine) => Write(Severity.Fatal, message, flag, fileName, callerName, callerLine);

            private void Write(Severity severity, string message, string flag, string fileName, string callerName, int callerLine)
            {
                if (Active.Contains(severity)) System.Diagnostics.Trace.WriteLine($"{m_Name} {severity} {flag}: {message} ({fileName}:{callerLine} {callerName})");
            }
        }
    }

    public partial class EsLogClient
    {
        public EsLogClient(string clientName) { ClientName = clientName; }
        public string ClientName { get; }
    }
}

namespace Siemens.Welrator.Lang.Model.Idents
{
    public enum Section { INPUT, OUTPUT, INOUT, STATIC, TempVariable, CONSTANT, RETURN }
}

namespace Siemens.Welrator.Lang.Model.Blocks
{
    public enum BlockType { DataBlock, DataTypeBlock, CodeBlock }

    public static partial class DataBlockData
    {
        public static readonly string FullName = "Siemens.Welrator.Lang.Model.Blocks.DataBlockData";
    }

    public partial interface IGeneralDataBlockSourceData
    {
        DatablockType Type { get; }
        BlockType OfType { get; }
    }
}

namespace Siemens.Welrator.Lang.API.TypeSystem
{
    public enum TypeClass
    {
        ANY, Any, BLOCK_DB, BLOCK_FB, BLOCK_FC, BOOL, Bool, BYTE, Byte, BasicStruct, CHAR, Char, DATE, Date, DATE_AND_TIME, Date_And_Time, DBANY, DB_ANY, DINT, DInt, DTL,
        DWORD, DWord, ELEMENTARY_OTHER, ELEMENTARY_STRING, ELEMENTARY_WSTRING, IEC_COUNTER, IEC_DCOUNTER, IEC_LCOUNTER, IEC_LTIMER, IEC_SCOUNTER, IEC_TIMER, IEC_UCOUNTER,
        IEC_UDCOUNTER, IEC_ULCOUNTER, IEC_USCOUNTER, INT, Int, LDT, LINT, LInt, LREAL, LReal, LTIME, LTime, LTIME_OF_DAY, LWORD, LWord, PLC_BLOCK_TYPE, POINTER, Pointer,
        REAL, Real, S5TIME, S5Time, SINT, SInt, STRING, String, STRUCT, TIME, Time, TIME_OF_DAY, Time_Of_Day, UDINT, UDInt, UDT, UINT, UInt, ULINT, ULInt, USER_DEFINED,
        USINT, USInt, VARIANT, Variant, WCHAR, WChar, WORD, Word, WSTRING, WString
    }

    public partial interface IBlockLookupLegacy
    {
        IEnumerable<ICoreObject> GetBlocksByTypeAndLanguage(ICoreObject scope, BlockClass blockClass, global::Siemens.Welrator.Lang.Model.Blocks.ProgrammingLanguage language);
    }
}

namespace Siemens.Welrator.PlcLanguages
{
    public static partial class PLInterface
    {
        public enum BlockAttribute { IcesimDebugMode, Optimized }
    }
}

namespace Siemens.Welrator.PlcLanguages.BlockLogic
{
    public partial interface IBlock : global::Siemens.Automation.Basics.DataBinding.IIECPLObject
    {
        ICoreObject CoreObject { get; }
        string Name { get; }
        string Subtype { get; }
        global::Siemens.Welrator.Lang.Model.Blocks.ProgrammingLanguage Language { get; }
        string GetAbsoluteName();
        object GetBlockAttribute(global::Siemens.Welrator.PlcLanguages.PLInterface.BlockAttribute attribute);
    }

    public partial interface IDataBlock : IBlock
    {
        bool IsIDB { get; }
        global::Siemens.Welrator.Lang.Model.Blocks.IGeneralDataBlockSourceData DatablockType { get; }
    }

    public partial interface IUserDataType : global::Siemens.Automation.Basics.DataBinding.IIECPLObject
    {
        ICoreObject CoreObject { get; }
    }

    public static partial class IecplUtilities
    {
        // The PLC-language object a core object's business logic offers.
        public static global::Siemens.Automation.Basics.DataBinding.IIECPLObject GetIECPLObject(this ICoreObject coreObject)
            => coreObject.GetService<global::Siemens.Automation.Basics.DataBinding.IIECPLObject>();
    }
}

namespace Siemens.Welrator.PlcLanguages.Public.BlockInterface
{
    [Flags]
    public enum ViewElements { None = 0, Root = 1, InOut = 2, Static = 4, Temp = 8, OnlyMembers = InOut | Static | Temp, All = Root | OnlyMembers }

    public enum MemberProperty { Name, Comment, HmiVisible, HmiReadable, TiaAccessibleFromHmiOpcUa }

    public partial interface IMember
    {
        string Name { get; }
        string TypeName { get; }
        string Comment { get; }
        object MemberID { get; }
        global::Siemens.Welrator.Lang.Model.Idents.Section Section { get; }
        Accessibility Accessibility { get; }
        TypeDataKind InsideExternal { get; }
        IMember InsideExternalMember { get; }
        ITypeData TypeData { get; }
        IMemberDataView MemberView { get; }
        IList<IMember> Children { get; }
        int ChildrenCount { get; }
        bool HasErrors { get; }
        bool IsHmiAccessible { get; }
        bool IsHmiReadonly { get; }
        bool IsHmiVisible { get; }
        bool IsUserReadOnly { get; }
        bool IsUserVisible { get; }
        bool IsChangeable(MemberProperty property);
    }

    public partial interface ITypeData
    {
        global::Siemens.Welrator.Lang.API.TypeSystem.TypeClass OperandType { get; }
        global::Siemens.Welrator.Lang.API.TypeSystem.TypeClass BaseOperandType { get; }
        string DisplayName { get; }
        bool IsArray { get; }
        bool IsMultiInstance { get; }
        bool IsReference { get; }
        int MaxStringLength { get; }
        IDimension[] ArrayDimensions { get; }
        ICoreObject GetExternalType();
    }

    public partial interface IMemberDataView
    {
        object BlockBL { get; }
    }

    // Member views of a block: the view service the block's core object offers, switched to the given elements.
    public static partial class MemberViewUtils
    {
        public static IMemberDataView CreateMemberDataView(ICoreObject block, ViewElements elements)
        {
            var view = block.GetService<IMemberDataView>();
            view?.SwitchViewElements(elements, true);
            return view;
        }

        public static IMemberStructuralView CreateMemberStructuralView(ICoreObject block, ViewElements elements)
        {
            var view = block.GetService<IMemberStructuralView>();
            view?.SwitchViewElements(elements, true);
            return view;
        }
    }
}

namespace Siemens.Welrator.PlcLanguages.SplTagService
{
    public partial interface ISplTagService
    {
        IEnumerable<global::Siemens.Automation.DomainServices.IBLTag> GetTags(ICoreObject tagTable, bool recursive, bool includeSystemTags, bool includeConstants);
    }
}

namespace Siemens.Welrator.PlcLanguages.Utilities.Toolbox.Extensions
{
    public partial interface ICoreExtensionServiceFacade
    {
        T GetUnitService<T>(ICoreObject coreObject) where T : class;
    }

    // The facade hands a unit service request on to the services of the core object.
    public sealed partial class CoreExtensionFacade : ICoreExtensionServiceFacade
    {
        public static ICoreExtensionServiceFacade Instance { get; set; } = new CoreExtensionFacade();
        public T GetUnitService<T>(ICoreObject coreObject) where T : class => coreObject?.GetService<T>();
    }
}

namespace Siemens.Automation.ObjectFrame
{
    public partial interface ISplSwUnitCodeElement
    {
        ISplSwUnit Unit { get; }
    }

    public partial interface ISplSwUnit
    {
        string Name { get; }
    }
}

namespace Siemens.Welrator.HwConfiguration.Basics.Basics
{
    public partial interface IHwcnBasicsFacade
    {
        global::Siemens.Automation.ObjectFrame.IConfigBase GetConfigObject(ICoreObject coreObject);
    }
}

namespace Siemens.Welrator.HwConfiguration.Model
{
    public partial interface IConfigBaseData : global::Siemens.Automation.ObjectFrame.IAttributeSet
    {
        string ConfigObjectTypeName { get; }
    }
}

namespace Siemens.Welrator.PlcLanguages.Public.BlockInterface
{
    public partial interface IMemberDataView { void SwitchViewElements(ViewElements elements, bool on); }
    public partial interface IMemberStructuralView { void SwitchViewElements(ViewElements elements, bool on); }
}
