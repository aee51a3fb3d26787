/*
 * Declares the access areas and hook contracts that target code receives. IHookExecution<TContext>
 * exposes CheckOnly and lets a hook run a function of its context, with or without a call-order
 * id; ITaskHookContext uses it with itself as TContext. IEditHookContext pairs a context object
 * with an AccessArea, and IHookObjectAccess lists root, all and aggregated HookItem objects by
 * type id. IMergeHookContext carries the source and destination of a merge, and ISnapshotContext
 * exposes a writable dictionary of target attributes.
 */
namespace Siemens.Welrator.FunctionCharts.Targets
{
    /// <summary>
    /// Undefined equals None, 0, and DomainObject equals External, 1. The members from OfflOnln on
    /// run from 5 to 39 without gaps.
    /// </summary>
    public enum AccessArea
    {
        None = 0,
        External = 1,
        Public = 2,
        Restricted = 3,
        Private = 4,
        // The names the callers use: other names of the values above, and the further values they need.
        Undefined = None,
        DomainObject = External,
        OfflOnln = 5,
        All = 6,
        Structure = 7,
        ExternalVariable = 8,
        CodeAndTags = 9,
        CompileUnit = 10,
        Configuration = 11,
        Online = 12,
        ActiveProgram = 13,
        ChartContent = 14,
        ForceValues = 15,
        Logic = 16,
        DemoModel = 17,
        Cfc = 18,
        CfcData = 19,
        ServerData = 20,
        TargetData = 21,
        AssignmentItems = 22,
        Cpu = 23,
        Graph = 24,
        Algorithm = 25,
        HwConfig = 26,
        General = 27,
        B_Logic = 28,
        Variable = 29,
        IOVariable = 30,
        Type = 31,
        CSInterface = 32,
        ApplicationInteraction = 33,
        Monitor = 34,
        Socket = 35,
        SubSystem = 36,
        Interface = 37,
        Solution = 38,
        ParameterDataRW = 39,
    }

    public interface IEditHookContext : Siemens.Welrator.FunctionCharts.Logic.Interfaces.IHookOnlineAccess
    {
        Siemens.Welrator.ES.Interfaces.IDomainObject ContextObject { get; }
        Siemens.Welrator.FunctionCharts.Targets.AccessArea Area { get; }
        object TargetSystemData { get; }
    }

    /// <summary>
    /// The class constraint limits TContext to reference types. The orderId overload takes an int,
    /// the same type ICallOrderConfiguration.GetCallOrderId returns.
    /// </summary>
    public interface IHookExecution<TContext> where TContext : class
    {
        bool CheckOnly { get; }
        void Execute(System.Func<TContext, Siemens.Welrator.ES.ErrorHandling.IEsResult> hookExecution);
        void Execute(int orderId, System.Func<TContext, Siemens.Welrator.ES.ErrorHandling.IEsResult> hookExecution);
    }

    public interface IHookObjectAccess
    {
        System.Collections.Generic.IEnumerable<Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookItem> GetRootObjects();
        System.Collections.Generic.IEnumerable<Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookItem> GetRootObjects(int typeId);
        System.Collections.Generic.IEnumerable<Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookItem> GetAllObjects(int typeId);
        System.Collections.Generic.IEnumerable<Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookItem> GetAggregatedObjects(Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookItem rootObject, int typeId);
    }

    public interface IMergeHookContext
    {
        int TypeId { get; }
        Siemens.Welrator.ES.Interfaces.IDomainObject SourceObject { get; }
        Siemens.Welrator.ES.Interfaces.IDomainObject DestinationObject { get; }
        /// <summary>
        /// ScheduleConsolidationJob takes an Action that returns nothing, so a scheduled job hands
        /// no result back to the hook that scheduled it.
        /// </summary>
        void ScheduleConsolidationJob(System.Action consolidationJob);
    }

    public interface ISnapshotContext
    {
        Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookCallContext CallContext { get; }
        Siemens.Welrator.ES.Interfaces.IDomainObject Object { get; }
        /// <summary>
        /// TargetAttributes is exposed as a string-keyed IDictionary of objects, so hooks can add
        /// or change entries through it unless the instance is read-only.
        /// </summary>
        System.Collections.Generic.IDictionary<string, object> TargetAttributes { get; }
        object TargetSystemData { get; set; }
    }
}
