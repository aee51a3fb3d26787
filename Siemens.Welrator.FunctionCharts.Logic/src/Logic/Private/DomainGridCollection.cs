/*
 * Builds and maintains the rows of a domain grid for function charts, choosing what to list from
 * the policy string and the kind of the context domain object. Apart from the grid-child policy,
 * which leaves the rows untouched, ExecuteQuery first calls Clear. One of the Query methods then
 * fetches a linked collection of domain objects and wraps each item in a grid object of the
 * matching kind: statement, program, task, block variable, block type, block instance or symbolic
 * reference. Most queries keep the fetched collection in m_DynamicDomainObjectCollection and
 * subscribe to its change event after building the rows. Later inserts and removes then patch
 * ItemList in place, or rebuild it when the event carries no hints. Lookup and FindDeep map grid
 * objects, domain objects, interconnections or common object ids back to rows, and GetService
 * hands out clipboard targets for some policies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
#region Automation assembly references
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.DomainServices;
using Siemens.Automation.DomainServices.DomainGrid;
#endregion
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Grid collection that also acts as an IServiceProvider, so the grid can ask it for an
    /// IClipboardTarget that fits the current policy.
    /// </summary>
    internal sealed class DomainGridCollection : DomainGridCollectionBase, IServiceProvider
    {
        #region Policies

        /// <summary>
        /// Policy strings compared with the Policy property of the base class. ExecuteQuery and
        /// GetService switch on them, and the change handler uses them to choose which row
        /// properties to refresh.
        /// </summary>
        private const string PolicyStructVariables = "StructVariables";
        private const string PolicyBlockVariables = "BlockVariables";
        private const string PolicyVariableInterconnection = "VariableInterconnection";
        private const string PolicyInvisibleInterconnection = "InvisibleInterconnection";
        private const string PolicyTaskSequence = "PolicyTaskSequence";
        private const string PolicyControlFlow = "PolicyControlFlow";
        private const string PolicyProgramSequence = "PolicyProgramSequence";
        private const string PolicyForceTable = "PolicyForceTable";
        private const string PolicyBlockInstances = "BlockInstances";
        private const string PolicySymbolicReferences = "PolicySymbolicReferences";
        private const string PolicyGridChildCollection = "GridChildCollection";

        #endregion

        #region Sort attributes and grid properties

        /// <summary>
        /// Sort attribute names as the grid reports them through GetSortOrders. QueryBlockType and
        /// QueryBlockInstance turn the name and comment entries into query sort keys, while other
        /// attributes are sorted in memory by their property strings.
        /// </summary>
        private const string SortAttributeName = "FunctionCharts.Name";
        private const string SortAttributeComment = "FunctionCharts.Comment";
        private const string SortAttributeOrganizationUnitTypeNumber = "Target.OrganizationUnitTypeNumber";

        /// <summary>
        /// Property names passed to DoChange on rows after a hinted collection change, so the grid
        /// redraws the position, statement or program cells of rows whose position may have
        /// shifted.
        /// </summary>
        private const string PropertyPosition = "ControlFlow.Position";
        private const string PropertyStatement = "ControlFlow.Statement";
        private const string PropertyProgram = "ControlFlow.Program";

        #endregion

        #region Object types

        /// <summary>
        /// Object type ids compared with GetObjectType().Id or IsTypeOf, to decide how a domain
        /// object is queried, wrapped in a row or navigated.
        /// </summary>
        private const int ObjectTypeResource = 1;
        private const int ObjectTypeTask = 2;
        private const int ObjectTypeProgram = 4;
        private const int ObjectTypeChart = 6;
        private const int ObjectTypeBlockType = 7;
        private const int ObjectTypeFunctionType = 8;
        private const int ObjectTypeSequenceOwner = 10;
        private const int ObjectTypeInterface = 22;
        private const int ObjectTypeStructMember = 23;
        private const int ObjectTypeBlockInstance = 26;
        private const int ObjectTypeVariable = 27;
        private const int ObjectTypeInterconnection = 30;
        private const int ObjectTypeFrameSymbol = 40;

        #endregion

        #region Attributes

        /// <summary>
        /// Attribute ids read with GetAttribute or used in conditions and sort keys.
        /// AttributeIdLocal separates local from non-local members, and AttributeIdFlags is read as
        /// VariableFlags in HasAssignments.
        /// </summary>
        private const int AttributeIdName = 1;
        private const int AttributeIdComment = 2;
        private const int AttributeIdIecDataType = 9;
        private const int AttributeIdLocal = 14;
        private const int AttributeIdFlags = 20;
        private const int AttributeIdPurpose = 5005;

        #endregion

        #region Links

        /// <summary>
        /// Link ids passed to GetLinkedObject or GetLinkedObjects to walk from a domain object to
        /// related objects. For example, a resource leads to its program, and the program leads to
        /// its sequence or its blocks.
        /// </summary>
        private const int LinkSequence = 503;
        private const int LinkResourceTasks = 1501;
        private const int LinkResourceProgram = 1502;
        private const int LinkProgramBlocks = 4501;
        private const int LinkProgramSequence = 4502;
        private const int LinkBlockInterface = 5501;
        private const int LinkChartContext = 5504;
        private const int LinkBlockInstances = 5505;
        private const int LinkChartVariableRoot = 6503;
        private const int LinkOutgoingInterconnections = 15501;
        private const int LinkIncomingInterconnection = 15502;
        private const int LinkInterfaceMembers = 22501;
        private const int LinkInstanceBlock = 26501;
        private const int LinkInterconnectionSource = 30503;
        private const int LinkInterconnectionTarget = 30504;
        private const int LinkOriginalSource = 40501;

        #endregion

        /// <summary>
        /// Collection fetched by the last query that keeps one. Its item order is what Lookup uses
        /// to map objects to rows, and its CollectionChangedEvent drives the incremental row
        /// updates. UnregisterDynamicDomainObjectCollection disposes it and sets it to null.
        /// </summary>
        private IDomainObjectCollection m_DynamicDomainObjectCollection;
        /// <summary>
        /// Prevents subscribing the change handler twice to the same collection. It is reset to
        /// false only when the collection is disposed.
        /// </summary>
        private bool m_registered_DynamicDomainObjectCollection = false;

        /// <summary>
        /// Task watcher passed into program and statement rows and used for its filter condition.
        /// It comes from the constructor, or is replaced by one that QueryPolicyTaskSequence
        /// creates for a task context.
        /// </summary>
        private TaskWatcher m_TaskWatcher;
        /// <summary>
        /// True only while m_TaskWatcher is a watcher this instance created itself. Clear uses it
        /// so that only such a watcher is disposed, and a constructor-supplied one is left alone.
        /// </summary>
        private bool m_TaskWatcherInitialized;

        /// <summary>
        /// Initializes a new instance of the DomainGridCollection class.
        /// </summary>
        /// <param name="workingContext">the working context</param>
        /// <param name="policy">the policy</param>
        /// <param name="domainGridContext">the domain grid object collection context</param>
        /// <param name="domainGridFactory">the grid factory</param>
        /// <param name="taskWatcher">the task watcher</param>
        public DomainGridCollection(IWorkingContext workingContext, string policy, IDomainGridObjectCollectionContext domainGridContext, DomainGridFactoryBase domainGridFactory, TaskWatcher taskWatcher)
            : base(workingContext, policy, domainGridContext, domainGridFactory)
        {
            // A watcher stored here is never disposed by Clear, because m_TaskWatcherInitialized
            // stays false until a task query creates its own watcher.
            m_TaskWatcher = taskWatcher;
        }


        /// <summary>
        /// Initializes a new instance of the DomainGridCollection class.
        /// </summary>
        /// <param name="BlockVariableList">the block variable list</param>
        /// <param name="policy">the policy</param>
        /// <param name="workingContext">the working context</param>
        /// <param name="domainGridContext">the domain grid object collection context</param>
        /// <param name="domainGridFactory">the grid factory</param>
        public DomainGridCollection(ArrayList BlockVariableList, string policy, IWorkingContext workingContext, IDomainGridObjectCollectionContext domainGridContext, DomainGridFactoryBase domainGridFactory)
            : base(workingContext, policy, domainGridContext, domainGridFactory)
        {
            // Rows come from the caller's list instead of a query, and no task watcher is set on
            // this path.
            ItemList = BlockVariableList;
        }

        /// <summary>
        /// Used from definition of ClipboardTarget
        /// </summary>
        /// <param name="serviceType"></param>
        /// <returns></returns>
        public object GetService(Type serviceType)
        {
            // Only IClipboardTarget is served; any other service type yields null.
            if (serviceType == typeof(IClipboardTarget))
            {
                // Control-flow and grid-child grids share one kind of clipboard target, and
                // program-sequence and block-variable grids share another. Every other policy,
                // such as task sequence or force table, gets null.
                switch (Policy)
                {
                    case PolicyControlFlow:
                    case PolicyGridChildCollection:
                        return new ControlFlowClipboardTarget(WorkingContext);
                    case PolicyProgramSequence:
                    case PolicyBlockVariables:
                        return new ProgramSequenceClipboardTarget(WorkingContext);
                    default:
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the row index that stands for value, or -1. A grid object is looked up directly.
        /// Any other value is resolved to a domain object. For variables and struct members the
        /// search climbs to the owning interface or block instance, then looks for a statement row
        /// with that root or a block variable row for one of the climbed variables.
        /// </summary>
        public override int FindDeep(object value)
        {
            // A null value or an empty row list ends the search before any id is resolved.
            if (value == null || ItemList == null || ItemList.Count == 0) return -1;


            IDomainGridObject gridObject = value as IDomainGridObject;
            if (gridObject != null)
            {
                // IndexOf compares with the rows' own equality, so a grid object that is not in
                // the list gives -1.
                return ItemList.IndexOf(gridObject);
            }

            // The as-cast yields null for anything that is not a boxed CommonObjectId, and such
            // values go on unchanged to the mapping below.
            CommonObjectId? commonId = value as CommonObjectId?;
            if (commonId != null)
            {
                // The boolean result is not checked. value takes whatever the out parameter
                // receives and is then mapped.
                CommonObjectIdService.TryResolveCommonObjectId(commonId.Value, out value);
            }

            // If mapping gives no domain object, the method falls through to -1.
            IDomainObject domainObject = Tools.MapToDomainObject(value);
            if (domainObject != null)
            {
                // An interconnection is replaced by its target, so passing a wire finds the row of
                // the variable it feeds.
                if (DomainObjectTools.IsTypeOf(domainObject, ObjectTypeInterconnection))
                {
                    domainObject = domainObject.GetLinkedObject(LinkInterconnectionTarget);
                }


                // variables collects the chain from the starting object up through enclosing
                // variables and struct members, in climbing order, so block variable rows can
                // match any level of a nested member.
                IDomainObject globalRoot = null;
                List<IDomainObject> variables = new List<IDomainObject>();
                int dotId = domainObject.GetObjectType().Id;

                // Climbs parents until the object is neither a variable nor a struct member. For
                // example, a struct member inside a variable inside an interface adds two entries
                // and stops at the interface.
                while (dotId == ObjectTypeVariable || dotId == ObjectTypeStructMember)
                {
                    variables.Add(domainObject);
                    domainObject = domainObject.GetParent();
                    dotId = domainObject.GetObjectType().Id;
                }

                // Only two root kinds give a result: an interface maps to the chart variable root
                // linked from its parent, and a block instance is its own root. Any other kind
                // leaves globalRoot null, and the method returns -1.
                switch (dotId)
                {
                    case ObjectTypeInterface:
                        globalRoot = domainObject.GetParent().GetLinkedObject(LinkChartVariableRoot);
                        break;
                    case ObjectTypeBlockInstance:
                        globalRoot = domainObject;
                        break;
                }

                if (globalRoot != null)
                {
                    // Rows are tested in list order and the first match returns, so the lowest
                    // matching index wins.
                    for (int i = 0; i < ItemList.Count; i++)
                    {
                        // handle StatementGridObject
                        StatementGridObject statementGridObject = ItemList[i] as StatementGridObject;
                        if (statementGridObject != null)
                        {
                            // A statement row matches when its variable root equals the computed
                            // root, whichever variable in the chain was passed.
                            if (statementGridObject.VariableRootFromStatementItem.Equals(globalRoot))
                            {
                                return i;
                            }
                            // A statement row that does not match is skipped without being tested
                            // as a block variable row.
                            continue;
                        }

                        // handle BlockVariableGridObject
                        BlockVariableGridObject blockVariableGridObject = ItemList[i] as BlockVariableGridObject;
                        if (blockVariableGridObject != null)
                        {
                            // Any level of the climbed chain may match. A row for an outer struct
                            // variable is therefore found when the caller passed one of its inner
                            // members.
                            for (int j = 0; j < variables.Count; j++)
                            {
                                if (blockVariableGridObject.DomainObject.Equals(variables[j]))
                                {
                                    return i;
                                }
                            }
                            continue;
                        }
                    }
                }
            }

            return -1;
        }

        #region OwnOverride

        /// <summary>
        /// Rebuilds the rows for the current policy and context. Clear runs before the context
        /// check, so a missing or deleted context leaves an empty grid rather than the rows of the
        /// previous context.
        /// </summary>
        public override void ExecuteQuery()
        {
            // For the grids that request to query collection with policy "GridChildCollection" we just exit.
            if (Policy == PolicyGridChildCollection)
            {
                return;
            }

            // Clear disposes the previous dynamic collection, all rows, and any task watcher this
            // instance made before the next query fills ItemList again.
            Clear();

            // With no live context nothing is queried, so the rows stay empty and no change
            // handler is attached.
            if (ContextDomainObject == null || ContextDomainObject.IsDeleted)
            {
                return;
            }

            // A policy not listed below leaves the grid empty after Clear.
            switch (Policy)
            {
                case PolicyStructVariables:
                    QueryStructVariables();
                    break;

                case PolicyBlockVariables:
                    QueryBlockVariables();
                    break;

                case PolicyVariableInterconnection:
                    QueryVariableInterconnection();
                    break;

                case PolicyInvisibleInterconnection:
                    QueryInvisibleInterconnection();
                    break;

                case PolicyTaskSequence:
                    QueryPolicyTaskSequence();
                    break;

                // Control flow and program sequence share one query. QueryPolicyControlFlow tells
                // them apart where it meets a frame symbol.
                case PolicyControlFlow:
                case PolicyProgramSequence:
                    QueryPolicyControlFlow();
                    break;

                case PolicyForceTable:
                    QueryForceTable();
                    break;

                // For block instances the context decides: a resource lists the block types of its
                // program, and anything else lists the instances linked from DomainObject.
                case PolicyBlockInstances:
                    if (DomainObjectTools.IsTypeOf(ContextDomainObject, ObjectTypeResource))
                    {
                        QueryBlockType();
                    }
                    else
                    {
                        QueryBlockInstance();
                    }
                    break;

                case PolicySymbolicReferences:
                    QueryPolicySymbolicReferences();
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Fills rows according to the context kind. A sequence owner lists its sorted sequence,
        /// and a resource lists its program sequence filtered by purpose. A block instance or frame
        /// symbol lists its non-local interface members. The collection is kept and subscribed at
        /// the end, so later changes arrive through OnDynamicCollectionChangedEvent.
        /// </summary>
        private void QueryPolicyControlFlow()
        {
            // The previous collection is disposed before a new one is fetched, so it no longer
            // feeds changes into rows that are being rebuilt.
            UnregisterDynamicDomainObjectCollection();
            IDomainObjectType dot = ContextDomainObject.GetObjectType();
            switch (dot.Id)
            {
                case ObjectTypeSequenceOwner:
                    // The sorted sequence is wrapped in a ProtectedDomainCollection together with
                    // the context's representative, and the wrapper is what gets kept and
                    // subscribed.
                    m_DynamicDomainObjectCollection = new ProtectedDomainCollection(ContextDomainObject.GetLinkedObjects(LinkSequence, DomainCollectionKind.Sorted), ContextDomainObject.GetRepresentative());
                    for (int i = 0; i < m_DynamicDomainObjectCollection.Count; i++)
                    {
                        IDomainObject childdo = m_DynamicDomainObjectCollection[i];
                        if (childdo != null)
                        {
                            // Outside control-flow grids, a frame symbol becomes a program row for
                            // its original source. In control-flow grids it stays a statement row,
                            // like every other sequence item.
                            if (childdo.GetObjectType().IsTypeOf(ObjectTypeFrameSymbol) && Policy != PolicyControlFlow)
                            {
                                IDomainObject expression = childdo.GetLinkedObject(LinkOriginalSource);
                                ProgramGridObject programGridObject = new ProgramGridObject(expression, Policy, null, this, DomainGridContext, DomainGridFactory, m_TaskWatcher);
                                ItemList.Add(programGridObject);
                            }
                            else
                            {
                                StatementGridObject temp = new StatementGridObject(childdo, Policy, null, this, DomainGridContext, DomainGridFactory, m_TaskWatcher);
                                ItemList.Add(temp);
                            }
                        }
                    }
                    break;

                case ObjectTypeResource:
                    IDomainObject programObject = ContextDomainObject.GetLinkedObject(LinkResourceProgram);
                    // Only program sequence items whose purpose attribute equals
                    // OrgUnitKind.Test__ are kept.
                    Condition condition = new ValueCondition(AttributeIdPurpose, Comparison.Equal, OrgUnitKind.Test__);
                    m_DynamicDomainObjectCollection = programObject.GetLinkedObjects(LinkProgramSequence, new DomainCollectionParams(DomainCollectionKind.Sorted, condition));
                    for (int i = 0; i < m_DynamicDomainObjectCollection.Count; i++)
                    {
                        IDomainObject childdo = m_DynamicDomainObjectCollection[i];
                        if (childdo != null)
                        {
                            ProgramGridObject programGridObject = new ProgramGridObject(childdo, Policy, null, this, DomainGridContext, DomainGridFactory, m_TaskWatcher);
                            ItemList.Add(programGridObject);
                        }
                    }
                    break;

                case ObjectTypeBlockInstance:
                    // Requiring the local attribute to be false leaves local members out of the
                    // rows.
                    Condition conditionVariable = new ValueCondition(AttributeIdLocal, Comparison.Equal, false);
                    m_DynamicDomainObjectCollection = ConnectorHelper.GetEnabledMembers(ContextDomainObject, DomainCollectionKind.Sorted, conditionVariable);
                    foreach (IDomainObject member in m_DynamicDomainObjectCollection)
                    {
                        BlockVariableGridObject temp = new BlockVariableGridObject(member, Policy, null, this, DomainGridContext, DomainGridFactory);
                        ItemList.Add(temp);
                    }
                    break;

                #region FrameSymbolWithOriginalSource modification

                // For a frame symbol, the rows are the non-local members of the block interface
                // reached through its original source expression.
                case ObjectTypeFrameSymbol:
                    {
                        IDomainObject expression = ContextDomainObject.GetLinkedObject(LinkOriginalSource);
                        IDomainObject block = expression.GetLinkedObject(LinkBlockInterface);
                        Condition condition_nonlocal = new ValueCondition(AttributeIdLocal, Comparison.Equal, false);
                        m_DynamicDomainObjectCollection = block.GetLinkedObjects(LinkInterfaceMembers, new DomainCollectionParams(DomainCollectionKind.Sorted, condition_nonlocal));

                        for (int i = 0; i < m_DynamicDomainObjectCollection.Count; i++)
                        {
                            IDomainObject member = m_DynamicDomainObjectCollection[i];
                            BlockVariableGridObject temp = new BlockVariableGridObject(member, Policy, null, this, DomainGridContext, DomainGridFactory);
                            ItemList.Add(temp);
                        }

                        break;
                    }

                #endregion
            }
            // Subscribing after the rows are built means the handler starts from a complete list.
            // If the context kind matched no case, the collection is null and nothing is
            // subscribed.
            RegisterDynamicDomainObjectCollection();
        }

        /// <summary>
        /// Query the data for task sequence policy.
        /// </summary>
        private void QueryPolicyTaskSequence()
        {
            // The previous collection is disposed before one of three context kinds fills the
            // rows.
            UnregisterDynamicDomainObjectCollection();

            IDomainObjectType dot = ContextDomainObject.GetObjectType();
            switch (dot.Id)
            {
                // A resource lists its tasks sorted by name ascending, with one task row for each
                // non-null item.
                case ObjectTypeResource:
                    DomainCollectionParams parameters = new DomainCollectionParams(DomainCollectionKind.Sorted, null, new ObjectSortKey(AttributeIdName, ObjectSortOrder.Ascending));
                    m_DynamicDomainObjectCollection = ContextDomainObject.GetLinkedObjects(LinkResourceTasks, parameters);
                    for (int i = 0; i < m_DynamicDomainObjectCollection.Count; i++)
                    {
                        IDomainObject childdo = m_DynamicDomainObjectCollection[i];
                        if (childdo != null)
                        {
                            TaskGridObject temp = new TaskGridObject(childdo, Policy, null, this, DomainGridContext, DomainGridFactory);
                            ItemList.Add(temp);
                        }
                    }
                    break;

                case ObjectTypeTask:

                    // A task context creates its own watcher, replacing any constructor-supplied
                    // one, and marks it so that Clear disposes it. Its filter condition is then
                    // applied to the program sequence query.
                    m_TaskWatcher = new TaskWatcher(ContextDomainObject);
                    m_TaskWatcherInitialized = true;

                    // The task's parent is taken as the object whose program link leads to the
                    // program sequence.
                    IDomainObject block = ContextDomainObject.GetParent();

                    IDomainObject program_part = block.GetLinkedObject(LinkResourceProgram);
                    parameters = new DomainCollectionParams(DomainCollectionKind.Sorted, m_TaskWatcher.GetFilterCondition());

                    m_DynamicDomainObjectCollection = program_part.GetLinkedObjects(LinkProgramSequence, parameters);
                    for (int i = 0; i < m_DynamicDomainObjectCollection.Count; i++)
                    {
                        IDomainObject childdo = m_DynamicDomainObjectCollection[i];
                        if (childdo != null)
                        {
                            ProgramGridObject temp = new ProgramGridObject(childdo, Policy, null, this, DomainGridContext, DomainGridFactory, m_TaskWatcher);
                            ItemList.Add(temp);
                        }
                    }
                    break;

                case ObjectTypeSequenceOwner:
                    // A sequence owner filters with the current watcher's condition. This path
                    // needs m_TaskWatcher to be set, either by the constructor or by an earlier
                    // task query on this instance.
                    parameters = new DomainCollectionParams(DomainCollectionKind.Sorted, m_TaskWatcher.GetFilterCondition());
                    m_DynamicDomainObjectCollection = new ProtectedDomainCollection(ContextDomainObject.GetLinkedObjects(LinkSequence, parameters), ContextDomainObject.GetRepresentative());

                    for (int i = 0; i < m_DynamicDomainObjectCollection.Count; i++)
                    {
                        IDomainObject childdo = m_DynamicDomainObjectCollection[i];

                        // Frame symbols become program rows for their original source, and other
                        // items become statement rows.
                        if (childdo.GetObjectType().IsTypeOf(ObjectTypeFrameSymbol))
                        {
                            IDomainObject expression = childdo.GetLinkedObject(LinkOriginalSource);
                            ProgramGridObject temp = new ProgramGridObject(expression, Policy, null, this, DomainGridContext, DomainGridFactory, m_TaskWatcher);
                            ItemList.Add(temp);
                        }
                        else if (childdo != null)
                        {
                            StatementGridObject temp = new StatementGridObject(childdo, Policy, null, this, DomainGridContext, DomainGridFactory, m_TaskWatcher);
                            ItemList.Add(temp);
                        }
                    }
                    break;
            }
            RegisterDynamicDomainObjectCollection();
        }

        /// <summary>
        /// Query the data for invisible interconnection.
        /// </summary>
        private void QueryInvisibleInterconnection()
        {
            // The context itself is scanned, unless it is a frame symbol; then the block interface
            // of its original source expression is scanned instead.
            IDomainObject variable = ContextDomainObject;

            if (ContextDomainObject.GetObjectType().IsTypeOf(ObjectTypeFrameSymbol))
            {
                IDomainObject dObjectExpression = ContextDomainObject.GetLinkedObject(LinkOriginalSource);
                IDomainObject dObjectVariable = dObjectExpression.GetLinkedObject(LinkBlockInterface);
                variable = dObjectVariable;
            }

            CollectInvisibleInterconnection(variable);
        }

        /// <summary>
        /// Recursively adds rows for local members that have assignments, and descends into every
        /// member whose IEC data type is structured, so nested members are found at any depth. Rows
        /// are added depth-first in unsorted member order. A structured local member with
        /// assignments gets its own row before the rows of its children.
        /// </summary>
        private void CollectInvisibleInterconnection(IDomainObject variable)
        {
            // The member collection serves only this walk. The using block disposes it, and it is
            // never kept as the dynamic collection, so these rows get no change updates.
            using (IDomainObjectCollection dObjectCollectionConnector = ConnectorHelper.GetEnabledMembers(variable, DomainCollectionKind.Unsorted, null))
            {
                if (dObjectCollectionConnector != null)
                {
                    foreach (IDomainObject temp in dObjectCollectionConnector)
                    {
                        // Both conditions must hold. Because of the short-circuit &&,
                        // HasAssignments is evaluated only for local members.
                        if ((bool)temp.GetAttribute(AttributeIdLocal) && HasAssignments(temp) == true)
                        {
                            BlockVariableGridObject blockVariableGridObject = new BlockVariableGridObject(temp, Policy, null, this, DomainGridContext, DomainGridFactory);
                            ItemList.Add(blockVariableGridObject);
                        }

                        if (TypeDef.IsStructured((IecDataType)temp.GetAttribute(AttributeIdIecDataType)))
                        {
                            CollectInvisibleInterconnection(temp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists the variable that feeds the context through its first incoming interconnection,
        /// then the target of each outgoing interconnection. Rows use the grid-child policy instead
        /// of this collection's policy. No dynamic collection is kept, so the rows are not updated
        /// on change.
        /// </summary>
        private void QueryVariableInterconnection()
        {
            // Only the first incoming interconnection is used, and when there is none no source
            // row is added.
            IDomainObject connector = DomainObjectTools.GetFirstLinkedObject(ContextDomainObject, LinkIncomingInterconnection);
            if (connector != null)
            {
                IDomainObject member = connector.GetLinkedObject(LinkInterconnectionSource);
                BlockVariableGridObject blockVariableGridObject = new BlockVariableGridObject(member, PolicyGridChildCollection, null, this, DomainGridContext, DomainGridFactory);
                ItemList.Add(blockVariableGridObject);
            }

            // The outgoing collection is disposed once the walk ends.
            using (IDomainObjectCollection dObjectCollectionConnector = ContextDomainObject.GetLinkedObjects(LinkOutgoingInterconnections))
            {
                if (dObjectCollectionConnector != null)
                {
                    foreach (IDomainObject temp in dObjectCollectionConnector)
                    {
                        IDomainObject member = temp.GetLinkedObject(LinkInterconnectionTarget);
                        // Outgoing interconnections without a target are skipped.
                        if (member != null)
                        {
                            BlockVariableGridObject blockVariableGridObject = new BlockVariableGridObject(member, PolicyGridChildCollection, null, this, DomainGridContext, DomainGridFactory);
                            ItemList.Add(blockVariableGridObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists the forced expressions of a resource context. Without usable grid sort orders, the
        /// collection order is kept. With one or two orders that name an attribute, the rows are
        /// sorted in memory by the string value of that attribute, using NaturalOrderStringSorter.
        /// </summary>
        private void QueryForceTable()
        {
            UnregisterDynamicDomainObjectCollection();

            #region prepare sorting

            // sortOrder0 and sortOrder1 hold the first two grid sort orders when they name an
            // attribute. therepresentativeSortOrder ends up as the second if it is usable, else
            // the first, and the first sort pass uses it.
            bool sortOrderExist = false;
            SortOrder sortOrder0 = default(SortOrder);
            SortOrder sortOrder1 = default(SortOrder);
            SortOrder therepresentativeSortOrder = default(SortOrder);
            List<KeyValuePair<string, IDomainObject>> attributeValueList = null;

            // Only the first two sort orders are read, and any further entries are ignored. If
            // neither names an attribute, the list is created but stays unused and rows are added
            // unsorted.
            if (GetSortOrders() != null && GetSortOrders().Length > 0)
            {
                attributeValueList = new List<KeyValuePair<string, IDomainObject>>();
                if (GetSortOrders()[0].AttributeName != null)
                {
                    sortOrderExist = true;
                    therepresentativeSortOrder = GetSortOrders()[0];
                    sortOrder0 = GetSortOrders()[0];
                }

                if (GetSortOrders().Length > 1 && GetSortOrders()[1].AttributeName != null)
                {
                    sortOrderExist = true;
                    therepresentativeSortOrder = GetSortOrders()[1];
                    sortOrder1 = GetSortOrders()[1];
                }
            }

            #endregion

            // The context is treated as an IResource to obtain its forced expressions.
            IResource resource = ContextDomainObject as IResource;
            m_DynamicDomainObjectCollection = resource.GetForcedExpressions(DomainCollectionKind.Sorted);

            foreach (IDomainObject temp in m_DynamicDomainObjectCollection)
            {
                // if no sorting is required
                if (!sortOrderExist)
                {
                    BlockVariableGridObject blockVariableGridObject = new BlockVariableGridObject(temp, Policy, null, this, DomainGridContext, DomainGridFactory);
                    ItemList.Add(blockVariableGridObject);
                    continue;
                }

                // get string value on the representative sort order's AttributeName --> attributevalue
                // or empty string when it isn't possible
                string attributevalue = string.Empty;
                // The property container is indexed by the attribute name. A missing adapter or a
                // null value leaves string.Empty as the key.
                IPropertyAdapter propertyAdapter = Tools.GetPropertyContainer(temp)[therepresentativeSortOrder.AttributeName];
                if (propertyAdapter != null && propertyAdapter.PropertyValue != null)
                {
                    attributevalue = propertyAdapter.PropertyValue.ToString();
                }

                attributeValueList.Add(new KeyValuePair<string, IDomainObject>(attributevalue, temp));
            }

            // sorting is required
            if (sortOrderExist)
            {
                if (attributeValueList != null && attributeValueList.Count > 0)
                {
                    // use first and second sortOrder to invert asc and desc order;
                    if (sortOrder1.AttributeName != null)
                    {
                        // With two sort orders, the first pass sorts on the second attribute:
                        // ascending when both directions agree, descending when they differ. For
                        // example, first ascending and second descending makes the first pass
                        // descending.
                        if (sortOrder0.Direction == sortOrder1.Direction)
                        {
                            therepresentativeSortOrder.Direction = SortDirection.Ascending;
                        }
                        else
                        {
                            therepresentativeSortOrder.Direction = SortDirection.Descending;
                        }
                    }

                    // First pass: orders the pairs by the representative attribute's string value.
                    attributeValueList.Sort(new NaturalOrderStringSorter(therepresentativeSortOrder.Direction));

                    // sort forcetag when there is a second sortOrder
                    if (sortOrder1.AttributeName != null)
                    {
                        for (int i = 0; i < attributeValueList.Count; i++)
                        {
                            KeyValuePair<string, IDomainObject> temp = attributeValueList[i];
                            IDomainObject domainObject = temp.Value;

                            // get string value on sortOrder[0].AttributeName --> attributevalue
                            // or empty string when it isn't possible
                            string attributevalue = string.Empty;
                            IPropertyAdapter propertyAdapter = Tools.GetPropertyContainer(domainObject)[sortOrder0.AttributeName];
                            if (propertyAdapter != null && propertyAdapter.PropertyValue != null)
                            {
                                attributevalue = propertyAdapter.PropertyValue.ToString();
                            }

                            // append the position of the first sorting to the attributevalue
                            attributevalue += i.ToString();

                            // Each key becomes the first attribute's value followed by the pair's
                            // index from the first pass; for example, value "A" at index 3 gives
                            // "A3". The appended index lets keys with equal first-attribute values
                            // differ by their first-pass position.
                            attributeValueList[i] = new KeyValuePair<string, IDomainObject>(attributevalue, domainObject);
                        }

                        // Second pass: sorts the combined keys in the first sort order's
                        // direction, and the rows are then created in that order.
                        attributeValueList.Sort(new NaturalOrderStringSorter(sortOrder0.Direction));
                    }

                    // fill ItemList in order of the sorted attributeValueList 
                    foreach (KeyValuePair<string, IDomainObject> temp in attributeValueList)
                    {
                        BlockVariableGridObject blockVariableGridObject = new BlockVariableGridObject(temp.Value, Policy, null, this, DomainGridContext, DomainGridFactory);
                        ItemList.Add(blockVariableGridObject);
                    }
                }
            }

            RegisterDynamicDomainObjectCollection();
        }

        /// <summary>
        /// Lists every enabled member, local or not, of the context block in sorted order and
        /// subscribes for changes. For a frame symbol, the members of the block interface behind
        /// its original source are listed instead.
        /// </summary>
        private void QueryBlockVariables()
        {
            UnregisterDynamicDomainObjectCollection();


            IDomainObject context_block = ContextDomainObject;

            if (ContextDomainObject.GetObjectType().IsTypeOf(ObjectTypeFrameSymbol))
            {
                IDomainObject expression = ContextDomainObject.GetLinkedObject(LinkOriginalSource);
                IDomainObject variable = expression.GetLinkedObject(LinkBlockInterface);
                context_block = variable;
            }

            m_DynamicDomainObjectCollection = ConnectorHelper.GetEnabledMembers(context_block, DomainCollectionKind.Sorted, null);
            // When ConnectorHelper returns no collection, the method returns before subscribing
            // and the grid stays empty.
            if (m_DynamicDomainObjectCollection == null)
            {
                return;
            }

            foreach (IDomainObject temp in m_DynamicDomainObjectCollection)
            {
                BlockVariableGridObject blockVariableGridObject = new BlockVariableGridObject(temp, Policy, null, this, DomainGridContext, DomainGridFactory);
                ItemList.Add(blockVariableGridObject);
            }

            RegisterDynamicDomainObjectCollection();
        }

        /// <summary>
        /// Shows the context object itself as a single block variable row with the block-variables
        /// policy. No collection is fetched or subscribed.
        /// </summary>
        private void QueryStructVariables()
        {
            BlockVariableGridObject blockVariableGridObject = new BlockVariableGridObject(ContextDomainObject, PolicyBlockVariables, null, this, DomainGridContext, DomainGridFactory);
            ItemList.Add(blockVariableGridObject);
        }

        /// <summary>
        /// Query data for block type.
        /// </summary>
        private void QueryBlockType()
        {
            UnregisterDynamicDomainObjectCollection();



            // parameters collects sort keys for name and comment in the order the grid lists them,
            // and Tools.AddToArray grows it from null. The organization-unit type number is not
            // turned into a query key; it switches this query to in-memory sorting by its property
            // string.
            ObjectSortKey[] parameters = null;
            SortOrder attributeSorter = default(SortOrder);
            List<KeyValuePair<string, IDomainObject>> attributeValueList = null;

            if (GetSortOrders() != null)
            {
                foreach (SortOrder temp in GetSortOrders())
                {
                    if (temp.AttributeName == SortAttributeName)
                    {
                        Tools.AddToArray(ref parameters, new ObjectSortKey(AttributeIdName, temp.Direction == SortDirection.Descending ? ObjectSortOrder.Descending : ObjectSortOrder.Ascending));
                    }
                    else if (temp.AttributeName == SortAttributeComment)
                    {
                        Tools.AddToArray(ref parameters, new ObjectSortKey(AttributeIdComment, temp.Direction == SortDirection.Descending ? ObjectSortOrder.Descending : ObjectSortOrder.Ascending));
                    }
                    else if (temp.AttributeName == SortAttributeOrganizationUnitTypeNumber)
                    {
                        // If several sort orders name this attribute, the last one wins and the
                        // list is created anew.
                        attributeSorter = temp;
                        attributeValueList = new List<KeyValuePair<string, IDomainObject>>();
                    }
                }
            }

            // Charts are left out of the collection too, so its n-th item stays the n-th row.
            DomainCollectionParams reqParams = new DomainCollectionParams(DomainCollectionKind.Sorted, new NotCondition(new TypeCondition(ObjectTypeChart)), parameters);

            // The program linked from the resource context supplies the blocks.
            IDomainObject block = ContextDomainObject.GetLinkedObject(LinkResourceProgram);
            m_DynamicDomainObjectCollection = block.GetLinkedObjects(LinkProgramBlocks, reqParams);

            // A null collection ends the query without subscribing.
            if (m_DynamicDomainObjectCollection == null) return;
            foreach (IDomainObject childdo in m_DynamicDomainObjectCollection)
            {
                int objectTypeId = childdo.GetObjectType().Id;

                // Without an in-memory sort, each non-chart block becomes a row at once, in query
                // order. With one, the blocks are only collected here and become rows after the
                // sort below.
                if (objectTypeId != ObjectTypeChart && attributeSorter.AttributeName == null)
                {
                    BlockTypesGridObject temp = new BlockTypesGridObject(childdo, Policy, null, this, DomainGridContext, DomainGridFactory);
                    ItemList.Add(temp);
                }
                else if (objectTypeId != ObjectTypeChart && attributeValueList != null)
                {
                    string strAttributeValue = string.Empty;
                    IPropertyAdapter propertyAdapter = Tools.GetPropertyContainer(childdo)[attributeSorter.AttributeName];
                    if (propertyAdapter != null && propertyAdapter.PropertyValue != null)
                    {
                        strAttributeValue = propertyAdapter.PropertyValue.ToString();
                    }
                    attributeValueList.Add(new KeyValuePair<string, IDomainObject>(strAttributeValue, childdo));
                }
            }

            // Sorted rows are added in natural order of the attribute string, in the grid's
            // direction. If the list stayed empty, no rows are added.
            if (attributeSorter.AttributeName != null && attributeValueList != null && attributeValueList.Count > 0)
            {
                attributeValueList.Sort(new NaturalOrderStringSorter(attributeSorter.Direction));
                foreach (KeyValuePair<string, IDomainObject> temp in attributeValueList)
                {
                    BlockTypesGridObject blockTypesGridObject = new BlockTypesGridObject(temp.Value, Policy, null, this, DomainGridContext, DomainGridFactory);
                    ItemList.Add(blockTypesGridObject);
                }
            }
            RegisterDynamicDomainObjectCollection();
        }

        /// <summary>
        /// Query data for block instance.
        /// </summary>
        private void QueryBlockInstance()
        {
            UnregisterDynamicDomainObjectCollection();


            // Same scheme as QueryBlockType, except that any other named sort attribute starts the
            // in-memory sort and no object type is filtered out.
            ObjectSortKey[] parameters = null;
            SortOrder attributeSorter = default(SortOrder);
            List<KeyValuePair<string, IDomainObject>> attributeValueList = null;

            if (GetSortOrders() != null)
            {
                foreach (SortOrder temp in GetSortOrders())
                {
                    if (temp.AttributeName == SortAttributeName)
                    {
                        Tools.AddToArray(ref parameters, new ObjectSortKey(AttributeIdName, temp.Direction == SortDirection.Descending ? ObjectSortOrder.Descending : ObjectSortOrder.Ascending));
                    }
                    else if (temp.AttributeName == SortAttributeComment)
                    {
                        Tools.AddToArray(ref parameters, new ObjectSortKey(AttributeIdComment, temp.Direction == SortDirection.Descending ? ObjectSortOrder.Descending : ObjectSortOrder.Ascending));
                    }
                    else if (temp.AttributeName != null)
                    {
                        attributeSorter = temp;
                        attributeValueList = new List<KeyValuePair<string, IDomainObject>>();
                    }
                }
            }

            DomainCollectionParams reqParams = new DomainCollectionParams(DomainCollectionKind.Sorted, null, parameters);
            // Instances are read from DomainObject rather than ContextDomainObject, with no filter
            // condition.
            m_DynamicDomainObjectCollection = DomainObject.GetLinkedObjects(LinkBlockInstances, reqParams);

            if (m_DynamicDomainObjectCollection == null) return;
            foreach (IDomainObject childdo in m_DynamicDomainObjectCollection)
            {
                // Without an in-memory sort order, each instance becomes a row at once, in query
                // order.
                if (attributeSorter.AttributeName == null)
                {
                    BlockInstancesGridObject temp = new BlockInstancesGridObject(childdo, Policy, null, this, DomainGridContext, DomainGridFactory);
                    ItemList.Add(temp);
                }
                else
                {
                    string strAttributeValue = string.Empty;
                    IPropertyAdapter propertyAdapter = Tools.GetPropertyContainer(childdo)[attributeSorter.AttributeName];
                    if (propertyAdapter != null && propertyAdapter.PropertyValue != null)
                    {
                        strAttributeValue = propertyAdapter.PropertyValue.ToString();
                    }
                    attributeValueList.Add(new KeyValuePair<string, IDomainObject>(strAttributeValue, childdo));
                }
            }

            if (attributeSorter.AttributeName != null && attributeValueList != null && attributeValueList.Count > 0)
            {
                attributeValueList.Sort(new NaturalOrderStringSorter(attributeSorter.Direction));
                foreach (KeyValuePair<string, IDomainObject> temp in attributeValueList)
                {
                    BlockInstancesGridObject blockInstancesGridObject = new BlockInstancesGridObject(temp.Value, Policy, null, this, DomainGridContext, DomainGridFactory);
                    ItemList.Add(blockInstancesGridObject);
                }
            }
            RegisterDynamicDomainObjectCollection();
        }

        /// <summary>
        /// Lists the charts with symbolic references of a resource context, ordered by path, and
        /// subscribes the symbolic references handler. Rows take their order from OrderBy rather
        /// than from the collection, which is why Lookup does not map ids by index for this policy.
        /// </summary>
        private void QueryPolicySymbolicReferences()
        {
            // Clear runs here as well because OnChartsWithSymbolicReferencesCollectionChanged
            // calls this method directly to rebuild after an unhinted change.
            Clear();
            m_DynamicDomainObjectCollection = ((IResource)ContextDomainObject).GetChartsWithSymbolicReferences(DomainCollectionKind.Sorted);
            // OrderBy is a stable LINQ sort on PathHelper.GetPath, so charts with equal paths keep
            // their collection order.
            m_DynamicDomainObjectCollection
                .OrderBy(cfc => PathHelper.GetPath(cfc))
                .Select(cfc => new SymbolicReferencesGridObject(cfc, PolicySymbolicReferences, null, this, DomainGridContext, DomainGridFactory))
                .ForEach(
                    (gridObj) =>
                    {
                        ItemList.Add(gridObj);
                    }
                );
            RegisterDynamicDomainObjectCollection();
        }

        /// <summary>
        /// Returns the row at index, or null when there are no rows or the index is past the end;
        /// for example, with three rows, index 3 gives null.
        /// </summary>
        public override IDomainGridObject this[int index]
        {
            get
            {
                if (ItemList != null && ItemList.Count > index && ItemList.Count != 0)
                {
                    return ItemList[index] as IDomainGridObject;
                }
                return null;
            }
        }
        /// <summary>
        /// Getting returns the stored context domain object. Setting maps the value to a domain
        /// object and moves some kinds up to an owning object.
        /// </summary>
        public override object Context
        {
            get
            {
                return ContextDomainObject;
            }
            set
            {
                base.ContextDomainObject = Tools.MapToDomainObject(value);
                // A value that maps to no domain object leaves no context and disposes the current
                // dynamic collection, so no change from the old context reaches the rows.
                if (ContextDomainObject == null)
                {
                    UnregisterDynamicDomainObjectCollection();
                    return;
                }
                // A program is replaced by its parent, and a chart by the object on its chart
                // context link, so queries start from those owners. Other kinds are kept as given.
                switch (ContextDomainObject.GetObjectType().Id)
                {
                    case ObjectTypeProgram:
                        base.ContextDomainObject = base.ContextDomainObject.GetParent();
                        break;
                    case ObjectTypeChart:
                        base.ContextDomainObject = base.ContextDomainObject.GetLinkedObject(LinkChartContext);
                        break;
                }
            }
        }
        /// <summary>
        /// Finds the row for a grid object, domain object or common object id, or returns null. A
        /// grid object is returned itself when an equal row exists. Other ids are resolved to a
        /// domain object and mapped by its index in the dynamic collection.
        /// </summary>
        public override IDomainGridObject Lookup(object id)
        {
            if (id == null || ItemList == null || ItemList.Count == 0) return null;
            IDomainGridObject gridObject = id as IDomainGridObject;
            if (gridObject != null)
            {
                for (int i = 0; i < ItemList.Count; i++)
                {
                    if (gridObject.Equals(ItemList[i]))
                    {
                        return gridObject;
                    }
                }
            }
            else if (Policy != PolicySymbolicReferences)
            {
                // The symbolic references policy skips this branch, so only grid objects are found
                // there; its rows follow path order, not collection order.
                CommonObjectId? commonId = id as CommonObjectId?;
                if (commonId != null)
                {
                    // The result is not checked, and id takes the out value before mapping.
                    CommonObjectIdService.TryResolveCommonObjectId(commonId.Value, out id);
                }

                IDomainObject domainObject = Tools.MapToDomainObject(id);
                if (domainObject != null)
                {
                    int dotId = domainObject.GetObjectType().Id;
                    // Variables and struct members never map to a row here; only FindDeep searches
                    // for them.
                    if (dotId == ObjectTypeVariable || dotId == ObjectTypeStructMember) return null;
                    // A block instance is replaced by the object on its instance block link before
                    // the index mapping.
                    if (dotId == ObjectTypeBlockInstance) domainObject = domainObject.GetLinkedObject(LinkInstanceBlock);

                    // Maps by index. The n-th item of the dynamic collection is taken to be the
                    // n-th row. This relies on rows being built one per collection item, in
                    // collection order. Policies whose query keeps no such collection find no row.
                    int datasetItemIndex = m_DynamicDomainObjectCollection?.IndexOf(domainObject) ?? -1;

                    // The range check stops an index beyond the current row count from reading
                    // past ItemList.
                    if (datasetItemIndex >= 0 && datasetItemIndex < ItemList.Count)
                    {
                        return ItemList[datasetItemIndex] as IDomainGridObject;
                    }
                }
            }


            return null;
        }

        /// <summary>
        /// Disposes the dynamic collection first, then every row, then a task watcher this instance
        /// created.
        /// </summary>
        public override void Clear()
        {
            UnregisterDynamicDomainObjectCollection();
            // clear items
            ClearItemList();

            // Only a watcher created by QueryPolicyTaskSequence is disposed and forgotten; a
            // constructor-supplied one stays in m_TaskWatcher.
            if (m_TaskWatcherInitialized && m_TaskWatcher != null)
            {
                m_TaskWatcherInitialized = false;
                m_TaskWatcher.Dispose();
                m_TaskWatcher = null;
            }
        }

        /// <summary>
        /// Disposes each row derived from DomainGridObjectBase before emptying the list. Other
        /// entries are only removed.
        /// </summary>
        private void ClearItemList()
        {
            foreach (object temp in ItemList)
            {
                DomainGridObjectBase dgo = temp as DomainGridObjectBase;
                if (dgo != null)
                {
                    dgo.Dispose();
                }
            }

            ItemList.Clear();
        }

        /// <summary>
        /// Applies a change of the dynamic collection to the rows. With hints, each insert or
        /// remove is patched in at the hinted position while events are suspended. The affected
        /// rows are then refreshed, and a new row may be selected. Without hints, the whole list is
        /// rebuilt from the collection.
        /// </summary>
        private void OnDynamicCollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            if (e.HasHints)
            {
                IList<DomainObjectCollectionEventArgs> hints = e.Hints;

                // start tracks the lowest touched position. It begins at int.MaxValue so the first
                // hint sets it.
                int start = int.MaxValue;
                int end = 0;
                bool insertObject = false;
                bool removeObjectEvent = false;
                bool removeObject = false;
                int gridSelectObjectPosition = -1;
                IDomainGridObject gridSelectObjectGridObject = null;

                // Events stay suspended until the refresh loop below has run, and ResumeEvents
                // follows it.
                SuspendEvents();

                foreach (DomainObjectCollectionEventArgs hint in e.Hints)
                {
                    int position = hint.Position;

                    // A position beyond the list is clamped to the row count, so an insert there
                    // appends; for example, with 4 rows a hint at 7 becomes 4.
                    if (position > ItemList.Count)
                    {
                        position = ItemList.Count;

                        if (position < 0)
                        {
                            position = 0;
                        }
                    }

                    // end takes the current row count for each hint.
                    end = ItemList.Count;
                    if (position < start)
                    {
                        start = position;
                    }

                    if (position > end)
                    {
                        end = position;
                    }

                    IDomainObject domainObject = hint.Object;
                    DomainObjectCollectionEventReason eventReason = hint.Reason;

                    if (eventReason == DomainObjectCollectionEventReason.Insert)
                    {
                        insertObject = true;
                        // Each insert records its position for selection, so with several inserts
                        // the last one wins.
                        gridSelectObjectPosition = position;
                        IDomainObjectType dot = domainObject.GetObjectType();
                        int dotId = dot.Id;
                        // The kind of row follows the inserted object's type, and any type not
                        // listed becomes a statement row.
                        switch (dotId)
                        {
                            case ObjectTypeChart:
                                ProgramGridObject cg = new ProgramGridObject(domainObject, Policy, null, this, DomainGridContext, DomainGridFactory, m_TaskWatcher);
                                InsertIntern(position, cg);
                                gridSelectObjectGridObject = cg;
                                break;
                            case ObjectTypeStructMember:
                            case ObjectTypeVariable:
                                BlockVariableGridObject blockVariableGridObject = new BlockVariableGridObject(domainObject, Policy, null, this, DomainGridContext, DomainGridFactory);
                                InsertIntern(position, blockVariableGridObject);
                                // Variable rows are not selected afterwards, because the selection
                                // object is reset to null.
                                gridSelectObjectGridObject = null;
                                break;
                            case ObjectTypeTask:
                                TaskGridObject taskgridObject = new TaskGridObject(domainObject, Policy, null, this, DomainGridContext, DomainGridFactory);
                                InsertIntern(position, taskgridObject);
                                gridSelectObjectGridObject = taskgridObject;
                                break;
                            case ObjectTypeFrameSymbol:
                                IDomainGridObject newGridObject;
                                // Frame symbols follow the same rule as the queries: statement
                                // rows in control flow, and program rows for the original source
                                // elsewhere.
                                if (Policy == PolicyControlFlow)
                                {
                                    StatementGridObject item = new StatementGridObject(domainObject, Policy, null, this, DomainGridContext, DomainGridFactory, m_TaskWatcher);
                                    newGridObject = item;
                                }
                                else
                                {
                                    IDomainObject expression = domainObject.GetLinkedObject(LinkOriginalSource);
                                    ProgramGridObject temp = new ProgramGridObject(expression, Policy, null, this, DomainGridContext, DomainGridFactory, m_TaskWatcher);
                                    newGridObject = temp;
                                }
                                InsertIntern(position, newGridObject);
                                gridSelectObjectGridObject = newGridObject;
                                break;
                            case ObjectTypeBlockInstance:
                                BlockInstancesGridObject blockInstanceGridObject = new BlockInstancesGridObject(domainObject, Policy, null, this, DomainGridContext, DomainGridFactory);
                                InsertIntern(position, blockInstanceGridObject);
                                gridSelectObjectGridObject = blockInstanceGridObject;
                                break;
                            case ObjectTypeBlockType:
                            case ObjectTypeFunctionType:
                                BlockTypesGridObject blockTypeGridObject = new BlockTypesGridObject(domainObject, Policy, null, this, DomainGridContext, DomainGridFactory);
                                InsertIntern(position, blockTypeGridObject);
                                gridSelectObjectGridObject = blockTypeGridObject;
                                break;
                            default:
                                StatementGridObject unKnownGridObject = new StatementGridObject(domainObject, Policy, null, this, DomainGridContext, DomainGridFactory, m_TaskWatcher);
                                InsertIntern(position, unKnownGridObject);
                                gridSelectObjectGridObject = unKnownGridObject;
                                break;
                        }
                        // Each insert raises an added event with -1 as its position rather than
                        // the inserted index.
                        ObjectAddedEvent(this, new DomainGridObjectCollectionEventArgs(-1, false));
                    }
                    else if (eventReason == DomainObjectCollectionEventReason.Remove && e.HasHints && position < ItemList.Count)
                    {
                        // A remove is applied only when the hinted position lies inside the list.
                        IDomainObject removedobject = hint.Object;
                        DomainGridObjectBase tempDgo = ItemList[position] as DomainGridObjectBase;

                        // When the row at that position wraps the removed object, it is taken out.
                        // A single-hint change reports the position at once, while a multi-hint
                        // change waits for one summary event after the loop.
                        if (tempDgo.DomainObject.Equals(removedobject))
                        {
                            DomainGridObjectBase dgo = ItemList[position] as DomainGridObjectBase;
                            ItemList.RemoveAt(position);
                            if (IsObjectRemovedEventDefined)
                            {
                                if (e.Hints.Count > 1)
                                {
                                    removeObject = true;
                                }
                                else
                                {
                                    ObjectRemovedEvent(this, new DomainGridObjectCollectionEventArgs(position, false));
                                }
                            }

                            if (dgo != null)
                            {
                                dgo.Dispose();
                            }
                        }
                        else
                        {
                            // If the row at the position wraps a different object, that row is
                            // still removed and disposed, and the summary remove event is raised
                            // after the loop.
                            if (ItemList.Count > position)
                            {
                                DomainGridObjectBase dgo = ItemList[position] as DomainGridObjectBase;
                                ItemList.RemoveAt(position);
                                removeObject = true;
                                if (dgo != null)
                                {
                                    dgo.Dispose();
                                }
                            }
                        }
                    }
                } //foreach
                // One removed event with -1 stands for all deferred removals of this batch.
                if (removeObject == true)
                {
                    ObjectRemovedEvent(this, new DomainGridObjectCollectionEventArgs(-1, false));
                }


                if (!(insertObject & removeObjectEvent) || end >= ItemList.Count)
                {
                    // end becomes the last row index, for example 4 when 5 rows remain, so the
                    // refresh loop stays inside the list.
                    end = ItemList.Count - 1;
                }

                // Every row from the first touched position to the end is refreshed, because
                // inserts and removes shift the positions of all later rows. If no hint set start,
                // it stays int.MaxValue and the loop does nothing.
                for (int i = start; i <= end; i++)
                {
                    DomainGridObjectBase dgo = ItemList[i] as DomainGridObjectBase;
                    if (dgo != null)
                    {
                        // Control flow refreshes position and statement cells, program sequence
                        // refreshes position and program cells, and other policies refresh only
                        // the program cell.
                        if (Policy == PolicyControlFlow)
                        {
                            dgo.DoChange(PropertyPosition);
                            dgo.DoChange(PropertyStatement);
                        }
                        else if (Policy == PolicyProgramSequence)
                        {
                            dgo.DoChange(PropertyPosition);
                            dgo.DoChange(PropertyProgram);
                        }
                        else
                        {
                            dgo.DoChange(PropertyProgram);
                        }
                    }
                }
                ResumeEvents();
                // Selection only follows an insert whose new row was kept for selection.
                if (gridSelectObjectPosition >= 0 && gridSelectObjectGridObject != null)
                {
                    if (Policy == PolicyControlFlow)
                    {
                        IDomainGrid domainGrid = DomainGridContext.AssociatedDomainGrid as IDomainGrid;
                        if (domainGrid != null)
                        {
                            // In control flow, the row number is handed to the factory as a string
                            // before the grid action makes that row the current cell.
                            DomainGridFactory.SetGridActionRowNumber(gridSelectObjectPosition.ToString());
                            domainGrid.InvokeGridAction("GridActionSetCurrentCell");
                        }
                    }
                    if (Policy == PolicyProgramSequence && gridSelectObjectGridObject != null)
                    {
                        // In program sequence, the grid scrolls to the new row's domain object and
                        // selects it.
                        SetSelectionScrollToGrid(Tools.MapToDomainObject(gridSelectObjectGridObject));
                    }
                }
            }
            else
            {
                // Without hints, the rows are disposed and rebuilt in the collection's order,
                // which keeps the index mapping in Lookup valid.
                ClearItemList();

                // If the collection has already been disposed, the grid is left empty and no added
                // event is raised.
                if (m_DynamicDomainObjectCollection == null)
                {
                    return;
                }

                // if no hint is supplied, simply reset the list
                for (int i = 0; i < m_DynamicDomainObjectCollection.Count; i++)
                {
                    IDomainObject domainObject = m_DynamicDomainObjectCollection[i];
                    if (domainObject != null)
                    {
                        // Rows other than control flow show a frame symbol as its original source,
                        // matching the query and the insert path.
                        if (Policy != PolicyControlFlow && domainObject.GetObjectType().Id == ObjectTypeFrameSymbol)
                        {
                            domainObject = domainObject.GetLinkedObject(LinkOriginalSource);
                        }


                        IDomainObjectType dot = domainObject.GetObjectType();
                        // This rebuild gives charts, variables and tasks their own row kinds, and
                        // everything else becomes a statement row.
                        switch (dot.Id)
                        {
                            case ObjectTypeChart:
                                ProgramGridObject temp = new ProgramGridObject(domainObject, Policy, null, this, DomainGridContext, DomainGridFactory, m_TaskWatcher);
                                ItemList.Add(temp);
                                break;
                            case ObjectTypeVariable:
                                BlockVariableGridObject blockVariableGridObject = new BlockVariableGridObject(domainObject, Policy, null, this, DomainGridContext, DomainGridFactory);
                                ItemList.Add(blockVariableGridObject);
                                break;
                            case ObjectTypeTask:
                                TaskGridObject taskGridObject = new TaskGridObject(domainObject, Policy, null, this, DomainGridContext, DomainGridFactory);
                                ItemList.Add(taskGridObject);
                                break;
                            default:
                                StatementGridObject unKnownGridObject = new StatementGridObject(domainObject, Policy, null, this, DomainGridContext, DomainGridFactory, m_TaskWatcher);
                                ItemList.Add(unKnownGridObject);
                                break;
                        }
                    }
                }
                // One added event with -1 tells the grid that the whole list changed.
                ObjectAddedEvent(this, new DomainGridObjectCollectionEventArgs(-1, false));
            }
        }

        /// <summary>
        /// Handles changes for the symbolic references policy. Inserts are appended at the end,
        /// whatever the hinted position. Removes find the row by its domain object, and an unhinted
        /// change reruns the whole query.
        /// </summary>
        private void OnChartsWithSymbolicReferencesCollectionChanged(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            if (e.HasHints)
            {
                foreach (DomainObjectCollectionEventArgs args in e.Hints)
                {
                    DomainObjectCollectionEventReason eventReason = args.Reason;

                    switch (eventReason)
                    {
                        case DomainObjectCollectionEventReason.Insert:
                            {
                                // Appending ignores the path order of the query, so the new row
                                // stays last until the next full query.
                                int position = ItemList.Count;
                                SymbolicReferencesGridObject temp = new SymbolicReferencesGridObject(args.Object, Policy, null, this, DomainGridContext, DomainGridFactory);
                                ItemList.Insert(position, temp);
                                ObjectAddedEvent(this, new DomainGridObjectCollectionEventArgs(position, false));
                            }
                            break;
                        case DomainObjectCollectionEventReason.Remove:
                            {
                                // Only a non-negative index from RemoveAndDisposeDomainGridObject
                                // raises a remove event, for that position.
                                int position = RemoveAndDisposeDomainGridObject(args.Object);
                                if (position >= 0)
                                {
                                    ObjectRemovedEvent(this, new DomainGridObjectCollectionEventArgs(position, false));
                                }
                            }
                            break;
                    }
                }
            }
            else
            {
                // QueryPolicySymbolicReferences clears, refetches and subscribes again, so the
                // collection that raised this event is disposed and replaced.
                QueryPolicySymbolicReferences();
                ObjectAddedEvent(this, new DomainGridObjectCollectionEventArgs(-1, false));
            }
        }

        /// <summary>
        /// Asks the command processor to scroll the grid to obj and select it, with the row header
        /// as the target column. obj is passed both as the GridItem argument and as the only
        /// command object.
        /// </summary>
        internal void SetSelectionScrollToGrid(object obj)
        {
            ICommand command = CommandProcessorDlc.CreateCommand("DomainGrid.ScrollToGridItem");
            NameObjectCollection collection = new NameObjectCollection();
            collection.Add("GridItem", obj);
            collection.Add("GridColumn", "RowHeader");
            collection.Add("SetSelection", "true");
            command.Arguments = collection;
            List<object> objList = new List<object>(1);
            objList.Add(obj);
            command.CommandObjects = objList;
            CommandProcessorDlc.Execute(command);
        }

        /// <summary>
        /// Subscribes once per collection. Symbolic references get the appending handler, and every
        /// other policy gets the position-based one.
        /// </summary>
        private void RegisterDynamicDomainObjectCollection()
        {
            if (m_DynamicDomainObjectCollection != null)
            {
                // The flag stops a second subscription when a query registers the same collection
                // again.
                if (!m_registered_DynamicDomainObjectCollection)
                {
                    m_registered_DynamicDomainObjectCollection = true;

                    if (Policy == PolicySymbolicReferences)
                    {
                        m_DynamicDomainObjectCollection.CollectionChangedEvent += OnChartsWithSymbolicReferencesCollectionChanged;
                    }
                    else
                    {
                        m_DynamicDomainObjectCollection.CollectionChangedEvent += OnDynamicCollectionChangedEvent;
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the collection and forgets it. The flag is reset so that the next collection is
        /// subscribed again.
        /// </summary>
        private void UnregisterDynamicDomainObjectCollection()
        {
            if (m_DynamicDomainObjectCollection != null)
            {
                m_registered_DynamicDomainObjectCollection = false;
                m_DynamicDomainObjectCollection.Dispose();
                m_DynamicDomainObjectCollection = null;
            }
        }

        /// <summary>
        /// Check whether expression has assignments.
        /// </summary>
        /// <param name="expression">the expression</param>
        /// <returns>true if the expression has assignments</returns>
        private static bool HasAssignments(IDomainObject expression)
        {
            // The flags attribute decides which direction is checked. A member with the Lvalue
            // flag counts as assigned when an interconnection comes into it, and any other member
            // when one goes out of it. For example, an Lvalue member with one incoming and no
            // outgoing interconnection returns true.
            VariableFlags flags = (VariableFlags)expression.GetAttribute(AttributeIdFlags);
            if ((flags & VariableFlags.Lvalue) != 0)
            {
                return DomainObjectTools.GetLinkedObjectCount(expression, LinkIncomingInterconnection, null) > 0;
            }
            else
            {
                return DomainObjectTools.GetLinkedObjectCount(expression, LinkOutgoingInterconnections, null) > 0;
            }
        }
    }
}
