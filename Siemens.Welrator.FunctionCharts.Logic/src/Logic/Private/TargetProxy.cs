/*
 * Wraps one target system: dependency-sorted target modules on one side, a single implementation
 * object on the other, behind the TargetSystem API. Resolution, property, edit, merge and snapshot
 * calls go through the modules in the order stored for that operation's CallOrderSlot. Most other
 * calls go straight to Implementation. Nearly every call runs inside a read context of the
 * broker's OperationMonitor. The exceptions are compile-mode resolution, execute-mode hooks,
 * merge, and a few pass-through calls. Meta, the target object and the broker are fixed at
 * construction. Modules, call orders, Implementation and the other settable parts must be supplied
 * before any operation runs.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.Merge;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Welrator.FunctionCharts.Targets.Config;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Provides the actual implementation of a single target system.
    /// It takes care that the order of target modules is respected with all method calls. The target modules
    /// are sorted by dependency. Each operation is called in dependency order.
    /// </summary>
    internal sealed class TargetProxy : TargetSystem, IBusinessLogicObject
    {
        #region Enums

        /// <summary>
        /// Each member's integer value is its index into CallOrders. The array length is the count
        /// of members, so members must keep their default values 0, 1, 2, … for every slot to have
        /// a cell.
        /// </summary>
        internal enum CallOrderSlot
        {
            ResolveTasks,
            ResolveBlockTypes,
            ResolveOperand,
            GetPropertyContainer,
            OnExecuteEdit,
            OnExecuteMerge,
            ContributeToSnapshot
        }

        /// <summary>
        /// Same indexing rule as CallOrderSlot, applied to the TraversalGuides array.
        /// </summary>
        internal enum GuideSlot
        {
            OnCreate,
            OnDelete,
            OnCopy
        }

        #endregion

        #region Ctor

        public TargetProxy(ICoreObject target, TargetMeta meta, TargetBroker targetBroker)
        {
            Target = target;
            Meta = meta;
            TargetBroker = targetBroker;
            // Only the arrays are allocated here; every cell starts as null. A call order must be
            // stored for each slot before its operation runs, since iterating a null list throws
            // NullReferenceException.
            CallOrders = new List<int>[Enum.GetNames(typeof(CallOrderSlot)).Length];
            TraversalGuides = new TraversalGuide[Enum.GetNames(typeof(GuideSlot)).Length];
        }

        #endregion

        #region Internal properties

        internal ICoreObject Target
        {
            get;
        }

        internal TargetMeta Meta
        {
            get;
        }

        internal TargetBroker TargetBroker
        {
            get;
        }

        /// <summary>
        /// Taken from the broker on each access, so all proxies created with the same broker share
        /// one monitor and its read contexts.
        /// </summary>
        internal OperationMonitor Monitor => TargetBroker.Monitor;

        internal TargetSystem Implementation
        {
            get; set;
        }

        /// <summary>
        /// The integers in each call order are indices into this array. For example, the call order
        /// [2, 0] invokes Modules[2] first, then Modules[0].
        /// </summary>
        internal TargetModule[] Modules
        {
            get; set;
        }

        internal List<int>[] CallOrders
        {
            get;
        }

        internal TraversalGuide[] TraversalGuides
        {
            get;
        }

        internal CustomAttributeSettings[] CustomAttributeSettings
        {
            get; set;
        }

        internal OnlineTargetProxy OnlineProxy
        {
            get; set;
        }

        /// <summary>
        /// Returns the stored list as is, with no copy, or null if nothing was stored for the slot.
        /// </summary>
        internal List<int> GetCallOrder(CallOrderSlot callOrderSlot)
        {
            return CallOrders[(int)callOrderSlot];
        }

        internal TraversalGuide GetTraversalGuide(GuideSlot guideSlot)
        {
            return TraversalGuides[(int)guideSlot];
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return "TargetSystem(" + Meta.Name + ")";
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Compile mode calls each module directly. Every other mode wraps each single module call
        /// in its own read context. The loop stops at the first result that is neither null nor OK
        /// and returns it; null counts as success, and the method returns OK when every module
        /// passes.
        /// </summary>
        public override IEsResult ResolveTasks(ResolutionMode mode, ITaskResolutionContext context)
        {
            foreach (int num in GetCallOrder(CallOrderSlot.ResolveTasks))
            {
                TargetModule module = Modules[num];
                IEsResult result;
                if (mode == ResolutionMode.Compile)
                {
                    result = module.ResolveTasks(mode, context);
                }
                else
                {
                    using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
                    {
                        result = module.ResolveTasks(mode, context);
                    }
                }
                if (!EsResultHelper.IsNullOrOK(result))
                {
                    return result;
                }
            }
            return EsResult.OK;
        }

        public override IEsResult ResolveBlockTypes(ResolutionMode mode, IBlockTypeResolutionContext context)
        {
            foreach (int num in GetCallOrder(CallOrderSlot.ResolveBlockTypes))
            {
                TargetModule module = Modules[num];
                IEsResult result;
                if (mode == ResolutionMode.Compile)
                {
                    result = module.ResolveBlockTypes(mode, context);
                }
                else
                {
                    using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
                    {
                        result = module.ResolveBlockTypes(mode, context);
                    }
                }
                if (!EsResultHelper.IsNullOrOK(result))
                {
                    return result;
                }
            }
            return EsResult.OK;
        }

        /// <summary>
        /// Same ordering and read-context rule as ResolveTasks. In addition, iteration ends as soon
        /// as a module marks the context as processed. If no module does, the result is null rather
        /// than OK, so callers can tell "not handled" apart from "handled successfully".
        /// </summary>
        public override IEsResult ResolveOperand(ResolutionMode mode, IOperandResolutionContext context)
        {
            foreach (int num in GetCallOrder(CallOrderSlot.ResolveOperand))
            {
                TargetModule module = Modules[num];
                IEsResult result;
                if (mode == ResolutionMode.Compile)
                {
                    result = module.ResolveOperand(mode, context);
                }
                else
                {
                    using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
                    {
                        result = module.ResolveOperand(mode, context);
                    }
                }
                if (!EsResultHelper.IsNullOrOK(result))
                {
                    return result;
                }
                if (context.IsProcessed)
                {
                    return EsResult.OK;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the containers of all modules that return one. One non-null container is
        /// returned unchanged. A second one causes a composite to be built around the first, and
        /// every later container is added to it. Example: modules return A, null, B, C, giving a
        /// composite of A with B and C added. If all return null, the result is null.
        /// </summary>
        public override IPropertyContainer GetPropertyContainer(IDomainObject obj)
        {
            IPropertyContainer result;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                IPropertyContainer propertyContainer = null;
                CompositePropertyContainer compositePropertyContainer = null;
                foreach (int num in GetCallOrder(CallOrderSlot.GetPropertyContainer))
                {
                    IPropertyContainer propertyContainer2 = Modules[num].GetPropertyContainer(obj);
                    if (propertyContainer2 != null)
                    {
                        if (propertyContainer == null)
                        {
                            propertyContainer = propertyContainer2;
                        }
                        else
                        {
                            if (compositePropertyContainer == null)
                            {
                                compositePropertyContainer = new CompositePropertyContainer(propertyContainer);
                            }
                            compositePropertyContainer.Add(propertyContainer2);
                        }
                    }
                }
                result = (compositePropertyContainer ?? propertyContainer);
            }
            return result;
        }

        /// <summary>
        /// One read context covers the whole loop. A failing module returns at once, so the
        /// automark step below runs only after every module succeeded.
        /// </summary>
        public override IEsResult OnExecuteEdit(IEditHookContext context)
        {
            IEsResult esResult;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                IEnumerator<int> enumerator = GetCallOrder(CallOrderSlot.OnExecuteEdit).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    int current = enumerator.Current;
                    IEsResult esResult2 = Modules[current].OnExecuteEdit(context);
                    if (!EsResultHelper.IsNullOrOK(esResult2))
                    {
                        esResult = esResult2;
                        return esResult;
                    }
                }
                // Only targets with the DynamicMapping feature get the edited context object
                // handed to AutomarkHelper, inside the same read context as the module calls.
                if ((Meta.Features & TargetFeatures.DynamicMapping) == TargetFeatures.DynamicMapping)
                {
                    AutomarkHelper.AddObjects(Monitor.WorkingContext, context.ContextObject);
                }
                esResult = EsResult.OK;
            }
            return esResult;
        }

        /// <summary>
        /// Unlike the other ordered operations, no read context is entered around the module calls.
        /// The first non-null, non-OK result ends the loop.
        /// </summary>
        public override IEsResult OnExecuteMerge(IMergeHookContext context)
        {
            foreach (int num in GetCallOrder(CallOrderSlot.OnExecuteMerge))
            {
                IEsResult esResult = Modules[num].OnExecuteMerge(context);
                if (!EsResultHelper.IsNullOrOK(esResult))
                {
                    return esResult;
                }
            }
            return EsResult.OK;
        }

        /// <summary>
        /// Every module in the call order contributes; there are no results to check, so an
        /// exception from a module is the only way iteration stops early.
        /// </summary>
        public override void ContributeToSnapshot(ISnapshotContext context)
        {
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                IEnumerator<int> enumerator = GetCallOrder(CallOrderSlot.ContributeToSnapshot).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    int current = enumerator.Current;
                    Modules[current].ContributeToSnapshot(context);
                }
            }
        }

        /// <summary>
        /// This and the following single-call methods delegate to Implementation inside a read
        /// context held only for the duration of that call.
        /// </summary>
        public override IObjectInfo GetObjectInfo(IDomainObject obj)
        {
            IObjectInfo objectInfo;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                objectInfo = Implementation.GetObjectInfo(obj);
            }
            return objectInfo;
        }

        public override IDisplayItemCollection GetTasks(IDomainObject obj)
        {
            IDisplayItemCollection tasks;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                tasks = Implementation.GetTasks(obj);
            }
            return tasks;
        }

        public override IDisplayItemCollection GetCatalog(IDomainObject organizationUnit)
        {
            IDisplayItemCollection catalog;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                catalog = Implementation.GetCatalog(organizationUnit);
            }
            return catalog;
        }

        public override IDisplayItemCollection GetStandardDisplayValues(IIecTypeInfo typeInfo)
        {
            IDisplayItemCollection standardDisplayValues;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                standardDisplayValues = Implementation.GetStandardDisplayValues(typeInfo);
            }
            return standardDisplayValues;
        }

        public override IEsResult ConvertIecToDisplayValue(IIecTypeInfo typeInfo, string iecValue, out string displayValue)
        {
            IEsResult result;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                // The out value is assigned by the implementation inside the using block, so it is
                // set before the context is released.
                result = Implementation.ConvertIecToDisplayValue(typeInfo, iecValue, out displayValue);
            }
            return result;
        }

        public override IEsResult ConvertDisplayToIecValue(IIecTypeInfo typeInfo, string displayValue, out string iecValue)
        {
            IEsResult result;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                result = Implementation.ConvertDisplayToIecValue(typeInfo, displayValue, out iecValue);
            }
            return result;
        }

        public override IDisplayItemCollection GetStandardDataTypes(IDomainObject obj, SectionType section)
        {
            IDisplayItemCollection standardDataTypes;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                standardDataTypes = Implementation.GetStandardDataTypes(obj, section);
            }
            return standardDataTypes;
        }

        public override IEsResult ResolveDataType(IDomainObject obj, SectionType section, string name, out IIecTypeInfo typeInfo)
        {
            IEsResult result;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                result = Implementation.ResolveDataType(obj, section, name, out typeInfo);
            }
            return result;
        }

        public override ICollection<string> GetStandardUnits(IDomainObject obj)
        {
            ICollection<string> standardUnits;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                standardUnits = Implementation.GetStandardUnits(obj);
            }
            return standardUnits;
        }

        public override IEnumerable<object> GetRelatedClipboardObjects(object currentObject, object selectedObject)
        {
            IEnumerable<object> relatedClipboardObjects;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                relatedClipboardObjects = Implementation.GetRelatedClipboardObjects(currentObject, selectedObject);
            }
            return relatedClipboardObjects;
        }

        public override OnlineTarget CreateOnlineTarget(ICoreObject target, IDomainObject resource)
        {
            OnlineTarget onlineTarget;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                onlineTarget = Implementation.CreateOnlineTarget(target, resource);
            }
            return onlineTarget;
        }

        public override IMainMemberProvider GetMainMemberProvider(IDomainObject structVariable)
        {
            IMainMemberProvider mainMemberProvider;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                mainMemberProvider = Implementation.GetMainMemberProvider(structVariable);
            }
            return mainMemberProvider;
        }

        /// <summary>
        /// Calls the implementation directly, without entering a read context.
        /// </summary>
        public override IEsResult SelectBestOverload(IDomainObject variableRoot, out object bestOverload)
        {
            return Implementation.SelectBestOverload(variableRoot, out bestOverload);
        }

        public override object ReplaceCommandObject(object originalCommandObject, string commandId, NameObjectCollection arguments)
        {
            object result;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                result = Implementation.ReplaceCommandObject(originalCommandObject, commandId, arguments);
            }
            return result;
        }

        public override OptimizerInfo GetChartOptimizerInfo(IDomainObject statement)
        {
            OptimizerInfo chartOptimizerInfo;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                chartOptimizerInfo = Implementation.GetChartOptimizerInfo(statement);
            }
            return chartOptimizerInfo;
        }

        public override IEsResult ArrangeObjects(IList<IArrangeObject> arrangeObjects, IArrangeInformation arrangeInfo)
        {
            // Also delegated directly, without a read context.
            return Implementation.ArrangeObjects(arrangeObjects, arrangeInfo);
        }

        public override bool ValidateSystem(IDomainObject obj, ValidationCallContext context)
        {
            bool result;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                result = Implementation.ValidateSystem(obj, context);
            }
            return result;
        }

        public override bool IsCompatibleSystem(ITargetMeta targetMeta, CompatibilityCallContext context)
        {
            bool result;
            using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
            {
                result = Implementation.IsCompatibleSystem(targetMeta, context);
            }
            return result;
        }

        /// <summary>
        /// Execute mode calls the implementation outside any read context and may then assign
        /// folders. Other modes only call the implementation inside a read context.
        /// </summary>
        public override IEsResult OnCreate(HookMode mode, ICreateHookContext context)
        {
            IEsResult esResult;
            if (mode == HookMode.Execute)
            {
                esResult = Implementation.OnCreate(mode, context);
                // Folder assignment happens only for targets without the UseReferences feature. It
                // runs after the implementation whatever result that returned.
                if ((Meta.Features & TargetFeatures.UseReferences) == TargetFeatures.None)
                {
                    for (int i = 0; i < context.Count; i++)
                    {
                        IBrowsingMaster browsingMaster = context.Objects[i] as IBrowsingMaster;
                        if (browsingMaster != null)
                        {
                            // Objects[i] is paired with Initializers[i], so the two collections
                            // must line up by index. Objects that are not IBrowsingMaster are
                            // skipped.
                            FolderHelper.AssignToProxy(browsingMaster.CoreObject, context.Initializers[i].FolderParams);
                        }
                    }
                }
            }
            else
            {
                using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
                {
                    esResult = Implementation.OnCreate(mode, context);
                }
            }
            return esResult;
        }

        /// <summary>
        /// This and the other hook methods below use the same mode split as OnCreate: Execute is
        /// called without a read context, while every other mode is wrapped in one.
        /// </summary>
        public override IEsResult OnDelete(HookMode mode, IDeleteHookContext context)
        {
            IEsResult esResult;
            if (mode == HookMode.Execute)
            {
                esResult = Implementation.OnDelete(mode, context);
            }
            else
            {
                using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
                {
                    esResult = Implementation.OnDelete(mode, context);
                }
            }
            return esResult;
        }

        public override IEsResult OnCopy(HookMode mode, ICopyHookContext context)
        {
            IEsResult esResult;
            if (mode == HookMode.Execute)
            {
                esResult = Implementation.OnCopy(mode, context);
                // Folder assignment is skipped for copies made in the CreateAutomark call context
                // and for UseReferences targets. Unlike OnCreate, all copies share the single
                // FolderParams of the context.
                if (context.CallContext != HookCallContext.CreateAutomark && (Meta.Features & TargetFeatures.UseReferences) == TargetFeatures.None)
                {
                    for (int i = 0; i < context.Count; i++)
                    {
                        IBrowsingMaster browsingMaster = context.Copies[i] as IBrowsingMaster;
                        if (browsingMaster != null)
                        {
                            FolderHelper.AssignToProxy(browsingMaster.CoreObject, context.FolderParams);
                        }
                    }
                }
            }
            else
            {
                using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
                {
                    esResult = Implementation.OnCopy(mode, context);
                }
            }
            return esResult;
        }

        public override IEsResult OnChangeAttribute(HookMode mode, IAttributeHookContext context)
        {
            IEsResult esResult;
            if (mode == HookMode.Execute)
            {
                esResult = Implementation.OnChangeAttribute(mode, context);
            }
            else
            {
                using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
                {
                    esResult = Implementation.OnChangeAttribute(mode, context);
                }
            }
            return esResult;
        }

        public override IEsResult OnChangeTask(HookMode mode, ITaskHookContext context)
        {
            IEsResult esResult;
            if (mode == HookMode.Execute)
            {
                esResult = Implementation.OnChangeTask(mode, context);
            }
            else
            {
                using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
                {
                    esResult = Implementation.OnChangeTask(mode, context);
                }
            }
            return esResult;
        }

        public override IEsResult OnChangeSequence(HookMode mode, ISequenceHookContext context)
        {
            IEsResult esResult;
            if (mode == HookMode.Execute)
            {
                esResult = Implementation.OnChangeSequence(mode, context);
            }
            else
            {
                using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
                {
                    esResult = Implementation.OnChangeSequence(mode, context);
                }
            }
            return esResult;
        }

        public override IEsResult OnTypeUpdate(HookMode mode, IObjectDifference typeDifferences)
        {
            IEsResult esResult;
            if (mode == HookMode.Execute)
            {
                esResult = Implementation.OnTypeUpdate(mode, typeDifferences);
            }
            else
            {
                using (OperationMonitor.ReadContext readContext = Monitor.EnterReadContext())
                {
                    esResult = Implementation.OnTypeUpdate(mode, typeDifferences);
                }
            }
            return esResult;
        }

        /// <summary>
        /// Requests for ITargetMeta are answered with this proxy's Meta without consulting the
        /// implementation. All other service types go to Implementation.
        /// </summary>
        public override object GetService(Type serviceType)
        {
            if (serviceType == typeof(ITargetMeta))
            {
                return Meta;
            }
            return Implementation.GetService(serviceType);
        }

        #endregion

        #region Core object implementation

        /// <summary>
        /// The proxy exposes no core object: the getter always yields null, and any attempt to set
        /// one throws NotSupportedException.
        /// </summary>
        ICoreObject IBusinessLogicObject.CoreObject
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion
    }
}
