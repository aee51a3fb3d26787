namespace Siemens.Welrator.FunctionCharts.Targets
{
    public enum AccessArea
    {
        None = 0,
        External = 1,
        Public = 2,
        Restricted = 3,
        Private = 4
    }

    public interface IEditHookContext : Siemens.Welrator.FunctionCharts.Logic.Interfaces.IHookOnlineAccess
    {
        Siemens.Welrator.ES.Interfaces.IDomainObject ContextObject { get; }
        Siemens.Welrator.FunctionCharts.Targets.AccessArea Area { get; }
        object TargetSystemData { get; }
    }

    /// <summary>
    /// TContext is limited to classes. ITaskHookContext passes itself as TContext, so its hook
    /// delegates receive the full task context.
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
        /// Takes an Action with no arguments and no result, so a job must capture what it needs and
        /// cannot hand back an IEsResult.
        /// </summary>
        void ScheduleConsolidationJob(System.Action consolidationJob);
    }

    public interface ISnapshotContext
    {
        Siemens.Welrator.FunctionCharts.Logic.Interfaces.HookCallContext CallContext { get; }
        Siemens.Welrator.ES.Interfaces.IDomainObject Object { get; }
        /// <summary>
        /// Attributes are keyed by string and their values typed object, so readers cast each one
        /// to the type they expect.
        /// </summary>
        System.Collections.Generic.IDictionary<string, object> TargetAttributes { get; }
        object TargetSystemData { get; set; }
    }
}
