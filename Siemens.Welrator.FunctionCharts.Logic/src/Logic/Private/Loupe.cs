/*
 * Represents a loupe (an inner chart, step sequence or transition sequence shown inside an SFC
 * chart) as a domain object with no microobject of its own. Its identity is the pair of its
 * Aggregation and its parent domain object. Its stored data is a core object linked under the
 * sequencer's Loupes relation. Two links tie them together: the parent microobject keeps the
 * loupe's index in that list under the aggregation's attribute id, and the loupe core object keeps
 * the parent's local id and the aggregation id as expando attributes. GetData follows the first
 * link and ApplyData the second. Access and edit checks, common object id base and context core
 * object go to the parent. Static helpers reroute hard references when a loupe is copied.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Inner chart, step sequence, or transition sequence as loupe inside SFC chart.
    /// </summary>
    /// <remarks>
    /// The aggregation is implemented by a microobject that points via its 'LoupeData.Owners' relationship to the
    /// SFC chart containing the loupe. The owners relationship is unique. I.e. each loupe has exactly one owner.
    /// In a copy process need to take care that this 'owner' pointer gets updated to point to the loupe's parent in the
    /// destination.
    /// </remarks>
    internal sealed class Loupe : OrganizationUnit, ILoupe
    {
        /// <summary>
        /// Cached core object of the loupe. It stays null until ApplyData receives it or GetData
        /// finds or creates it, and GetData looks it up again once it reports IsDeleted.
        /// </summary>
        private ICoreObject m_CoreObject;

        /// <summary>
        /// Hands four new parts to the OrganizationUnit base: an IO variable declaration,
        /// loupe-specific variable and external variable declarations, and a loupe chart.
        /// </summary>
        public Loupe() : base(new IOVarDeclaration(), new VarDeclarationLoupe(), new ExternalVarDeclarationLoupe(), new LoupeChart())
        {
        }

        public Loupe(DomainObject parent, Aggregation aggregation) : this()
        {
            // The parent is applied before its factory is asked for the implementation of this
            // runtime type. AggregationData later casts RawData back to Aggregation, so the data
            // given to base.ApplyData here is the aggregation, not a core object.
            ApplyParent(parent);

            var impl = parent.Factory.GetImplementation(GetType());
            base.ApplyData(impl, aggregation);
        }

        #region domain object

        /// A loupe is deleted if it's owning chart is deleted. The loupe does not have a microobject of it's own. Thus 
        /// this overwrite. Of course this also is a decision a client could / would do. Even for example ES-Trace does
        /// so. Alternatively ES-Trace and this could stay as it is. But then the microobject branch is used and that 
        /// means the context would try to update the deleted microobject on access of client objects. With two
        /// adjustements the loupe could contribute the update. Still the approach here seems to be maybe more natural.
        public override bool IsDeleted { get { return Parent.IsDeleted; } }

        /// <summary>
        /// Loupes have no microobject identity, so two instances are equal when they carry equal
        /// aggregation data under equal parents. Aggregation.GetLinkedObject builds a new instance
        /// on every call, and those instances must still compare equal.
        /// </summary>
        public override bool Equals(DomainObject other)
        {
            return other != null && RawData.Equals(other.RawData) && Parent.Equals(other.Parent);
        }

        public override int GetHashCode()
        {
            // Combines the same two parts Equals compares, so equal loupes get equal hash codes.
            return RawData.GetHashCode() ^ Parent.GetHashCode();
        }

        /// <summary>
        /// Here the incoming data is the loupe core object, not an aggregation. The parent and the
        /// aggregation are rebuilt from the back-link that SetAggregation wrote. ApplyParent must
        /// run before the aggregation lookup, because that lookup reads Parent.Implementation.
        /// </summary>
        public override void ApplyData(DomainImplementation implementation, object data)
        {
            // store the core object
            m_CoreObject = (ICoreObject)data;

            // find owner
            var sequencer = m_CoreObject.GetParent(); // owner sequencer is the relation's parent
            // Returning here skips ApplyParent and base.ApplyData, so Parent and the aggregation
            // data stay unset; only m_CoreObject is stored.
            if (sequencer == null)
            {
                // No owning sequencer. Could be a copy and thus still consistent. Or other situations. Eg
                // the attributes get copied and that the loupe is not yet connected.
                // A loupe isn't valid then. Dependent data misses. The parent element id is needed for example.
                return;
            }
            // Reads the back-link written by SetAggregation: the parent's local id and the id of
            // the attribute on the parent that holds this loupe's index.
            var days = Tools.GetGenericAttributeSet<ICoreExpandoAttributes>(m_CoreObject);
            var localId = LocalObjectId.FromAttributeValue(days.GetAttribute("ParentElementId"));
            var aggregationId = MicroAttributeId.FromAttributeValue(days.GetAttribute("AggregationId"));

            var workingContext = Tools.GetWorkingContext(m_CoreObject);
            var microContext = Tools.LoadMicroContext(workingContext);
            // The parent microobject is looked up with the owning sequencer as host and the stored
            // local id, and mapped without throwing on error.
            var parent = DomainFactory.Map<DomainObject>(microContext.GetMicroObject(sequencer, localId),
                throwOnError: false);

            // fixup the parent
            ApplyParent(parent);

            // find the aggregation instance
            var aggregation = Parent.Implementation.Relations
                                    .OfType<Aggregation>()
                                    .First(relation => relation.AggregationId == aggregationId);

            // First throws if no Aggregation relation of the parent carries the stored id. The
            // aggregation that is found becomes the base data, as in the two-argument constructor.
            base.ApplyData(implementation, aggregation);
        }

        /// <summary>
        /// Finds the core object lazily. A missing or deleted cached object is looked up again
        /// through the index attribute on the parent microobject. Only write access creates a new
        /// one. A read with nothing found returns null, which covers the undo-of-delete case
        /// described above without forcing a write to the sequencer.
        /// </summary>
        public override object GetData(bool forWrite)
        {
            // Note the m_CoreObject will become deleted in case of an undo of a delete. A client might try a SetInstance
            // Forcing a write access to the sequencer is not good in this case. The persistence will return a proper
            // result and the delete operation will then 'continue' establishing the consistent state.
            if (m_CoreObject == null || m_CoreObject.IsDeleted)
            {
                // this is the micro parent, not domain parent, living in the deserialized world
                var microParent = Parent.MicroObject;
                // The parent microobject's host is passed as the sequencer whose Loupes list the
                // stored index points into.
                m_CoreObject = GetCoreObject(microParent.Host, microParent, AggregationData.AggregationId);
            }

            if (forWrite && m_CoreObject == null)
            {
                // CreateCoreObject appends the object and writes both halves of the parent/loupe
                // link, so a later GetData finds it through GetCoreObject.
                m_CoreObject = CreateCoreObject(Parent.MicroObject, AggregationData.AggregationId);
                // Registers this loupe as the business logic of the new core object.
                DomainFactory.SetBusinessLogic(m_CoreObject, this);
            }
            return m_CoreObject;
        }

        public override DataEventSource GetDataEventSource()
        {
            // There is no loupe microobject to listen on, so events come from the Loupes relation
            // on the parent's host.
            return new CoreEventSourceTransient(Parent.MicroObject.Host, CoreModel.SequencerData.Loupes);
        }

        protected override void EnableEvent()
        {
            base.EnableEvent();
            // The listener is added after the base is enabled, and DisableEvent removes it before
            // disabling the base, so the two run in mirrored order.
            AddDataEventListener(OnDataChanged);
        }

        protected override void DisableEvent()
        {
            RemoveDataEventListener(OnDataChanged);
            base.DisableEvent();
        }

        /// <summary>
        /// The object id type comes from the aggregation, while the id base below comes from the
        /// parent.
        /// </summary>
        public override byte CommonObjectIdType { get { return AggregationData.CommonObjectIdType; } }

        public override object GetCommonObjectIdBase()
        {
            return Parent.GetCommonObjectIdBase();
        }

        public override ICoreObject GetContextCoreObject()
        {
            return Parent.GetContextCoreObject();
        }

        public override IEsResult OnAccess(AccessArea area, bool forWrite)
        {
            // Server and target data of a loupe count as the owning chart's content. The check is
            // then delegated to the IRepresentative found from the parent.
            if (area == AccessArea.ServerData || area == AccessArea.TargetData)
            {
                area = AccessArea.ChartContent;
            }
            IRepresentative rep = Parent.Find<IRepresentative>(true);
            return rep.OnAccess(area, forWrite);
        }

        /// <summary>
        /// Any edit of server data, target data or chart content invalidates a matched state:
        /// Matched becomes NotMatched, while Unknown and NotMatched stay as they are. The area is
        /// then reported to the representative as ChartContent.
        /// </summary>
        public override IEsResult OnEdit(AccessArea area, object targetSystemData)
        {
            if (area == AccessArea.ServerData || area == AccessArea.TargetData || area == AccessArea.ChartContent)
            {
                var genericAttributeSet = Tools.GetGenericAttributeSet<ICoreExpandoAttributes>(CoreObject, false);
                if (genericAttributeSet != null)
                {
                    var state = GetState(genericAttributeSet);
                    if (state == LoupeState.Matched)
                    {
                        SetState(genericAttributeSet, LoupeState.NotMatched);
                    }
                }
                area = AccessArea.ChartContent;
            }

            var rep = Parent.Find<IRepresentative>(true);
            return rep.OnEdit(area, targetSystemData);
        }

        protected override IBrowsableCollection GetRelatedBrowsables(
            string[] relationNames,
            IBrowsingFilter filter,
            IBrowsingSorter sorter,
            string[] preloadAttributes,
            BrowsableCollectionBehavior collectionBehavior)
        {
            // Only the first relation name is inspected, so the array must hold at least one
            // entry. "LogicalPathParent" yields a collection holding just the parent; every other
            // name goes to the base.
            var relationName = relationNames[0];
            if (relationName == "LogicalPathParent")
            {
                return BrowsableHelper.MakeCollection(Parent, collectionBehavior);
            }

            return base.GetRelatedBrowsables(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
        }

        #endregion

        #region attributes (according to meta model)

        public bool NoWriteAccess
        {
            // Fixed by the aggregation when it is constructed; the loupe itself cannot change it.
            get { return AggregationData.NoWriteAccess; }
        }

        #endregion

        #region generics

        /// <summary>
        /// Describes one loupe slot on a parent type: the micro attribute that stores the loupe's
        /// index in the Loupes list, whether the slot is write protected, and the common object id
        /// type loupes in it report.
        /// </summary>
        public abstract class Aggregation : DomainRelation
        {
            protected Aggregation(MicroAttributeId aggregationId, bool noWriteAccess, byte coidType)
            {
                AggregationId = aggregationId;
                NoWriteAccess = noWriteAccess;
                CommonObjectIdType = coidType;
            }

            public MicroAttributeId AggregationId { get; private set; }

            public bool NoWriteAccess { get; private set; }

            public byte CommonObjectIdType { get; private set; }

            public override DomainObject GetLinkedObject(DomainObject obj)
            {
                // Creates a fresh Loupe per call. Equals and GetHashCode make instances with the
                // same parent and aggregation interchangeable.
                return new Loupe(obj, this);
            }
        }

        #endregion

        #region helpers

        // int backend expected
        int ILoupe.AggregationId { get { return AggregationData.Id; } }

        private Aggregation AggregationData { get { return (Aggregation)RawData; } }

        private void OnDataChanged(IDomainObject obj, DataEventSource.Reasons reasons,
            IEnumerable<DomainAttributeEventArgs> attributeChanges, IEnumerable<int> linkChanges)
        {
            if ((reasons & DataEventSource.Reasons.ObjectCreated) != 0)
            {
                var hints = GetScheduledHints();
                DomainHelper.AddAttributeHintsForNonDefaultValues(hints, this);
                ScheduleEvent(hints);
            }
        }

        /// <summary>
        /// Creates the loupe core object in the parent host's Loupes relation. It assumes the new
        /// entry is the last one, so its index is Count - 1. For example, with two loupes before
        /// the call, the count becomes 3 and index 2 is stored on the parent.
        /// </summary>
        private static ICoreObject CreateCoreObject(IMicroObject parent, MicroAttributeId aggregationId)
        {
            var context = parent.Host;
            var loupe = Tools.CreateCoreObject(context,
                CoreModel.SequencerData.Loupes, CoreModel.LoupeData.TypeId);

            // set the aggregation on the parent
            using (var loupes = context.GetLinkedObjects(CoreModel.SequencerData.Loupes))
            {
                SetAggregation(parent, aggregationId, loupe, loupes.Count - 1);
            }
            return loupe;
        }

        /// <returns>Core object or null if not found.</returns>
        public static ICoreObject GetCoreObject(ICoreObject sequencer, IMicroObject parent,
            MicroAttributeId aggregationId)
        {
            // A deleted parent, or one whose aggregation attribute is unset, has no loupe.
            // Otherwise the attribute value is the index into the sequencer's Loupes list.
            var index = parent.IsDeleted ? null : parent.GetAttribute(aggregationId);
            if (index == null)
            {
                return null;
            }

            using (var loupes = sequencer.GetLinkedObjects(CoreModel.SequencerData.Loupes))
            {
                // Only the collection is disposed; the indexed core object is returned past the
                // using block.
                return loupes[(int)index];
            }
        }

        /// <summary>
        /// Sets the link from parent to loupe. 
        /// Retains the owner link from loupe to parent as the backlink to the aggregation.
        /// </summary>
        public static void SetAggregation(IMicroObject parent, MicroAttributeId aggregationId,
            ICoreObject loupe, int loupeIndex)
        {
            // Writes the forward link (the index on the parent) and the back-link (the expando
            // attributes on the loupe). GetCoreObject relies on the first and ApplyData on the
            // second, so both must be kept in step.
            parent.SetAttribute(aggregationId, loupeIndex);

            var days = Tools.GetGenericAttributeSet<ICoreExpandoAttributes>(loupe);
            days.SetAttribute("ParentElementId", parent.LocalId.ToAttributeValue());
            days.SetAttribute("AggregationId", aggregationId.ToAttributeValue());
        }

        public static LoupeState GetState(IGenericAttributeSet attributes)
        {
            var state = attributes.GetAttribute("State");
            // The state is stored as a byte. A missing attribute reads as Unknown, matching
            // SetState, which removes the attribute for Unknown.
            return state == null ? LoupeState.Unknown : (LoupeState)(byte)state;
        }

        public static void SetState(IGenericAttributeSet attributes, LoupeState state)
        {
            // Unknown is stored as null rather than as a byte, so an absent attribute and Unknown
            // are the same stored state.
            attributes.SetAttribute("State", state == LoupeState.Unknown ? null : (object)(byte)(int)state);
        }

        /// <summary>
        /// Adds an internal Bool output variable named "Result" to this loupe's IO variable
        /// declaration. It runs in a write context that skips access and edit checks, and the
        /// monitor commits or aborts according to the creation result.
        /// </summary>
        public IEsResult CreateResultIOVariable()
        {
            using (var monitor = Monitor.EnterWriteContext(OperationConstraints.SkipAccessAndEditCheck))
            {
                IOVariableParams ioVarParams = new IOVariableParams
                {
                    [DomainObjectIds.IOVariable.Attributes.Name] = "Result",
                    [DomainObjectIds.IOVariable.Attributes.SectionType] = SectionType.Output,
                    [DomainObjectIds.IOVariable.Attributes.DataType] = IecDataType.Bool,
                    [DomainObjectIds.IOVariable.Attributes.VariableKind] = VariableKind.Internal,
                    [DomainObjectIds.IOVariable.Attributes.Location] = new Point(-1, -1),
                    [DomainObjectIds.IOVariable.Attributes.Size] = new Size(-1, 1)
                };
                var creator = new DomainCreator(false);
                var result = creator.CreateInstance(IOVarDeclaration, ioVarParams);
                return monitor.CommitOrAbort(result);
            }
        }

        /// <summary>
        /// Created on first request and then reused for the lifetime of this loupe instance.
        /// </summary>
        private IChartLogic m_ChartLogic;

        public object GetBodyService(Type serviceType)
        {
            // IChartLogic is the only service served; every other type yields null.
            if (serviceType == typeof(IChartLogic))
            {
                return m_ChartLogic ?? (m_ChartLogic = new ChartLogicLoupe(this));
            }
            return null;
        }

        /// <summary>
        /// Finds the IO variable in a local org unit that has the same name path as the source.
        /// Names are pushed from the source up through its IOVariable parents, so the outermost is
        /// popped first. For example, member "b" of IO variable "a" pushes "b" then "a"; "a" is
        /// matched under IOVarDeclaration and "b" under "a". A null org unit, a missing name, or a
        /// final object that is not an IOVariable gives null.
        /// </summary>
        public static IOVariable MapToLocalIOVariable(DomainObject sourceIOVariable, OrganizationUnit localOrgUnit)
        {
            // first determine path from source IOVar up to local chart
            var stackPath = new Stack<string>();
            while (sourceIOVariable != null)
            {
                stackPath.Push(sourceIOVariable.Name);
                sourceIOVariable = sourceIOVariable.Parent as IOVariable;
            }
            // now find target IOVar
            IDomainObject targetIOVar = localOrgUnit?.IOVarDeclaration;
            while (targetIOVar != null && stackPath.Count > 0)
            {
                var condition = new ValueCondition(DomainObjectIds.Common.Attributes.Name, Comparison.Equal, stackPath.Pop());
                targetIOVar = targetIOVar.GetFirstLinkedObject(DomainObjectIds.IOVariable.Relations.Members, condition);
            }
            return targetIOVar as IOVariable;
        }

        /// <summary>
        /// Fixes up the hard references of a freshly copied loupe. Each copied hard reference
        /// without a target is paired with the source hard reference at the same index. A new
        /// destination target is chosen depending on whether the operation is a merge and where the
        /// source target lives.
        /// </summary>
        public static void OnCopy(ICoreObject sourceLoupe, ICoreObject copiedLoupe, DomainCopyContext domainCopyContext)
        {
            var sourceMicroObject = DataHelper.ToMicroObject(sourceLoupe);
            var copiedMicroObject = DataHelper.ToMicroObject(copiedLoupe);
            using (var sourceHardRefs = sourceMicroObject.GetLinkedObjects(MicroModel.LoupeData.Relations.HardReferences))
            using (var copiedHardRefs = copiedMicroObject.GetLinkedObjects(MicroModel.LoupeData.Relations.HardReferences))
            {
                for (int index = 0; index < copiedHardRefs.Count; index++)
                {
                    var copiedHardRef = copiedHardRefs[index];
                    var copiedTarget = copiedHardRef.GetLinkedObject(HardReferenceData.Relations.TargetExpression);
                    if (copiedTarget != null)
                    {
                        // A copied reference that already has a target is left as it is.
                        continue;
                    }

                    var sourceOrgUnit = Tools.FindParent(sourceLoupe, OrgUnitData2.TypeId, false, true);
                    var sourceHardRef = sourceHardRefs[index];
                    var sourceTarget = sourceHardRef.GetLinkedObject(HardReferenceData.Relations.TargetExpression);
                    IMicroObject targetAtDestination = null;
                    if (domainCopyContext != null && domainCopyContext.Operation == HookCallContext.Merge)
                    {
                        // During a merge, a target inside the same org unit, or inside an org unit
                        // whose type is ProgramCfc, is resolved by its merge id in the destination
                        // persistence. If it does not resolve, the hard reference is removed and a
                        // MergeReference to the source is recorded.
                        if (sourceOrgUnit == sourceTarget.Host
                            || Tools.FindParent(sourceTarget.Host, OrgUnitData2.TypeId, true, true).GetObjectType().Id == CoreModel.ProgramCfcData.TypeId)
                        {
                            var expression = DomainFactory.Map<Expression>(sourceTarget, true);
                            var mergeId = expression.GetMergeId();
                            var resolved = mergeId != null ? mergeId.Resolve(copiedLoupe.Persistence) : null;
                            targetAtDestination = DataHelper.ToMicroObject(resolved != null ? resolved.GetData(true) : null);
                        }
                        UpdateCopiedHardReference(copiedMicroObject, copiedHardRef, targetAtDestination, null, null);
                        if (targetAtDestination == null)
                        {
                            domainCopyContext.ExternalReferences?.Add(new MergeReference(DomainFactory.Map<HardReference>(sourceHardRef, true)));
                        }
                    }
                    else
                    {
                        // Outside a merge, a target in the loupe's own org unit maps to the
                        // same-named IO variable of the copied org unit. A copy within the same
                        // target keeps the original expression. Otherwise the target stays null
                        // and the reference becomes a symbolic one built from the source path.
                        if (sourceOrgUnit == sourceTarget.Host)
                        {
                            var copiedOrgUnit = Tools.FindParent(copiedLoupe, OrgUnitData2.TypeId, false, true);
                            var localIOVariable = MapToLocalIOVariable(DomainFactory.Map<Expression>(sourceTarget, true),
                                DomainFactory.Map<OrganizationUnit>(copiedOrgUnit, true));
                            targetAtDestination = localIOVariable?.MicroObject;
                        }
                        else if (domainCopyContext != null && domainCopyContext.InSameTarget)
                        {
                            targetAtDestination = sourceTarget;
                        }
                        UpdateCopiedHardReference(copiedMicroObject, copiedHardRef, targetAtDestination, sourceTarget, domainCopyContext);
                    }
                }
            }

            // Text blocks need separate handling only when the copy crosses persistences.
            if (sourceLoupe.Persistence != copiedLoupe.Persistence)
            {
                TextBlock.OnCopyCrossPersistence(sourceLoupe, copiedLoupe, MicroModel.LoupeData.Relations.TextBlocks, domainCopyContext);
            }
        }

        /// <summary>
        /// With a known destination expression, the hard reference is relinked and the org unit is
        /// notified. Otherwise the hard reference is deleted. Assignments that used it as source
        /// get a symbolic reference by path when one is given, and are deleted when none is.
        /// Assignments that used it as sink are deleted. A lost reference is logged for each
        /// rerouted assignment. The orgUnit argument receives the copied loupe microobject from
        /// OnCopy.
        /// </summary>
        private static void UpdateCopiedHardReference(IMicroObject orgUnit, IMicroObject hardRef,
            IMicroObject expressionAtDestination, IMicroObject pathForSymbRef, DomainCopyContext domainCopyContext)
        {
            if (expressionAtDestination != null)
            {
                hardRef.AddLink(HardReferenceData.Relations.TargetExpression, expressionAtDestination);
                OrganizationUnit.OnHardReferenceAdded(expressionAtDestination);
                return;
            }

            // Both assignment collections are taken while the hard reference still exists, before
            // it is deleted below.
            using (var sourceAssignments = hardRef.TryGetLinkedObjects(HardReferenceData.Relations.IOAssignmentsAsSource))
            using (var sinkAssignments = hardRef.TryGetLinkedObjects(HardReferenceData.Relations.IOAssignmentsAsSink))
            {
                hardRef.Delete();
                if (sourceAssignments != null)
                {
                    if (pathForSymbRef == null)
                    {
                        hardRef.Context.DeleteObjects(sourceAssignments);
                    }
                    else
                    {
                        var path = PathHelper.GetPath(DomainFactory.Map<Expression>(pathForSymbRef, true));
                        var symbolicReference = SymbolicReference.CreateInstance(orgUnit, path);
                        // All rerouted source assignments share one symbolic reference created
                        // under orgUnit.
                        foreach (IMicroObject assignment in sourceAssignments)
                        {
                            assignment.AddLink(MicroModel.IOAssignmentData.Relations.SourceExpression, symbolicReference);
                            var sinkExpression = assignment.GetLinkedObject(MicroModel.IOAssignmentData.Relations.SinkExpression);
                            LogLostHardRef(sinkExpression, path, domainCopyContext);
                        }
                    }
                }
                if (sinkAssignments != null)
                {
                    if (pathForSymbRef != null)
                    {
                        var path = PathHelper.GetPath(DomainFactory.Map<Expression>(pathForSymbRef, true));
                        foreach (IMicroObject assignment in sinkAssignments)
                        {
                            var sourceExpression = assignment.GetLinkedObject(MicroModel.IOAssignmentData.Relations.SourceExpression);
                            LogLostHardRef(sourceExpression, path, domainCopyContext);
                        }
                    }
                    hardRef.Context.DeleteObjects(sinkAssignments);
                }
            }
        }

        /// <summary>
        /// Without a copy context nothing is logged. Otherwise the message is built in PostCopy,
        /// after the copy completes, so the path of the other expression is taken from its copied
        /// state. The reason text falls back to an empty string when no message is found.
        /// </summary>
        private static void LogLostHardRef(IMicroObject inExpression, string outPath, DomainCopyContext domainCopyContext)
        {
            if (domainCopyContext == null)
            {
                return;
            }

            domainCopyContext.PostCopy += () =>
            {
                var inPath = PathHelper.GetPath(DomainFactory.Map<Expression>(inExpression, true));
                var reason = EsResultHelper.GetMessage(domainCopyContext.DestinationWorkingContext,
                    new EsResult(ResultCode.HardReferenceNotResolvable)) ?? (MultiLanguageString)string.Empty;
                domainCopyContext.Result.Add(new EsResult(ResultCode.HardReferenceLost, new object[] { inPath, outPath, reason }));
            };
        }
        #endregion

        #region Nested type: NameAttribute

        /// The name is provided by the aggregation:
        [DomainMeta.Implements(DomainObjectIds.Loupe.Attributes.Name)]
        private sealed class NameAttribute : DomainAttributeNoValue
        {
            /// <summary>
            /// The loupe's name is the name of its aggregation.
            /// </summary>
            public override object GetValue(DomainObject obj)
            {
                var loupe = (Loupe)obj;
                return loupe.AggregationData.Name;
            }
        }

        #endregion

        #region Nested type: NoValueAttribute

        // attributes that do not have concrete values and thus cannot be
        // read explicitly:
        [DomainMeta.Implements(DomainObjectIds.Loupe.Attributes.CommentDictionary)]
        [DomainMeta.Implements(DomainObjectIds.Loupe.Attributes.Version)]
        [DomainMeta.Implements(DomainObjectIds.Loupe.Attributes.Author)]
        [DomainMeta.Implements(DomainObjectIds.Loupe.Attributes.CreationTime)]
        [DomainMeta.Implements(DomainObjectIds.Loupe.Attributes.ModifiedTime)]
        [DomainMeta.Implements(DomainObjectIds.Loupe.Attributes.LastModifiedBy)]
        [DomainMeta.Implements(DomainObjectIds.Loupe.Attributes.Family)]
        [DomainMeta.Implements(DomainObjectIds.Loupe.Attributes.InitialMainTaskMode)]
        [DomainMeta.Implements(DomainObjectIds.Loupe.Attributes.InitialTasks)]
        private sealed class NoValueAttribute : DomainAttributeNoValue
        {
        }

        #endregion

        #region Nested type: ReadOnlyAttribute
        /// <summary>
        /// The attribute allows concrete values but does not provide write access.
        /// </summary>
        [DomainMeta.Implements(DomainObjectIds.Loupe.Attributes.ReadOnly)]
        private sealed class ReadOnlyAttribute : DomainAttribute
        {
            public override object DefaultValue
            {
                // Reads as false when no value is stored.
                get { return false; }
            }
        }
        #endregion

        #region Nested type: OrgUnitKindAttribute
        [DomainMeta.Implements(DomainObjectIds.Loupe.Attributes.OrgUnitKind)]
        private sealed class OrgUnitKindAttribute : DomainAttribute
        {
            /// <summary>
            /// Loupes report the Instance kind unless a value is stored.
            /// </summary>
            public override object DefaultValue
            {
                get { return OrgUnitKind.Instance; }
            }
        }
        #endregion

        #region Nested type: StateAttribute
        [DomainMeta.Implements(DomainObjectIds.Loupe.Attributes.State)]
        private sealed class StateAttribute : DomainAttribute
        {
            public override object DefaultValue
            {
                get { return LoupeState.Unknown; }
            }

            /// <summary>
            /// Accepts only values from Unknown up to Matched.
            /// </summary>
            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                return SetValueInRange(context, value, LoupeState.Unknown, LoupeState.Matched);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // Keeps the value in the core object's "State" expando attribute as a byte, the
                // same encoding GetState and SetState use.
                return new CoreAttributeAccess(
                    workingContext,
                    typeof(ICoreExpandoAttributes),
                    "State",
                    v => v != null ? (object)(byte)(int)(LoupeState)v : null,
                    v => v != null ? (object)(LoupeState)(byte)v : null);
            }
        }
        #endregion

        #region Nested type: InstanceVariablesRelation

        /// <summary>
        /// Declares the InstanceVariables relation with no overrides of its own.
        /// </summary>
        [DomainMeta.Implements(DomainObjectIds.Loupe.Relations.InstanceVariables)]
        private sealed class InstanceVariablesRelation : DomainRelation
        {
        }
        #endregion
    }
}
