/*
 * Collects micro objects to delete, grouped by host, and deletes them in one live-pool operation
 * on Run. An object whose local ID is a host ID marks its whole host, stored as a null list. That
 * replaces any objects already collected for the host and makes later ones of that host ignored.
 * Other objects are unlinked from their aggregating parent and then deleted with everything they
 * aggregate.
 */
using System.Collections.Generic;

namespace Siemens.Automation.MicroFrame
{
    internal sealed class DeleteAgent
    {
        private readonly MicroContext m_Context;
        /// <summary>
        /// Per host, the objects to delete, or null when the whole host core object is deleted.
        /// </summary>
        private readonly Dictionary<Host, List<MicroObject>> m_Objects;

        public DeleteAgent(MicroContext context)
        {
            m_Context = context;
            m_Objects = new Dictionary<Host, List<MicroObject>>();
        }

        public void Add(MicroObject microObject)
        {
            m_Context.CheckContext(microObject.Context);

            // Objects already deleted are skipped.
            if (!microObject.IsDeleted)
            {
                var id = microObject.LocalId;
                if (id.IsHostId)
                    // will delete entire host
                    m_Objects[microObject.Host] = null;
                else
                {
                    if (!m_Objects.TryGetValue(microObject.Host, out var list))
                    {
                        list = new List<MicroObject>();
                        m_Objects.Add(microObject.Host, list);
                    }
                    // A null list means the whole host is already marked, so the object needs no
                    // own entry.
                    if (list != null)
                        list.Add(microObject);
                }
            }
        }

        public void Run()
        {
            // run operation on live pool
            using (var operation = new LivePool.Operation(m_Context.LivePool))
            {
                foreach (var hostObjects in m_Objects)
                {
                    if (hostObjects.Value == null)
                        hostObjects.Key.CoreObject.Delete();
                    else
                    {
                        // All roots of this host are collected before any deletion, so IsDeleted
                        // can recognise link targets inside any root deleted in this run, whatever
                        // the order.
                        var deleteIds = new HashSet<LocalObjectId>();
                        foreach (var o in hostObjects.Value) deleteIds.Add(o.LocalId);
                        using (var hostContext = new HostContext(hostObjects.Key))
                            foreach (var microObject in hostObjects.Value)
                            {
                                // The link from the aggregating parent is removed before the
                                // object's own data and subtree are cleared.
                                LinkHelper.RemoveAggregatingLink(hostContext, microObject.LocalId, microObject.Type);
                                Delete(hostContext, microObject.LocalId, deleteIds);
                            }
                    }
                }

                operation.Commit();
            }
        }

        /// <summary>
        /// Clears one object and, recursively, everything it aggregates. The steps are: attribute
        /// data is set to null, then each aggregated child is deleted and the aggregation link list
        /// is emptied. Global links are cleared through LinkHelper.ClearLink, except links to
        /// objects deleted in the same batch. Last, the parent link is removed by writing an empty
        /// list at the object expando.
        /// </summary>
        public static void Delete(HostContext hostContext, LocalObjectId id, HashSet<LocalObjectId> rootIds)
        {
            var typeInfo = hostContext.Host.HostType.ResolveHostedTypeId(id.TypeId);

            // clear object expando
            var objectExpando = Encoder.GetObjectExpando(id);
            hostContext.Host.WriteAttributeData(objectExpando, null);

            // clear attribute sets
            foreach (var attributeSetInfo in typeInfo.AttributeSets)
            {
                var attributeSetExpando = Encoder.GetAttributeSetExpando(id, attributeSetInfo.Id);
                hostContext.Host.WriteAttributeData(attributeSetExpando, null);
            }

            // recursive call and cleanup of all aggregated objects
            foreach (var relationInfo in typeInfo.Relations)
            {
                switch (relationInfo.Kind)
                {
                    case MicroRelationKind.Aggregation:
                    {
                        // read links
                        var links = hostContext.ReadLinks(id, relationInfo, false);
                        // iterate links and delete objects
                        for (var pos = 0; pos < links.Count; pos++)
                        {
                            var link = links.GetAt(pos);
                            // Each aggregation link is checked before the child is deleted
                            // recursively.
                            link.CheckAggregation();
                            Delete(hostContext, link.Id, rootIds);
                        }
                            
                        links.Clear();
                        links.Write(hostContext);
                        break;
                    }
                    case MicroRelationKind.Global:
                    case MicroRelationKind.GlobalLocal:
                    {
                        // read links
                        var links = hostContext.ReadLinks(id, relationInfo, false);
                        // iterate links and clear them
                        for (var pos = 0; pos < links.Count; pos++)
                        {
                            // Only local links can point into rootIds, which hold IDs of this
                            // host; links to other hosts are always cleared through
                            // LinkHelper.ClearLink.
                            var link = links.GetAt(pos);
                            // check whether the target object is deleted too
                            if (!(link.IsLocal && IsDeleted(hostContext.Host, link.Id, rootIds)))
                                LinkHelper.ClearLink(hostContext, id, relationInfo, link);
                        }

                        links.Clear();
                        links.Write(hostContext);
                        break;
                    }
                }
            }

            // remove parent link
            var parentLinks = new LocalLinks(objectExpando);
            // An empty LocalLinks written at the object expando removes the parent link stored
            // there by CopyAggregation.
            parentLinks.Write(hostContext);
        }

        /// <summary>
        /// Walks up from id. It returns true when it meets InvalidId or any ID in rootIds, and
        /// false once it reaches the host ID. For example, with root R aggregating C aggregating G,
        /// G steps to C, then to R, which is in rootIds, so G counts as deleted.
        /// </summary>
        private static bool IsDeleted(Host host, LocalObjectId id, HashSet<LocalObjectId> rootIds)
        {
            // walk up the object hierarchy until the host ID is reached or some ID is still alive
            while (!id.IsHostId)
            {
                // check whether ID is equal to, or aggregated by, any object in rootIds
                if (id == LocalObjectId.InvalidId || rootIds.Contains(id))
                    return true;

                // move up the object hierarchy
                id = LinkHelper.GetParentId(host, id);
            }

            // has started with host, is considered alive
            return false;
        }
    }
}
