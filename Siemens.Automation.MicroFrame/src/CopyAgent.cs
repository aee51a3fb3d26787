/*
 * Copies the source objects of a batch of copy jobs under each job's target parent, inside one
 * live-pool operation that is committed only after every job has run. Jobs whose relation carries
 * a core relation are copied as whole hosts through the core copy machinery. The others are copied
 * object by object between hosts: first every aggregation tree, then, unless only aggregations are
 * requested, the global links of the copies. Two maps built during the run connect sources to
 * copies, one for copied hosts and one for copied micro objects. GetCopy reads both maps after
 * Run.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Collections.Generic;
using Action = Siemens.Automation.ObjectFrame.Meta.Action;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.MicroFrame
{
    internal sealed class CopyAgent
    {
        private readonly MicroContext m_Context;
        private readonly MicroCopyParams m_Params;
        /// <summary>
        /// Filled by SplitJobs with the jobs whose relation has a CoreRelation; these are copied as
        /// whole hosts.
        /// </summary>
        private List<MicroCopyParams.Job> m_CoreJobs;
        /// <summary>
        /// Filled by SplitJobs with the jobs whose relation has no CoreRelation; these are copied
        /// object by object inside hosts.
        /// </summary>
        private List<MicroCopyParams.Job> m_MicroJobs;
        /// <summary>
        /// Maps a source host's core object to the core object of its copy; created in Run only
        /// when there is at least one core job.
        /// </summary>
        private Dictionary<ICoreObject, ICoreObject> m_CoreLookup;
        /// <summary>
        /// Maps the GlobalRef of every object copied by CopyAggregation to the GlobalRef of its
        /// copy; created in Run only when there is at least one micro job.
        /// </summary>
        private PEDictionary<GlobalRef, GlobalRef> m_MicroLookup;

        public CopyAgent(MicroContext context, MicroCopyParams copyParams)
        {
            m_Context = context;
            m_Params = copyParams;
        }

        /// <summary>
        /// All writes happen inside one LivePool.Operation, and Commit is reached only if no step
        /// throws; a validation error in CheckCoreJobs or CheckMicroJobs therefore leaves nothing
        /// committed.
        /// </summary>
        public void Run()
        {
            // run operation on live pool
            using (var operation = new LivePool.Operation(m_Context.LivePool))
            {
                SplitJobs();

                // core copy objects
                if (m_CoreJobs.Count > 0)
                {
                    // check source objects
                    var sourceObjectCount = CheckCoreJobs();
                    // The capacity is a guess of ten map entries per source; for example, 3 source
                    // hosts presize the dictionary for 30 entries.
                    m_CoreLookup = new Dictionary<ICoreObject, ICoreObject>(sourceObjectCount * 10);
                    var lookupObjects = new HashSet<ICoreObject>();
                    var lookupContainer = new CoreCopyLookupContainer();
                    // Hosts linked from micro sources and hosts named by the optional lookup
                    // container are registered before any core copy runs, so that their copies can
                    // be read back afterwards in CoreCopy.
                    InitCoreLookupObjects(lookupObjects, lookupContainer);
                    foreach (var job in m_CoreJobs)
                        CoreCopy(job, lookupObjects, lookupContainer);
                }

                // Micro jobs run after core jobs, so m_CoreLookup already holds the copied hosts
                // when CopyCrossLinks redirects links into them.
                if (m_MicroJobs.Count > 0)
                {
                    // check source objects
                    var sourceCount = CheckMicroJobs();
                    m_MicroLookup = new PEDictionary<GlobalRef, GlobalRef>(sourceCount * 10);
                    // The aggregations of all jobs are copied before any cross link, so that
                    // m_MicroLookup holds every copied object when links between copies are
                    // rewritten.
                    foreach (var job in m_MicroJobs)
                        CopyAggregation(job);
                    if (!m_Params.AggregationOnly)
                        foreach (var job in m_MicroJobs)
                            CopyCrossLinks(job);
                }

                operation.Commit();
            }
        }

        /// <summary>
        /// Resolves a source reference to its copy in two steps. The first step looks for an object
        /// copied by CopyAggregation. Failing that, it looks for the same local ID inside the copy
        /// of its host made by a core job. It returns InvalidId when neither applies.
        /// </summary>
        public GlobalRef GetCopy(GlobalRef sourceRef)
        {
            // get aggregated copy
            var targetRef = Tools.GetValue(m_MicroLookup, sourceRef);
            if (targetRef != GlobalRef.InvalidId)
                // aggregated object
                return targetRef;

            // map host ID
            var lookupHost = Tools.GetValue(m_CoreLookup, sourceRef.Host);
            if (lookupHost != null)
                // remaining reference needs no copy
                return new GlobalRef(lookupHost, sourceRef.LocalId);

            return GlobalRef.InvalidId;
        }

        /// <summary>
        /// Also checks each job's parent against this agent's context, so a job from a foreign
        /// context throws before anything is copied.
        /// </summary>
        private void SplitJobs()
        {
            m_CoreJobs = new List<MicroCopyParams.Job>();
            m_MicroJobs = new List<MicroCopyParams.Job>();

            foreach (var job in m_Params.Jobs)
            {
                m_Context.CheckContext(job.Parent.Context);
                if (job.Relation.CoreRelation != null)
                    m_CoreJobs.Add(job);
                else
                    m_MicroJobs.Add(job);
            }
        }

        /// <summary>
        /// Each source of a core job must be a whole host (its local ID is a host ID). Returns the
        /// number of sources across all core jobs, duplicates included, for sizing m_CoreLookup.
        /// </summary>
        private int CheckCoreJobs()
        {
            var sourceCount = 0;
            foreach (var job in m_CoreJobs)
            foreach (var source in job.Sources)
            {
                // require host ID
                if (!source.LocalId.IsHostId)
                    throw new ArgumentException(string.Format("Source object '{0}' is incompatible with relation '{1}' of '{2}'", source, job.Relation.Name, job.Parent));

                sourceCount++;
            }

            return sourceCount;
        }

        /// <summary>
        /// Validates all micro jobs before anything is written. No source may be deleted or
        /// included twice. Each source's type must fit the job's aggregation relation. No source
        /// may lie inside another source's aggregation tree. No target parent may be deleted or lie
        /// inside, or be, a source. Returns the number of distinct sources.
        /// </summary>
        private int CheckMicroJobs()
        {
            var sourceRefs = new HashSet<GlobalRef>();
            // first loop: detect duplicate sources
            foreach (var job in m_MicroJobs)
            foreach (var source in job.Sources)
            {
                // check deleted status
                if (source.IsDeleted)
                    throw new InvalidOperationException(string.Format("Source object '{0}' is deleted", source));

                // check aggregation kind
                LinkHelper.CheckAggregation(job.Relation, source.Type);

                // Sources are keyed by host core object plus local ID, so the same object reached
                // through two jobs counts as a duplicate.
                if (!sourceRefs.Add(new GlobalRef(source.Host.CoreObject, source.LocalId)))
                    throw new ArgumentException(string.Format("Source object '{0}' is included more than once", source));
            }

            // second loop: check aggregations
            foreach (var job in m_MicroJobs)
            foreach (var source in job.Sources)
                // check whether source is aggregated by another source
                if (IsAggregated(source.Host, source.LocalId, sourceRefs, false))
                    throw new ArgumentException(string.Format("Source object '{0}' is aggregated by another source object", source));

            // Passing selfTest true here makes a target that is itself a source count as
            // aggregated, unlike the source check above.
            foreach (var job in m_MicroJobs)
            {
                // check deleted status
                if (job.Parent.IsDeleted)
                    throw new InvalidOperationException(string.Format("Target object '{0}' is deleted", job.Parent));

                // check whether target is aggregated by any source
                if (IsAggregated(job.Parent.Host, job.Parent.LocalId, sourceRefs, true))
                    throw new ArgumentException(string.Format("Target object '{0}' is aggregated by a source object", job.Parent));
            }

            return sourceRefs.Count;
        }

        /// <summary>
        /// Walks from id up the parent chain via LinkHelper.GetParentId until InvalidId. At each
        /// step it tests the current ID against parents. With selfTest false the starting ID itself
        /// is skipped, so a source does not collide with its own entry in the set. For example,
        /// source B whose parent A is also a source: B is skipped, A is found, so the result is
        /// true.
        /// </summary>
        private static bool IsAggregated(Host host, LocalObjectId id, HashSet<GlobalRef> parents, bool selfTest)
        {
            // check whether id is equal to, or aggregated by, any object in parents
            for (var currentId = id; currentId != LocalObjectId.InvalidId; currentId = LinkHelper.GetParentId(host, currentId))
            {
                if (selfTest && parents.Contains(new GlobalRef(host.CoreObject, currentId)))
                    // self-test failed
                    return true;
                // From the second step on, every ancestor is tested regardless of the caller's
                // flag.
                selfTest = true;
            }

            // no collision
            return false;
        }

        /// <summary>
        /// Copies each source tree of the job under the parent's relation and inserts the root
        /// links at job.Index, or appends them when it is negative, in source order. The ID count
        /// array is read once, threaded through every recursive copy, and written once at the end,
        /// so all IDs generated for this target host come from one counter.
        /// </summary>
        private void CopyAggregation(MicroCopyParams.Job job)
        {
            using (var targetContext = new HostContext(job.Parent.Host))
            {
                // load ID count array
                var idCountData = targetContext.Host.ReadIdCountData();

                var relation = job.Relation;
                // Existing links are needed for the cardinality check. A negative cardinality
                // means no limit; otherwise, for example, cardinality 3 with 2 existing links and
                // 2 sources gives 4 > 3 and throws.
                var targetLinks = targetContext.ReadLinks(job.Parent.LocalId, relation, true);

                // check cardinality
                if (relation.Cardinality >= 0 && targetLinks.Count + job.Sources.Count > relation.Cardinality)
                    throw new MicroCopyException(string.Format("Relation '{0}' of '{1}': Cardinality violation", relation.Name, job.Parent));

                // determine target index (-1 means append)
                var targetIndex = job.Index;
                // Example: with 2 existing links, index 1 and sources S1, S2, the copies are
                // inserted at 1 and 2 and the former second link moves to 3; with index -1 they
                // land at 2 and 3.
                if (targetIndex < 0)
                    targetIndex = targetLinks.Count;
                else if (targetIndex > targetLinks.Count)
                    throw new MicroCopyException(string.Format("Relation '{0}' of '{1}': Link index is out of range", relation.Name, job.Parent));

                // perform copy(ies)
                foreach (var source in job.Sources)
                {
                    using (var sourceContext = new HostContext(source.Host))
                    {
                        // do recursive copy of the source and all of its aggregated sub objects
                        var targetId = CopyAggregation(sourceContext, source.LocalId, targetContext, job.Parent.LocalId, ref idCountData);

                        // insert link to root (link index MUST BE set such that the full order is maintained)
                        targetLinks.Insert(targetIndex++, new Link(targetId));
                    }
                }

                // save links
                targetLinks.Write(targetContext);

                // save ID count array
                targetContext.Host.WriteIdCountData(idCountData);

            }
        }

        /// <summary>
        /// Recursively copies one object and its aggregated sub-objects into the target host and
        /// returns the new local ID. The steps are: choose a target ID, register it in
        /// m_MicroLookup, then write the parent link, the object attributes and the attribute sets.
        /// Finally it recurses into each aggregation relation in link order. Cross links are not
        /// copied here; CopyCrossLinks relies on the registrations made in this method.
        /// </summary>
        private LocalObjectId CopyAggregation(HostContext sourceContext, LocalObjectId sourceId, HostContext targetContext, LocalObjectId targetParentId, ref CoreArrayInt32 idCountData)
        {
            var sourceTypeInfo = sourceContext.Host.HostType.ResolveHostedTypeId(sourceId.TypeId);
            // resolve target type
            var targetTypeInfo = targetContext.Host.HostType.ResolveObjectTypeId(sourceTypeInfo.Id).Key;

            LocalObjectId targetId;
            // In a merge copy of a type with explicit IDs, the source's local ID is kept. This
            // requires the local type ID to be the same in both host types, otherwise the copy
            // throws.
            if (m_Params.MergeCopy && sourceTypeInfo.SupportsExplicitIds)
            {
                // use same virtual ID
                if (sourceId.TypeId != targetTypeInfo)
                    throw new MicroCopyException(string.Format("Cannot preserve local object IDs because local type IDs are different for type '{0}'", sourceTypeInfo.FullName));
                // The generated ID is based on the source ID, and idCountData is passed by
                // reference so the counters it advances persist for the caller to write.
                targetId = targetContext.Host.GenerateLocalObjectId(ref idCountData, sourceId);
            }
            else
            {
                // generate new virtual ID
                targetId = targetContext.Host.GenerateLocalObjectId(ref idCountData, new LocalObjectId(targetTypeInfo.Bits, 0));
            }

            // register target ID in lookup against source ID
            m_MicroLookup.Add(new GlobalRef(sourceContext.Host.CoreObject, sourceId), new GlobalRef(targetContext.Host.CoreObject, targetId));

            // For types that support virtual instances, the parent link and attribute data are
            // copied only when the source has relation data at its object expando; aggregated
            // relations are still walked either way.
            var sourceObjectExpando = Encoder.GetObjectExpando(sourceId);
            // check whether there is something to copy
            if (!sourceTypeInfo.SupportsVirtualInstances || sourceContext.Host.ReadRelationData(sourceObjectExpando) != null)
            {
                // create target object expando
                var targetObjectExpando = Encoder.GetObjectExpando(targetId);

                // copy parent link
                var parentLinks = new LocalLinks(targetObjectExpando);
                // The parent link is stored under the object expando itself; DeleteAgent.Delete
                // removes it by writing an empty LocalLinks at the same expando.
                parentLinks.Insert(0, new Link(targetParentId));
                parentLinks.Write(targetContext);

                // copy object attributes
                var objectAttributeData = sourceContext.Host.ReadAttributeData(sourceObjectExpando);
                if (objectAttributeData != null)
                    targetContext.Host.WriteAttributeData(targetObjectExpando, objectAttributeData);

                // copy attribute sets
                foreach (var attributeSetInfo in sourceTypeInfo.AttributeSets)
                {
                    // Attribute sets are stored per object under their own expando and copied only
                    // where the source has data.
                    var sourceAttributeSetExpando = Encoder.GetAttributeSetExpando(sourceId, attributeSetInfo.Id);
                    var attributeSetData = sourceContext.Host.ReadAttributeData(sourceAttributeSetExpando);
                    if (attributeSetData != null)
                    {
                        var targetAttributeSetExpando = Encoder.GetAttributeSetExpando(targetId, attributeSetInfo.Id);
                        targetContext.Host.WriteAttributeData(targetAttributeSetExpando, attributeSetData);
                    }
                }
            }

            // copy aggregated objects
            foreach (var relationInfo in sourceTypeInfo.Relations)
            {
                // check whether the relation is an aggregation
                if (relationInfo.Kind != MicroRelationKind.Aggregation)
                    continue;

                // Dead links are dropped on read, so only live children are copied.
                var links = sourceContext.ReadLinks(sourceId, relationInfo, true);
                if (links.Count > 0)
                {
                    // create target links expando
                    var targetLinksExpando = Encoder.GetRelationExpando(targetId, relationInfo.Id);
                    // Child links are rebuilt at the same positions, so the copy keeps the
                    // source's child order.
                    var aggregatedLinks = new LocalLinks(targetLinksExpando, links.Count);

                    for (var pos = 0; pos < links.Count; pos++)
                    {
                        // copy aggregated objects recursively
                        var link = links.GetAt(pos);
                        // check aggregation link
                        link.CheckAggregation();

                        // get recursively copied object
                        var aggregatedId = CopyAggregation(sourceContext, link.Id, targetContext, targetId, ref idCountData);
                        // insert link
                        aggregatedLinks.Insert(pos, new Link(aggregatedId));
                    }
                    // save all links
                    aggregatedLinks.Write(targetContext);
                }
            }

            return targetId;
        }

        /// <summary>
        /// Second pass over each source tree, run only after every aggregation copy exists in
        /// m_MicroLookup.
        /// </summary>
        private void CopyCrossLinks(MicroCopyParams.Job job)
        {
            using (var targetContext = new HostContext(job.Parent.Host))
            {
                foreach (var source in job.Sources)
                    using (var sourceContext = new HostContext(source.Host))
                        CopyCrossLinks(sourceContext, source.LocalId, targetContext);
            }
        }

        /// <summary>
        /// Walks a copied source tree. For aggregation relations it only descends into the
        /// children. For Global and GlobalLocal relations it writes the copy's links, each pointing
        /// at the copy of the original target. A target copied in this run is found in
        /// m_MicroLookup. For Global relations, a target inside a host copied by a core job is
        /// reached through m_CoreLookup. Any other link is not carried over.
        /// </summary>
        private void CopyCrossLinks(HostContext sourceContext, LocalObjectId sourceId, HostContext targetContext)
        {
            var sourceTypeInfo = sourceContext.Host.HostType.ResolveHostedTypeId(sourceId.TypeId);

            // loop over relations
            foreach (var relationInfo in sourceTypeInfo.Relations)
            {
                switch (relationInfo.Kind)
                {
                    case MicroRelationKind.Aggregation:
                        {
                            // read links
                            var links = sourceContext.ReadLinks(sourceId, relationInfo, true);
                            // process aggregated objects
                            for (var pos = 0; pos < links.Count; pos++)
                            {
                                var link = links.GetAt(pos);
                                CopyCrossLinks(sourceContext, link.Id, targetContext);
                            }
                            break;
                        }
                    case MicroRelationKind.Global:
                    case MicroRelationKind.GlobalLocal:
                    {
                        var links = sourceContext.ReadLinks(sourceId, relationInfo, true);
                        // get target object ID
                        var targetSourceRef = new GlobalRef(sourceContext.Host.CoreObject, sourceId);
                        // Every object reached here was registered by CopyAggregation, so the key
                        // is present.
                        var targetId = m_MicroLookup[targetSourceRef].LocalId;
                        // copy links
                        if (links.Count > 0)
                        {
                            // create expando
                            var targetLinksExpando = Encoder.GetRelationExpando(targetId, relationInfo.Id);
                            // Local and global relations store their links in different formats,
                            // chosen from IsLocal as in HostContext.ReadLinks.
                            var targetLinks = relationInfo.IsLocal ?
                                (Links)new LocalLinks(targetLinksExpando, links.Count) :
                                new GlobalLinks(targetLinksExpando, links.Count);
                            // read links and append
                            for (var pos = 0; pos < links.Count; pos++)
                            {
                                var link = links.GetAt(pos);

                                // A link's host handle is resolved in the source host's context;
                                // handle 0 stands for the source host itself.
                                var sourceRef = sourceContext.LinkToGlobalRef(link);
                                var lookupRef = Tools.GetValue(m_MicroLookup, sourceRef);

                                // handle link creation for non copied dependant global link
                                if (lookupRef == GlobalRef.InvalidId
                                    && relationInfo.Kind == MicroRelationKind.Global)
                                {
                                    // For a Global relation whose target was not copied as a micro
                                    // object but whose host was copied by a core job, the link
                                    // points to the same local ID in the copied host. An inverse
                                    // link is also registered on that host.
                                    var lookupHost = Tools.GetValue(m_CoreLookup, sourceRef.Host);
                                    if (lookupHost != null)
                                    {
                                        lookupRef = new GlobalRef(lookupHost, sourceRef.LocalId);
                                        LinkHelper.AddNewInverseLink(
                                            targetContext.Host,
                                            targetId,
                                            relationInfo,
                                            targetContext.Host.Context.GetHost(lookupRef.Host, true),
                                            lookupRef.LocalId);
                                    }
                                }

                                if (lookupRef != GlobalRef.InvalidId)
                                {
                                    // AddHostRef adds the target host to the copy host's linked
                                    // hosts if needed, increments its reference count and returns
                                    // the handle stored in the link.
                                    var targetHostHandle = targetContext.AddHostRef(lookupRef.Host);
                                    targetLinks.Insert(targetLinks.Count, new Link(targetHostHandle, lookupRef.LocalId));
                                }
                            }
                            // save links if any
                            if (targetLinks.Count > 0)
                                targetLinks.Write(targetContext);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Collects the hosts whose copies must be looked up after core copies. These are the hosts
        /// linked from micro sources and the hosts of the caller's lookup container. Each is also
        /// registered with the core lookup container so that it can report their copies.
        /// </summary>
        private void InitCoreLookupObjects(HashSet<ICoreObject> lookupObjects, CoreCopyLookupContainer lookupContainer)
        {
            // handle micro jobs
            foreach (var job in m_MicroJobs)
                foreach (var source in job.Sources)
                    // handle linked core objects
                    using (var sourceLinkedHosts = source.Host.GetLinkedHosts())
                        foreach (ICoreObject linkedHost in sourceLinkedHosts)
                            if (linkedHost != null)
                            {
                                // add global ref host to lookup hosts
                                lookupObjects.Add(linkedHost);
                                lookupContainer.RegisterSource(linkedHost);
                            }
            // handle copy lookup container
            if (m_Params.CopyLookupContainer != null)
                foreach (var sourceRef in m_Params.CopyLookupContainer.SourceRefs)
                {
                    // add hosts to lookup hosts
                    lookupObjects.Add(sourceRef.Host);
                    lookupContainer.RegisterSource(sourceRef.Host);
                }
        }

        /// <summary>
        /// Runs one core copy per job: one CopyParams for the target host, using merge copy or
        /// explicit copy. The source hosts are added under the job's core relation and registered
        /// with the lookup container. After the copy, the new hosts are optionally repositioned and
        /// the host map is filled from the container.
        /// </summary>
        private void CoreCopy(MicroCopyParams.Job job, HashSet<ICoreObject> lookupObjects, CoreCopyLookupContainer lookupContainer)
        {
            var targetHost = job.Parent.Host.CoreObject;

            var copyParams = new CopyParams(targetHost)
            {
                Action = m_Params.MergeCopy ? Action.MergeCopy : Action.ExplicitCopy,
                CopyTransientObjects = true,
                CustomHandleObject = m_Params.CustomHandleObject
            };
            copyParams.SetCopyLookupContainer(lookupContainer);

            foreach (var source in job.Sources)
            {
                copyParams.Add(source.Host.CoreObject, job.Relation.CoreRelation);

                // register source to lookup
                lookupContainer.RegisterSource(source.Host.CoreObject);
            }

            ICoreObject[] newSources;
            // AggregationOnly selects the core call that copies only aggregations; otherwise the
            // full copy is used.
            if (m_Params.AggregationOnly)
                newSources = targetHost.Context.CopyObjectsAggregationOnly(copyParams);
            else
                newSources = targetHost.Context.CopyObjects(copyParams);

            // check index
            if (job.Index >= 0)
            {
                // With a non-negative index, the new links are removed and reinserted
                // consecutively from that index. For example, index 2 with three copies places
                // them at 2, 3 and 4 in copy order.
                var relationId = job.Relation.CoreRelation.Id;
                targetHost.RemoveLinks(relationId, newSources);
                var index = job.Index;
                foreach (var source in newSources)
                {
                    targetHost.InsertLink(relationId, source, index);
                    index++;
                }
            }

            // build host lookup
            foreach (var source in job.Sources)
                m_CoreLookup[source.Host.CoreObject] = lookupContainer.GetCopy(source.Host.CoreObject);
            // Each registered lookup host is added to the map only when the container reports a
            // copy of it.
            foreach (var lookupObject in lookupObjects)
            {
                var newObject = lookupContainer.GetCopy(lookupObject);
                if (newObject != null)
                    m_CoreLookup[lookupObject] = newObject;
            }
        }
    }
}
