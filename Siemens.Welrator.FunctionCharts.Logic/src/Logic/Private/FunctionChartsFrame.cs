/*
 * Acts as the front door of the function chart logic for one working context: Load obtains the
 * instance, PostAttach builds the monitor, factory, broker and services it holds, and the public
 * members then delete, create resources, copy, move, navigate, provide clipboard data and resolve
 * services. Each changing call opens a write context on the shared OperationMonitor and hands its
 * result to CommitOrAbort, while the matching Can… call runs the same private routine with
 * checkOnly true and no write context. Deletion groups objects into DeleteSets keyed by core
 * target, checks access, runs target system hooks, verifies the hooks left the sets unchanged,
 * deletes, and then runs post-delete consistency maintenance. CheckContext ties every target to
 * this instance's monitor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Goto;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Implements both the public frame interface and IServiceProvider; all fields stay null until
    /// PostAttach runs.
    /// </summary>
    internal sealed class FunctionChartsFrame : AbstractDlcBase, IServiceProvider, IFunctionChartsFrame
    {
        /// <summary>
        /// Private, so callers reach instances through Load rather than constructing them.
        /// </summary>
        private FunctionChartsFrame() { }

        public static FunctionChartsFrame Load(IWorkingContext workingContext)
        {
            // The -1 sentinel means the id lookup by name happens only on the first Load; later
            // calls reuse the cached id.
            if (s_DlcId == -1)
            {
                s_DlcId = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Welrator.FunctionCharts.Logic.FunctionChartsFrame"); //NOT localizable
            }
            return Tools.LoadDlcId<FunctionChartsFrame>(workingContext, s_DlcId);
        }

        /// <summary>
        /// Every member that uses the monitor, broker, factory or services depends on this having
        /// run. The monitor is loaded first because DisplayControlService is built from it.
        /// </summary>
        public override void PostAttach()
        {
            m_Monitor = OperationMonitor.Load(WorkingContext);
            m_DomainFactory = DomainFactory.Load(WorkingContext);
            m_TargetBroker = TargetBroker.Load(WorkingContext);
            m_LogicalPathService = new LogicalPathService(WorkingContext);
            m_DisplayControlService = new DisplayControlService(m_Monitor);
            m_TypeUpdateService = new Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement.TypeUpdateService();
        }

        public OperationMonitor Monitor
        {
            get { return m_Monitor; }
        }

        public LogicalPathService LogicalPathInternal
        {
            get { return m_LogicalPathService; }
        }

        public DisplayControlService DisplayControlInternal
        {
            get { return m_DisplayControlService; }
        }

        /// <summary>
        /// Runs the full deletion routine in check mode without a write context, so hooks are asked
        /// but no object is touched or deleted.
        /// </summary>
        public IEsResult CanDelete(IEnumerable objs, bool force, HookCallContext callContext,
            DeletionParams deletionParams = null)
        {
            return Delete(true, objs, force, callContext, deletionParams);
        }

        public IEsResult Delete(IEnumerable objs, bool force, HookCallContext callContext,
            DeletionParams deletionParams = null)
        {
            // The objects are passed as args to the write context; the deletion result goes
            // through CommitOrAbort, whose return value is what the caller sees.
            using (OperationMonitor.WriteContext context = m_Monitor.EnterWriteContext(
                OperationConstraints.None, args: objs))
            {
                IEsResult result = Delete(false, objs, force, callContext, deletionParams);
                return context.CommitOrAbort(result);
            }
        }

        /// <summary>
        /// Shared by CanDelete and Delete: checkOnly stops before the Touch, PrepareDelete,
        /// ExecuteDelete and post-delete steps but still builds the sets, checks access and runs
        /// the hooks.
        /// </summary>
        public IEsResult Delete(bool checkOnly, IEnumerable objs, bool force, HookCallContext callContext,
            DeletionParams deletionParams = null)
        {
            if (deletionParams == null)
            {
                // Defaults replace a null argument so later reads of EnableProgress and
                // TargetSystemData need no null checks.
                deletionParams = new DeletionParams();
            }
            // Null means some object had no DomainDeleteProvider or no core target; an empty
            // dictionary, for example from null input or only already deleted objects, skips all
            // work and ends in OK.
            Dictionary<ICoreObject, DeleteSet> deleteSets = BuildDeleteSets(objs, deletionParams);
            if (deleteSets == null)
            {
                return EsResult.OperationNotSupported;
            }
            if (deleteSets.Count > 0)
            {
                MultilingualText title = MultilingualTextFactory.CreateResourceBased(
                    "DeleteProgressTitle", typeof(SharedResources));
                MultilingualText message = MultilingualTextFactory.CreateResourceBased(
                    "DeleteProgressMessage", typeof(SharedResources));
                // A progress display is shown only for a real deletion with EnableProgress set.
                Progress progress = new Progress(!checkOnly && deletionParams.EnableProgress,
                    WorkingContext, title, message);
                int progressTotal = 0;
                foreach (DeleteSet deleteSet in deleteSets.Values)
                {
                    // The total counts top objects over all sets and becomes the step count of the
                    // deletion phase; two sets with 3 and 2 top objects give 5 steps, one per
                    // ExecuteDelete.
                    progressTotal += deleteSet.TopObjects.Count;
                    // The HashSet removes duplicate parents, so a parent with several deleted
                    // children is touched and maintained once; null parents are dropped.
                    deleteSet.TopParents = new HashSet<DomainObject>(deleteSet.TopObjects.
                        Select(obj => obj.Parent).Where(parent => parent != null));
                    // Without force, a single object that refuses deletion or a single parent
                    // failing the Cfc write check rejects the whole request before any hook is
                    // called.
                    if (!force &&
                        (deleteSet.TopObjects.Any(obj => !obj.IsDeleteEnabled()) ||
                        deleteSet.TopParents.Any(obj => !obj.WriteCheck(AccessArea.Cfc).IsOK)))
                    {
                        return EsResult.ElementIsReadOnly;
                    }
                }
                // Each set prepares its hook against the target system proxy of its own core
                // target; the first failing preparation is returned as it is.
                foreach (var kvp in deleteSets)
                {
                    TargetProxy targetSystem = m_TargetBroker.GetTargetSystem(kvp.Key, null);
                    IEsResult hookResult = kvp.Value.PrepareHook(targetSystem, callContext, checkOnly);
                    if (!hookResult.IsOK)
                    {
                        return hookResult;
                    }
                }
                // The three phases weigh 30, 60 and 10 of the progress range: hooks, deletion,
                // then post-delete work.
                using (Progress.Cascade cascade = progress.BeginCascade())
                {
                    using (cascade.ExecutePhase(30))
                    {
                        foreach (DeleteSet deleteSet in deleteSets.Values)
                        {
                            // A nested cascade per set gives each set its own progress slice
                            // within the hook phase.
                            using (Progress.Cascade inner = progress.BeginCascade())
                            using (inner.ExecutePhase(100))
                            {
                                deleteSet.ProgressEnabled = progress.Enabled;
                                // Hook objects are collected right before the hook runs, after all
                                // sets have passed PrepareHook.
                                deleteSet.CollectHookObjects();
                                IEsResult sub = deleteSet.ExecuteHook();
                                if (!sub.IsOK)
                                {
                                    return sub;
                                }
                            }
                        }
                    }
                    using (cascade.ExecutePhase(60))
                    using (Progress.Action progressAction = progress.BeginAction(progressTotal))
                    {
                        if (!checkOnly)
                        {
                            // The sets are rebuilt from the same input after the hooks ran and
                            // compared with the first build; if the hooks changed what would be
                            // deleted, an exception is thrown instead of a result being returned.
                            Dictionary<ICoreObject, DeleteSet> newDeleteSets = BuildDeleteSets(objs, deletionParams);
                            if (newDeleteSets == null || !Tools.DictionariesEqual(deleteSets, newDeleteSets))
                            {
                                throw new FunctionChartException("Changes made by TargetSystem Delete Hooks must not affect the set of deleted objects");
                            }
                            m_Monitor.Touch();
                            foreach (DeleteSet deleteSet in deleteSets.Values)
                            {
                                // All parents of a set are touched before any of its objects is
                                // prepared; a failed touch returns its result at once.
                                foreach (DomainObject obj in deleteSet.TopParents)
                                {
                                    IEsResult result = obj.Touch(AccessArea.Cfc, deletionParams.TargetSystemData);
                                    if (!result.IsOK)
                                    {
                                        return result;
                                    }
                                }
                                // Every object of a set is prepared before any object of that set
                                // is deleted, so a failing preparation stops before that set loses
                                // anything.
                                foreach (DomainObject obj in deleteSet.TopObjects)
                                {
                                    IEsResult result = obj.PrepareDelete(deleteSet);
                                    if (!result.IsOK)
                                    {
                                        return result;
                                    }
                                }
                                foreach (DomainObject obj in deleteSet.TopObjects)
                                {
                                    // ExecuteDelete returns nothing to check; progress advances by
                                    // one per top object.
                                    obj.ExecuteDelete();
                                    progressAction.Advance(1);
                                }
                            }
                        }
                    }
                    using (cascade.ExecutePhase(10))
                    {
                        if (!checkOnly)
                        {
                            foreach (DeleteSet deleteSet in deleteSets.Values)
                            {
                                // Post-delete callbacks run first, then each parent that
                                // implements IConsistencyMaintainer is told which top objects were
                                // removed with the DeleteChild trigger.
                                deleteSet.CallPostDelete();
                                foreach (DomainObject parent in deleteSet.TopParents)
                                {
                                    (parent as IConsistencyMaintainer)?.MaintainConsistency(
                                        MaintenanceTriggers.DeleteChild, deleteSet.TopObjects);
                                }
                            }
                        }
                    }
                }
            }
            // Also reached in check mode when every access check and hook succeeded.
            return EsResult.OK;
        }

        /// <summary>
        /// Resolves exactly four interface types to the same objects the matching properties
        /// return; any other type yields null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IDataTypeTools))
            {
                return Siemens.Welrator.FunctionCharts.Logic.Private.DataTypeTools.Instance;
            }
            if (serviceType == typeof(ILogicalPathService))
            {
                return m_LogicalPathService;
            }
            if (serviceType == typeof(IDisplayControlService))
            {
                return DisplayControlService;
            }
            if (serviceType == typeof(ITypeUpdateService))
            {
                return TypeUpdateService;
            }
            return null;
        }

        public Version Version
        {
            // Read from the assembly that contains this class each time it is asked.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public IDataTypeTools DataTypeTools
        {
            get { return Siemens.Welrator.FunctionCharts.Logic.Private.DataTypeTools.Instance; }
        }

        public ILogicalPathService LogicalPathService
        {
            get { return m_LogicalPathService; }
        }

        public IDisplayControlService DisplayControlService
        {
            get { return m_DisplayControlService; }
        }

        public ITypeUpdateService TypeUpdateService
        {
            get { return m_TypeUpdateService; }
        }

        /// <summary>
        /// Returns null when the context object has no core target; false is passed as the second
        /// argument to both the lookup and the mapping.
        /// </summary>
        public IDomainObject GetResource(object contextObject)
        {
            const bool hooks = false;
            ICoreObject target = Tools.GetTarget(contextObject);
            if (target == null)
            {
                return null;
            }
            ICoreObject resource = Resource.FindInTarget(target, hooks);
            return DomainFactory.Map<Resource>(resource, hooks);
        }

        /// <summary>
        /// The CreationResult carries the check result together with any resource the check found,
        /// such as an already existing one.
        /// </summary>
        public ICreationResult CanCreateResource(object contextObject, string targetSystemName,
            ObjectParams objectParams)
        {
            DomainObject resource;
            IEsResult result = CreateResource(true, contextObject, targetSystemName, objectParams, out resource);
            return new CreationResult(resource, result);
        }

        /// <summary>
        /// Same routine as the check, but inside a write context; the combined CreationResult is
        /// what CommitOrAbort receives and returns.
        /// </summary>
        public ICreationResult CreateResource(object contextObject, string targetSystemName = null, ObjectParams objectParams = null)
        {
            using (OperationMonitor.WriteContext context = m_Monitor.EnterWriteContext(
                OperationConstraints.None, args: new object[] { contextObject, targetSystemName }))
            {
                DomainObject resource;
                IEsResult result = CreateResource(false, contextObject, targetSystemName, objectParams,
                    out resource);
                return context.CommitOrAbort(new CreationResult(resource, result));
            }
        }

        public IDomainObject MapToDomainObject(object obj)
        {
            return Tools.MapToDomainObject(obj);
        }

        public ICoreObject GetTarget(IDomainObject obj)
        {
            return Tools.GetTarget(obj, throwOnError: true);
        }

        /// <summary>
        /// Returns null when the destination is deleted or when no OrganizationUnit with an editor
        /// represents the navigator context.
        /// </summary>
        public ILocationNavigator GetLocationNavigator(object destination, object contextObject = null, string view = null)
        {
            IDomainContext ctx = null;
            if (Tools.MapToDomainObject(destination) is DomainObject dest)
            {
                if (dest.IsDeleted)
                {
                    return null;
                }
                ctx = dest.GetNavigatorDestination(contextObject);
            }
            OrganizationUnit result = Tools.GetContextRepresentative(ctx) as OrganizationUnit;
            if (result == null || !result.HasEditor())
            {
                return null;
            }
            NameObjectCollection args = new NameObjectCollection();
            object open = ctx.ModelRepresentation;
            // The model representation is passed as OpenArgument only when it differs from the
            // unit being opened, letting the editor open on the inner element.
            if (open != null && !result.Equals(open))
            {
                args.Add("OpenArgument", open); //NOT localizable
            }
            if (!string.IsNullOrEmpty(view))
            {
                args.Add("View", view); //NOT localizable
            }
            // The navigator runs the edit command on the organization unit with the collected
            // arguments.
            StandardLocationNavigatorData locationData = new StandardLocationNavigatorData
            {
                CommandId = "Application.EditObject", //NOT localizable
                CommandObjects = new object[] { result },
                CommandArguments = args
            };
            return StandardLocationNavigator.Create(locationData);
        }

        /// <summary>
        /// These four overloads use no force and the UserRequest hook context.
        /// </summary>
        public IEsResult CanDelete(IEnumerable objs)
        {
            return CanDelete(objs, false, HookCallContext.UserRequest, null);
        }

        public IEsResult CanDelete(IEnumerable objs, DeletionParams deletionParams)
        {
            return CanDelete(objs, false, HookCallContext.UserRequest, deletionParams);
        }

        public IEsResult Delete(IEnumerable objs)
        {
            return Delete(objs, false, HookCallContext.UserRequest, null);
        }

        public IEsResult Delete(IEnumerable objs, DeletionParams deletionParams)
        {
            return Delete(objs, false, HookCallContext.UserRequest, deletionParams);
        }

        /// <summary>
        /// Checks copying with no context check and no write context.
        /// </summary>
        public IEsResult CanCopy(CopyMoveParams copyMoveParams)
        {
            return DomainCopyMove.Copy(true, copyMoveParams);
        }

        /// <summary>
        /// The destination must belong to this instance's persistence context; a null destination
        /// skips that check.
        /// </summary>
        public IEsResult Copy(CopyMoveParams copyMoveParams)
        {
            ICoreObject destination = Tools.MapToCoreObject(copyMoveParams?.Destination);
            CheckContext(destination);
            using (OperationMonitor.WriteContext context = m_Monitor.EnterWriteContext(OperationConstraints.None))
            {
                IEsResult result = DomainCopyMove.Copy(false, copyMoveParams);
                // When the result aggregates several results, they are also copied into
                // copyMoveParams.Results for the caller.
                if (result is IAggregateResult aggrResult)
                {
                    copyMoveParams.Results = new List<IEsResult>(aggrResult);
                }
                return context.CommitOrAbort(result);
            }
        }

        public IEsResult CanMove(CopyMoveParams copyMoveParams)
        {
            return DomainCopyMove.Move(true, copyMoveParams);
        }

        /// <summary>
        /// Mirrors Copy, with the same context check and result copying.
        /// </summary>
        public IEsResult Move(CopyMoveParams copyMoveParams)
        {
            ICoreObject destination = Tools.MapToCoreObject(copyMoveParams?.Destination);
            CheckContext(destination);
            using (OperationMonitor.WriteContext context = m_Monitor.EnterWriteContext(OperationConstraints.None))
            {
                IEsResult result = DomainCopyMove.Move(false, copyMoveParams);
                if (result is IAggregateResult aggrResult)
                {
                    copyMoveParams.Results = new List<IEsResult>(aggrResult);
                }
                return context.CommitOrAbort(result);
            }
        }

        /// <summary>
        /// A null name is rejected here; matching begin and commit by name is left to the monitor.
        /// </summary>
        public void BeginCompoundOperation(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            m_Monitor.BeginCompoundOperation(name);
        }

        public void CommitCompoundOperation(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            m_Monitor.CommitCompoundOperation(name);
        }

        public IEnumerable<object> GetSourcesForMasterCopy(IEnumerable<object> selection)
        {
            if (selection == null)
            {
                throw new ArgumentNullException(nameof(selection));
            }
            // The Where filter is deferred, so objects are checked for IClipboardFormattable only
            // when the caller enumerates the result.
            return CopyHelper.GetClipboardObjects(WorkingContext, selection).Where(
                obj => obj.GetService<IClipboardFormattable>() != null);
        }

        public void ProvideClipboardData(object selection, IFormatterCache formatterCache, bool byRef)
        {
            if (selection == null)
            {
                throw new ArgumentNullException(nameof(selection));
            }
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }
            CopyHelper.ProvideClipboardData(selection, formatterCache, CopyHelper.Method.ProvideCopyData, byRef);
        }

        public IDomainObjectType GetObjectType(int typeId)
        {
            // The meta service is loaded anew for each lookup.
            DomainMetaService domainMetaService = DomainMetaService.Load(WorkingContext);
            return domainMetaService.LookupObjectType(typeId);
        }

        /// <summary>
        /// Returns null as soon as one object lacks a DomainDeleteProvider or its expanded objects
        /// cannot be grouped; null input gives an empty dictionary.
        /// </summary>
        private Dictionary<ICoreObject, DeleteSet> BuildDeleteSets(IEnumerable objs, DeletionParams deletionParams)
        {
            Dictionary<ICoreObject, DeleteSet> deleteSets = new Dictionary<ICoreObject, DeleteSet>();
            if (objs != null)
            {
                foreach (object obj in objs)
                {
                    DomainDeleteProvider provider = obj.GetService< DomainDeleteProvider>();
                    if (provider == null || !BuildDeleteSets(deleteSets,
                        provider.GetObjectsToDelete(deletionParams), deletionParams))
                    {
                        return null;
                    }
                }
            }
            return deleteSets;
        }

        /// <summary>
        /// Recursive: each object's links to delete are fed back through this method, so dependents
        /// may land in the same set or in the set of another target.
        /// </summary>
        private bool BuildDeleteSets(Dictionary<ICoreObject, DeleteSet> deleteSets,
            IEnumerable<DomainObject> objectsToDelete, DeletionParams deletionParams)
        {
            foreach (DomainObject obj in objectsToDelete)
            {
                // Null and already deleted objects are skipped silently.
                if (obj != null && !obj.IsDeleted)
                {
                    ICoreObject target = obj.GetCoreTarget();
                    if (target == null)
                    {
                        return false;
                    }
                    // A set is created per core target, and only after CheckContext has confirmed
                    // that target belongs to this instance's monitor.
                    DeleteSet deleteSet = deleteSets.GetValue(target);
                    if (deleteSet == null)
                    {
                        CheckContext(target);
                        deleteSet = new DeleteSet(deletionParams);
                        deleteSets[target] = deleteSet;
                    }
                    // Links are collected only when the object was accepted as a top-level object,
                    // which also stops the recursion from revisiting it.
                    if (deleteSet.TopObjects.AddTopLevelObject<DomainObject>(obj))
                    {
                        List<DomainObject> dependent = new List<DomainObject>();
                        obj.CollectLinksToDelete(dependent);
                        if (!BuildDeleteSets(deleteSets, dependent, deletionParams))
                        {
                            return false;
                        }
                        // Moving the object to the end places dependents added to the same set
                        // before it; with A at 0 and links L1, L2 appended, the list becomes L1,
                        // L2, A. An index of -1 or the last position leaves the list as is.
                        int index = deleteSet.TopObjects.IndexOf(obj);
                        if (index >= 0 && index < deleteSet.TopObjects.Count - 1)
                        {
                            deleteSet.TopObjects.RemoveAt(index);
                            deleteSet.TopObjects.Add(obj);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Shared by CanCreateResource and CreateResource; a name of "*" asks for any target system
        /// and is passed to GetTarget as null.
        /// </summary>
        private IEsResult CreateResource(bool checkOnly, object contextObject, string targetSystemName,
            ObjectParams objectParams, out DomainObject resource)
        {
            ResourceParams resourceParams = objectParams as ResourceParams;
            resource = null;
            ICoreObject target = Tools.GetTarget(contextObject, targetSystemName:
                targetSystemName == "*" ? null : targetSystemName);
            if (target == null)
            {
                return new EsResult(ResultCode.TargetSystemNotExisting, targetSystemName);
            }
            CheckContext(target);
            ICoreObject existingResource = Resource.FindInTarget(target, throwOnError: false);
            // An existing resource is returned through the out parameter with AlreadyExisting, in
            // check mode too, and its target system is reported through ResourceParams.
            if (existingResource != null)
            {
                resource = DomainFactory.Map<Resource>(existingResource, throwOnError: true);
                if (resourceParams != null)
                {
                    resourceParams.TargetSystem = resource.GetTargetSystem();
                }
                return new EsResult(ResultCode.AlreadyExisting);
            }
            ICoreContext targetContext = target.Context;
            // Resources can be created only in a writable hardware context.
            if (targetContext.IsReadOnly || targetContext.EnvironmentType != EnvironmentType.Hardware)
            {
                return EsResult.ElementIsReadOnly;
            }
            ITargetMeta targetSystem = null;
            // Without a name exactly one valid target system must exist: none gives
            // OperationNotSupported, two or more give TargetSystemAmbiguous.
            if (targetSystemName == null)
            {
                var validTargets = m_TargetBroker.DetermineValidTargetSystems(target);
                switch (validTargets.Count)
                {
                case 0:
                    return EsResult.OperationNotSupported;
                case 1:
                    targetSystem = validTargets[0];
                    break;
                default:
                    return new EsResult(ResultCode.TargetSystemAmbiguous);
                }
            }
            else
            {
                // A check with "*" leaves targetSystem null, so only the hardware context was
                // validated and no target system name is checked.
                if (checkOnly && targetSystemName == "*")
                {
                    // Scenario for a generic check: Just check the hardware context
                }
                else
                {
                    if (!m_TargetBroker.IsValidTargetSystem(target, targetSystemName))
                    {
                        return new EsResult(ResultCode.TargetSystemNotExisting, targetSystemName);
                    }
                    targetSystem = m_TargetBroker.GetTargetMeta(targetSystemName);
                }
            }
            TargetProxy targetSystemProxy =
                m_TargetBroker.GetTargetSystem(target, targetSystem?.Name);
            // The new resource is built inside a fresh Environment that serves as the common
            // parent for the hook context.
            Environment env = new Environment(m_DomainFactory, targetContext);
            CreateHookContext envCtx = new CreateHookContext
            {
                CommonParent = env
            };
            Resource.Builder builder = new Resource.Builder(objectParams, env, target, targetSystem);
            IEsResult result = builder.CreateDomainObject(envCtx);
            if (!result.IsNullOrOK())
            {
                return result;
            }
            // DiscreteUserRequest is used only for a check with ResourceParams whose DiscreteCheck
            // is set; all other calls use UserRequest.
            HookCallContext callContext = checkOnly && (resourceParams != null) && resourceParams.DiscreteCheck ?
                HookCallContext.DiscreteUserRequest : HookCallContext.UserRequest;
            result = envCtx.PrepareHook(targetSystemProxy, callContext, checkOnly: checkOnly);
            if (!result.IsOK)
            {
                return result;
            }
            if (!checkOnly)
            {
                // Persisting happens only in a real creation, between hook preparation and hook
                // execution; a check runs the hooks on the unpersisted object.
                result = builder.Persist(instanceId: null);
                if (!result.IsNullOrOK())
                {
                    return result;
                }
            }
            envCtx.CollectHookObjects();
            result = envCtx.ExecuteHook();
            if (!result.IsOK)
            {
                return result;
            }
            // The built object is returned in both modes, so a successful check also reports the
            // resource it would create.
            resource = builder.DomainObject;
            if (resourceParams != null)
            {
                resourceParams.TargetSystem = targetSystemProxy;
            }
            return EsResult.OK;
        }

        /// <summary>
        /// Throws when the object's working context resolves to a different OperationMonitor
        /// instance, compared by reference; null objects pass unchecked.
        /// </summary>
        private void CheckContext(ICoreObject contextObject)
        {
            if (contextObject != null)
            {
                IWorkingContext workingContext = Tools.GetWorkingContext(contextObject);
                OperationMonitor contextMonitor = OperationMonitor.Load(workingContext);
                if (!ReferenceEquals(contextMonitor, m_Monitor))
                {
                    throw new ArgumentException("The provided destination objects must be from the same persistence context as the IFunctionChartsFrame DLC");
                }
            }
        }

        /// <summary>
        /// Shared by every write context this instance opens and the reference CheckContext
        /// compares against.
        /// </summary>
        private OperationMonitor m_Monitor;
        private DomainFactory m_DomainFactory;
        private TargetBroker m_TargetBroker;
        private LogicalPathService m_LogicalPathService;
        private DisplayControlService m_DisplayControlService;
        private Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement.TypeUpdateService m_TypeUpdateService;

        /// <summary>
        /// Shared by all instances in the process; -1 until the first Load resolves it.
        /// </summary>
        private static int s_DlcId = -1;
    }
}
