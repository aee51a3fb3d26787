/*
 * Keeps the shared state of one relation's links and all rules for editing links. A master holds
 * the decoded links of one source object's relation, a version number raised on every refresh, and
 * snapshots of the link targets as global references; every LinkCollection view over that relation
 * shares it. When the live host refreshes a master, the new version breaks running enumerators
 * and, if change listeners exist, the master is queued with the live pool.
 * GenerateEventInvocations later diffs the old and new snapshots and queues the same arguments for
 * each view. The static helper performs checked inserts, removals, replacements and moves inside
 * live pool operations, keeping inverse links on the target side in step and adding or releasing
 * host references as links come and go.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.MicroFrame.Util;

namespace Siemens.Automation.MicroFrame
{
    //--------------------------------------------------------------------------------
    // LinkCollectionMaster: Master collections containing a list of LinkCollections
    //--------------------------------------------------------------------------------
    internal sealed class LinkCollectionMaster : List<LinkCollection>
    {
        //----------------------------------------------------------------------------
        // Internals
        //----------------------------------------------------------------------------
        private readonly LiveHost m_LiveHost;

        private readonly MicroObject m_SourceObject;

        private readonly RelationInfo m_Relation;

        /// <summary>
        /// Local or global link storage, chosen from the relation in the constructor and addressed
        /// by the relation expando.
        /// </summary>
        private readonly Links m_Links;

        /// <summary>
        /// Raised by every Refresh; enumerators compare it against the value they started with.
        /// </summary>
        private int m_Version;

        /// <summary>
        /// Cached snapshot, cleared on Refresh and rebuilt by the first GetSnapshot after it.
        /// </summary>
        private List<GlobalRef> m_LatestSnapshot;

        /// <summary>
        /// Baseline for immediate change events; whether it is null is what Refresh uses to decide
        /// whether events are queued.
        /// </summary>
        private List<GlobalRef> m_OldChangeSnapshot;

        //----------------------------------------------------------------------------
        // Constructor
        //----------------------------------------------------------------------------
        public LinkCollectionMaster(LiveHost liveHost, MicroObject sourceObject, RelationInfo relation, string expando)
        {
            m_LiveHost = liveHost;
            m_SourceObject = sourceObject;
            m_Relation = relation;
            // The expando given here is also the live host's dictionary key, which
            // RemoveLinkCollection reads back through Links.Expando.
            m_Links = relation.IsLocal ? (Links)(new LocalLinks(expando)) : new GlobalLinks(expando);
        }

        //----------------------------------------------------------------------------
        // LiveHost
        //----------------------------------------------------------------------------
        public LiveHost LiveHost => m_LiveHost;

        //----------------------------------------------------------------------------
        // SourceObject
        //----------------------------------------------------------------------------
        public MicroObject SourceObject => m_SourceObject;

        //----------------------------------------------------------------------------
        // Relation
        //----------------------------------------------------------------------------
        public RelationInfo Relation => m_Relation;

        //----------------------------------------------------------------------------
        // Links
        //----------------------------------------------------------------------------
        public Links Links => m_Links;

        //----------------------------------------------------------------------------
        // Version
        //----------------------------------------------------------------------------
        public int Version => m_Version;

        //----------------------------------------------------------------------------
        // OnChangeListenerAdded
        //----------------------------------------------------------------------------
        public void OnChangeListenerAdded()
        {
            // If this is the first change listener, create the baseline snapshot
            // that we will use later during GenerateEventInvocations.
            if (m_OldChangeSnapshot == null)
            {
                // GetSnapshot returns the cached list, so this baseline can be the very instance
                // held as the latest snapshot; Refresh only drops the cache reference and does not
                // alter the list, so the baseline keeps the old state.
                m_OldChangeSnapshot = GetSnapshot();
            }
        }

        //----------------------------------------------------------------------------
        // OnChangeListenerRemoved
        //----------------------------------------------------------------------------
        public void OnChangeListenerRemoved()
        {
            // Check if there is another listener left. If no, the snapshot can be released.
            foreach (LinkCollection collection in this)
            {
                // Called after the caller's own handlers are gone or its view has left the list,
                // so only other views can keep the baseline alive.
                if (collection.HasChangeListeners)
                {
                    return;
                }
            }
            // Reached only when no view has handlers; later refreshes then skip queueing events.
            m_OldChangeSnapshot = null;
        }

        //----------------------------------------------------------------------------
        // GetSnapshot
        //----------------------------------------------------------------------------
        public List<GlobalRef> GetSnapshot()
        {
            // The returned list is shared by every caller until the next Refresh, and callers keep
            // it as a baseline rather than copying it, so changing its contents would change
            // baselines held elsewhere.
            if (m_LatestSnapshot == null)
            {
                m_LatestSnapshot = m_LiveHost.LinksToGlobalRefs(m_Links, false); // Don't remove register for later array comparisons!
            }
            return m_LatestSnapshot;
        }

        //----------------------------------------------------------------------------
        // Refresh
        // Called by LiveHost upon change (or any other event that makes the linkage dirty).
        // Read Links again from bytebuffers
        //----------------------------------------------------------------------------
        public void Refresh(bool invokeEvents)
        {
            m_Links.Read(m_LiveHost, true); // contains dirty test
            m_LatestSnapshot = null; // will be calculated lazy
            // The version rises even when the reread found nothing new, so any running enumerator
            // over a view throws at its next step after any refresh.
            m_Version++;

            // Register for later event invocation only if there are any change event listeners.
            // m_OldChangeSnapshot != null is the indicator for this.
            if (invokeEvents && m_OldChangeSnapshot != null)
            {
                // With invokeEvents false, as when a view is created, the links are reread and the
                // version raised, but no events are queued.
                m_LiveHost.LivePool.RegisterPendingCollectionEvents(this);
            }
        }

        //----------------------------------------------------------------------------
        // GenerateEventInvocations
        // Called by OperationManager postprocessing for LinkCollectionMasters registered
        // during Refresh.
        //----------------------------------------------------------------------------
        public void GenerateEventInvocations()
        {
            // Compare old change snapshot to newly created one, to discover change events which happened
            List<GlobalRef> newSnapshot = GetSnapshot();
            // With no differences GenerateEventArgs returns null and nothing is queued, but the
            // baseline still moves to the new snapshot below.
            MicroCollectionChangedEventArgs args = GenerateEventArgs(m_OldChangeSnapshot, newSnapshot);

            // Update snapshot for next compare
            m_OldChangeSnapshot = newSnapshot;

            // Register all LinkCollections on this master as event senders
            if (args != null)
            {
                foreach (LinkCollection collection in this)
                {
                    // The same args instance is queued once for every view of this master, whether
                    // or not that view has handlers.
                    m_LiveHost.LivePool.RegisterPendingCollectionEvents(collection, args);
                }
            }
        }

        //----------------------------------------------------------------------------
        // GenerateEventArgs
        //----------------------------------------------------------------------------
        public MicroCollectionChangedEventArgs GenerateEventArgs(List<GlobalRef> oldSnapshot, List<GlobalRef> newSnapshot)
        {
            // Calculate differences and generate argument object
            IList<CollectionDifference<GlobalRef>> differences =
                CollectionTools.CalculateDifferences(oldSnapshot, newSnapshot);
            // A null result rather than empty args is how both callers, this class and
            // LinkCollection.OnNotification, learn that nothing changed.
            if (differences.Count > 0)
            {
                List<MicroCollectionChange> changes = new List<MicroCollectionChange>(differences.Count);
                foreach (CollectionDifference<GlobalRef> diff in differences)
                {
                    // Resolve GlobalRefs to MicroObjects
                    MicroObject microObject = m_LiveHost.Host.ResolveGlobalRef(diff.Item);
                    // Each difference becomes one change with the resolved object and its old and
                    // new index as computed by CalculateDifferences.
                    MicroCollectionChange change = new MicroCollectionChange(microObject, diff.OldIndex, diff.NewIndex);
                    changes.Add(change);
                }
                return new MicroCollectionChangedEventArgs(changes);
            }
            return null; // no relevant event
        }
    }

    //--------------------------------------------------------------------------------
    // LinkHelper
    //--------------------------------------------------------------------------------
    internal static class LinkHelper
    {
        //----------------------------------------------------------------------------
        // GetParentId
        //----------------------------------------------------------------------------
        public static LocalObjectId GetParentId(Host host, LocalObjectId childId)
        {
            // The parent id is stored as relation data under the child's object expando; no entry
            // means a root object, reported as InvalidId. The stored value is cast back to int to
            // rebuild the id.
            string childExpando = Encoder.GetObjectExpando(childId);
            object parentIdObject = host.ReadRelationData(childExpando);
            if (parentIdObject == null)
            {
                return LocalObjectId.InvalidId; // root object
            }
            return new LocalObjectId((int)parentIdObject);
        }

        //----------------------------------------------------------------------------
        // FindParentId
        //----------------------------------------------------------------------------
        public static LocalObjectId FindParentId(HostContext hostContext, 
            LocalObjectId scopeId, LocalObjectId childId, List<LocalObjectId> hierarchy)
        {
            // Depth-first search over aggregation relations only, starting at scopeId. Example:
            // root R aggregates A and A aggregates C; a search from R does not find C directly,
            // recurses into A, finds C there and records [A]; returning to R inserts R first,
            // giving [R, A], and A is returned. The hierarchy list therefore runs from the outer
            // scope down to the direct parent; passing null skips recording.
            TypeInfo localHostType = hostContext.Host.HostType.ResolveHostedOrHostTypeId(scopeId.TypeId);
            foreach (RelationInfo relation in localHostType.Relations)
            {
                if (relation.Kind == MicroRelationKind.Aggregation)
                {
                    Links links = hostContext.ReadLinks(scopeId, relation, true);
                    if (links.IndexOf(new Link(childId)) >= 0)
                    {
                        hierarchy?.Insert(0, scopeId);
                        return scopeId;
                    }
                    // When the child is not directly in this relation, every linked object is
                    // searched in turn before the next relation is tried, and the first hit ends
                    // the search.
                    for (int i = 0; i < links.Count; i++)
                    {
                        Link link = links.GetAt(i);
                        LocalObjectId parentId = FindParentId(hostContext, link.Id, childId, hierarchy);
                        if (parentId != LocalObjectId.InvalidId)
                        {
                            hierarchy?.Insert(0, scopeId);
                            return parentId;
                        }
                    }
                }
            }
            return LocalObjectId.InvalidId;
        }

        //----------------------------------------------------------------------------
        // SetParent
        //----------------------------------------------------------------------------
        public static void SetParent(HostContext hostContext, LocalObjectId childId, LocalObjectId parentId)
        {
            // Writes a fresh single-entry list holding the parent under the same child expando
            // that GetParentId reads, without reading what was stored there before.
            LocalLinks links = new LocalLinks(Encoder.GetObjectExpando(childId));
            links.Insert(0, new Link(parentId));
            links.Write(hostContext);
        }

        //----------------------------------------------------------------------------
        // IndexOfLink
        //----------------------------------------------------------------------------
        public static int IndexOfLink(HostContext hostContext, Links links, MicroObject target)
        {
            // A null target, or one for which MakeLink yields no valid link, gives -1, so lookups
            // of objects that cannot be linked return not found rather than throwing.
            if (target != null)
            {
                Link link = hostContext.MakeLink(target.Host, target.LocalId);
                if (link.IsValid)
                {
                    return links.IndexOf(link);
                }
            }
            return -1; // not found
        }

        //----------------------------------------------------------------------------
        // InsertLink
        //----------------------------------------------------------------------------
        public static int InsertLink(HostContext hostContext, LocalObjectId id, RelationInfo relation, 
            Links links, MicroObject target, int index)
        {
            // Validation runs first. An existing link short-circuits with its current index, so
            // inserting a duplicate changes nothing and reports where the target already is;
            // otherwise a negative index becomes an append.
            int foundIndex = CheckLink(hostContext, id, relation, links, target);
            if (foundIndex >= 0)
            {
                return foundIndex;
            }
            index = GetInsertIndex(index, links);

            using (LivePool.Operation operation = new(hostContext.LivePool))
            {
                // The forward link, the inverse link on the target side and the new host reference
                // are all written within this one operation before it is committed.
                AddNewLinkAndInverseLink(hostContext, id, relation, links, target, index);
                operation.Commit();
            }

            return index;
        }

        //----------------------------------------------------------------------------
        // RemoveLink(Target)
        //----------------------------------------------------------------------------
        public static bool RemoveLink(HostContext hostContext, LocalObjectId id, RelationInfo relation, 
            Links links, MicroObject target)
        {
            // Unlike the index overload, this one validates the target and returns false instead
            // of throwing when the target is not linked.
            CheckCrossRelation(relation);
            CheckLinkTarget(target);

            Link link = hostContext.MakeLink(target.Host, target.LocalId);
            if (link.IsValid)
            {
                int index = links.IndexOf(link);
                if (index >= 0)
                {
                    using (LivePool.Operation operation = new(hostContext.LivePool))
                    {
                        // ClearLink runs before the local removal, updating the inverse side and
                        // releasing the host reference while the link value is still at hand.
                        ClearLink(hostContext, id, relation, link);
                        links.RemoveAt(index);
                        links.Write(hostContext);
                        operation.Commit();
                    }
                    return true;
                }
            }
            return false;
        }

        //----------------------------------------------------------------------------
        // RemoveLink(Index)
        //----------------------------------------------------------------------------
        public static void RemoveLink(HostContext hostContext, LocalObjectId id, RelationInfo relation, 
            Links links, int index)
        {
            // Performs no target check; SetLink calls it inside its own operation, so in that case
            // the operations are nested.
            CheckCrossRelation(relation);

            using (LivePool.Operation operation = new(hostContext.LivePool))
            {
                Link link = links.GetAt(index);
                ClearLink(hostContext, id, relation, link);
                links.RemoveAt(index);
                links.Write(hostContext);
                operation.Commit();
            }
        }

        //----------------------------------------------------------------------------
        // RemoveLinks
        //----------------------------------------------------------------------------
        public static void RemoveLinks(HostContext hostContext, LocalObjectId id, RelationInfo relation,
            Links links)
        {
            CheckCrossRelation(relation);

            // Each link's inverse and host reference is cleared one by one, then the list is
            // emptied and written once: n links cost n ClearLink calls and one write.
            using (LivePool.Operation operation = new(hostContext.LivePool))
            {
                for (int i = 0; i < links.Count; i++)
                {
                    Link link = links.GetAt(i);
                    ClearLink(hostContext, id, relation, link);
                }
                links.Clear();
                links.Write(hostContext);
                operation.Commit();
            }
        }

        //----------------------------------------------------------------------------
        // SetLink
        //----------------------------------------------------------------------------
        public static void SetLink(HostContext hostContext, LocalObjectId id, RelationInfo relation,
            Links links, MicroObject target, int index)
        {
            // The duplicate check runs before the range check. Example with links [A, B, C]:
            // setting index 1 to A throws because A sits at 0, setting index 1 to B removes and
            // re-adds B at 1, and setting index 3 to a new object throws
            // ArgumentOutOfRangeException.
            int existingIndex = CheckLink(hostContext, id, relation, links, target);
            if (existingIndex >= 0 && existingIndex != index)
            {
                throw new ArgumentException(String.Format("Relation '{0}': Object '{1}' is already linked at index '{2}'",
                    relation.Name, target, existingIndex));
            }

            if (index < 0 || index >= links.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            using (LivePool.Operation operation = new(hostContext.LivePool))
            {
                // Removing first lowers the count, so the cardinality check inside
                // AddNewLinkAndInverseLink leaves room for the replacement: with cardinality 1 and
                // one link, removal leaves 0, and 0 >= 1 is false, so the new link is accepted.
                RemoveLink(hostContext, id, relation, links, index);
                AddNewLinkAndInverseLink(hostContext, id, relation, links, target, index);
                operation.Commit();
            }
        }

        //----------------------------------------------------------------------------
        // ClearLink
        //----------------------------------------------------------------------------
        public static void ClearLink(HostContext hostContext, LocalObjectId id, RelationInfo relation, 
            Link link)
        {
            // The back link is removed only when the other host resolves and the relation has an
            // inverse; that back link must exist there, otherwise the data is reported as
            // corrupted. Afterwards the target side drops its reference to this host and this side
            // drops the handle stored in the link.
            Host linkedHost = hostContext.ResolveHostHandle(link.HostHandle);
            if (linkedHost != null && relation.Inverse != null)
            {
                using (HostContext linkedHostContext = new(linkedHost))
                {
                    int handle = linkedHostContext.GetHostHandle(hostContext.Host);
                    Links links = linkedHostContext.ReadLinks(link.Id, relation.Inverse, false);
                    // On the target side the back link is matched by that host's handle for this
                    // host plus the source id.
                    int index = links.IndexOf(new Link(handle, id));
                    if (index < 0)
                    {
                        throw new Automation.Basics.DataCorruptedException(
                            String.Format("Inconsistent inverse link at '{0}', relation '{1}'",
                            new GlobalRef(hostContext.Host.CoreObject, id), relation.Name));
                    }
                    links.RemoveAt(index);
                    links.Write(linkedHostContext);
                    linkedHostContext.RemoveHostRef(handle, true);
                }
            }
            hostContext.RemoveHostRef(link.HostHandle, linkedHost != null);
        }

        //----------------------------------------------------------------------------
        // RemoveAggregatingLink
        //----------------------------------------------------------------------------
        public static void RemoveAggregatingLink(HostContext hostContext, LocalObjectId childId, TypeInfo childType)
        {
            // The parent comes from GetParentId, then only aggregation relations of the parent's
            // type whose target type accepts the child type are searched; the first one holding
            // the child loses that link. The link is matched as a plain Link(childId), with no
            // inverse or host reference handling. Reaching the end without a match means parent
            // and child disagree, reported as corrupted data.
            LocalObjectId parentId = GetParentId(hostContext.Host, childId);
            TypeInfo localHostType = hostContext.Host.HostType.ResolveHostedOrHostTypeId(parentId.TypeId);
            foreach (RelationInfo relation in localHostType.Relations)
            {
                if (relation.Kind == MicroRelationKind.Aggregation &&
                    childType.IsTypeOf(relation.TargetType.Id))
                {
                    Links links = hostContext.ReadLinks(parentId, relation, false);
                    int index = links.IndexOf(new Link(childId));
                    if (index >= 0)
                    {
                        links.RemoveAt(index);
                        links.Write(hostContext);
                        return;
                    }
                }
            }
            throw new Automation.Basics.DataCorruptedException(
                String.Format("Child link '{0}' not found at '{1}'", childId, 
                new GlobalRef(hostContext.Host.CoreObject, parentId)));
        }

        //----------------------------------------------------------------------------
        // RearrangeLinks
        //----------------------------------------------------------------------------
        public static bool RearrangeLinks(HostContext hostContext, Links links,
            IList<int> fromIndices, int toIndex, bool toEffective)
        {
            // CalculateRearrange decides which indices move and where; a move with no effect
            // returns false without touching storage or opening an operation.
            CollectionRearrangeInfo info =
                CollectionTools.CalculateRearrange(links.Count, fromIndices, toIndex, toEffective, true);
            if (info.NoEffect)
            {
                return false;
            }

            using (LivePool.Operation operation = new(hostContext.LivePool))
            {
                // Get Links to move
                Link[] movedLinks = new Link[info.SourceIndices.Count];
                // Moved links are captured in the order of SourceIndices before any removal
                // changes positions.
                for (int i = 0; i < movedLinks.Length; i++)
                {
                    movedLinks[i] = links.GetAt(info.SourceIndices[i]);
                }

                // Remove Links from current positions (remove highest indices first to not affect lower indices)
                if (movedLinks.Length == links.Count)
                {
                    // When every link moves, one Clear replaces a removal per link.
                    links.Clear();
                }
                else
                {
                    // Note: Available .NET functions, e.g. 
                    // List<T>.RemoveAll(Predicate<L>), are not efficient enough for large collections.
                    for (int i = info.SortedSourceIndices.Count - 1; i >= 0; i--)
                    {
                        links.RemoveAt(info.SortedSourceIndices[i]);
                    }
                }

                // Insert at destination position (lowest indices first for intuitive resulting order)
                for (int i = 0; i < movedLinks.Length; i++)
                {
                    // Example: with destination 1 and moved links [X, Y], X goes to index 1 and Y
                    // to 2, so the moved block keeps its captured order.
                    links.Insert(info.DestinationIndex + i, movedLinks[i]);
                }
                links.Write(hostContext);
                operation.Commit();
            }
            return true;
        }

        //----------------------------------------------------------------------------
        // GetInsertIndex
        //----------------------------------------------------------------------------
        public static int GetInsertIndex(int index, Links links)
        {
            // Example with 4 links: -1 gives 4 (append), 4 gives 4, 2 gives 2, and 5 throws.
            if (index < 0)
            {
                return links.Count; // defaults to all positions valid (negative value allowed)
            }
            if (index > links.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return index;
        }

        //----------------------------------------------------------------------------
        // CheckCrossRelation
        //----------------------------------------------------------------------------
        public static void CheckCrossRelation(RelationInfo relation)
        {
            // Every edit path of a LinkCollection (insert, set, remove, remove at, clear) passes
            // through this check, so those views cannot change parent or aggregation relations.
            if (relation.Kind == MicroRelationKind.Parent || relation.Kind == MicroRelationKind.Aggregation)
            {
                throw new ArgumentException(String.Format("Relation '{0}': Cannot modify parent/aggregation links", 
                    relation.Name));
            }
        }

        //----------------------------------------------------------------------------
        // CheckAggregation
        //----------------------------------------------------------------------------
        public static void CheckAggregation(RelationInfo relation)
        {
            if (relation.Kind != MicroRelationKind.Aggregation)
            {
                throw new ArgumentException(String.Format("Relation '{0}' is not of kind 'aggregation'",
                    relation.Name));
            }
        }

        //----------------------------------------------------------------------------
        // CheckAggregation
        //----------------------------------------------------------------------------
        public static void CheckAggregation(RelationInfo relation, TypeInfo childType)
        {
            // Checks run in order: relation kind, type compatibility, then that the child type is
            // not abstract; the first failure throws.
            CheckAggregation(relation);
            CheckTargetType(relation, childType);
            if (childType.IsAbstract)
            {
                throw new ArgumentException(String.Format("Cannot create instance of abstract type '{0}'",
                    childType.FullName));
            }
        }

        //----------------------------------------------------------------------------
        // CheckTargetType
        //----------------------------------------------------------------------------
        public static void CheckTargetType(RelationInfo relation, TypeInfo targetType)
        {
            if (!targetType.IsTypeOf(relation.TargetType.Id))
            {
                throw new ArgumentException(String.Format("Relation '{0}': Cannot add object of incompatible type '{1}'",
                        relation.Name, targetType.FullName));
            }
        }

        //----------------------------------------------------------------------------
        // CheckCardinality
        //----------------------------------------------------------------------------
        public static void CheckCardinality(RelationInfo relation, Links links)
        {
            // A negative cardinality means unbounded. The count is tested before adding, so with
            // cardinality 2 a list of 1 passes and a list of 2 throws.
            if (relation.Cardinality >= 0 && links.Count >= relation.Cardinality)
            {
                throw new InvalidOperationException(String.Format("Relation '{0}': Cardinality violation",
                    relation.Name));
            }
        }

        //----------------------------------------------------------------------------
        // CheckCardinalityOne
        //----------------------------------------------------------------------------
        public static void CheckCardinalityOne(RelationInfo relation)
        {
            if (relation.Cardinality != 1)
            {
                throw new ArgumentException(String.Format("Relation '{0}' does not have cardinality 1",
                    relation.Name));
            }
        }

        //----------------------------------------------------------------------------
        // CheckLinkTarget
        //----------------------------------------------------------------------------
        public static void CheckLinkTarget(MicroObject target)
        {
            // Null and deleted targets are rejected before any link is built, so later steps can
            // read the target's host and id.
            if (target == null)
            {
                throw new ArgumentException("Link target cannot be null");
            }
            if (target.IsDeleted)
            {
                throw new ArgumentException(String.Format("Link target cannot be deleted object '{0}'", target));
            }
        }

        //----------------------------------------------------------------------------
        // AddNewLinkAndInverseLink
        // LinkCollection.Read/Write remains completely unperturbed by inverseness.
        //----------------------------------------------------------------------------
        public static void AddNewLinkAndInverseLink(HostContext hostContext, LocalObjectId id, 
            RelationInfo relation, Links links, MicroObject target, int index)
        {
            // The forward cardinality is checked before anything is written, and the inverse link
            // is added next, so a cardinality failure on either side throws before the forward
            // list changes. The forward link stores a host handle obtained from AddHostRef rather
            // than the host itself.
            CheckCardinality(relation, links);

            // Set also inverse link if possible
            AddNewInverseLink(hostContext.Host, id, relation, target.Host, target.LocalId);

            // Set Link in relation
            links.BeginWrite(hostContext);
            int handle = hostContext.AddHostRef(target.Host.CoreObject);
            links.Insert(index, new Link(handle, target.LocalId));
            links.Write(hostContext);
        }

        //----------------------------------------------------------------------------
        // AddNewInverseLink
        //----------------------------------------------------------------------------
        public static void AddNewInverseLink(Host host, LocalObjectId id, RelationInfo relation,
            Host targetHost, LocalObjectId targetId)
        {
            RelationInfo inverseRelation = relation.Inverse;
            if (inverseRelation != null)
            {
                using (HostContext hostContext = new(targetHost))
                {
                    // The inverse link is always appended at the end of the target's list,
                    // whatever index the forward link gets.
                    Links links = hostContext.ReadLinks(targetId, inverseRelation, true);
                    CheckCardinality(inverseRelation, links);
                    links.BeginWrite(hostContext);
                    int handle = hostContext.AddHostRef(host.CoreObject);
                    links.Insert(links.Count, new Link(handle, id));
                    links.Write(hostContext);
                }
            }
        }

        //----------------------------------------------------------------------------
        // CheckLink
        //----------------------------------------------------------------------------
        private static int CheckLink(HostContext hostContext, LocalObjectId id, RelationInfo relation, 
            Links links, MicroObject target)
        {
            // Relation kind and target are always checked. An existing link returns its index
            // before the type and self-link checks, which apply only to new links; -1 means a new
            // link that passed every check.
            CheckCrossRelation(relation);
            CheckLinkTarget(target);

            // Establish link and check existence
            Link link = hostContext.MakeLink(target.Host, target.LocalId);
            if (link.IsValid)
            {
                int existingIndex = links.IndexOf(link);
                if (existingIndex >= 0)
                {
                    return existingIndex; // link already exists (caller may throw exception)
                }
            }

            // Check for type incompatibility
            CheckTargetType(relation, target.Type);

            // Check for object introspective relation
            if (target.GlobalRef == new GlobalRef(hostContext.Host.CoreObject, id))
            {
                throw new ArgumentException("Object cannot link itself");
            }

            return -1;
        }
    }
}
