/*
 * Wraps a Host for reading and writing links. A link names its target host by a handle: 0 is this
 * host itself, and handle n is slot n-1 of the host's linked-hosts collection. That collection is
 * loaded lazily and disposed with the context. A reference count per slot is kept as an integer
 * array in the relation data "#". AddHostRef and RemoveHostRef maintain these counts and reuse
 * slots whose count has fallen to zero.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.MicroFrame
{
    internal class HostContext : IDisposable
    {
        protected readonly Host m_Host;
        private ICoreObjectCollection m_LinkedHosts;

        public HostContext(Host host)
        {
            m_Host = host;
        }

        public virtual void Dispose()
        {
            if (m_LinkedHosts != null)
                m_LinkedHosts.Dispose();
        }

        public override string ToString()
        {
            return $"HostContext({m_Host.CoreObject})";
        }

        public Host Host => m_Host;

        public LivePool LivePool => m_Host.Context.LivePool;

        /// <summary>
        /// The relation's IsLocal flag chooses the link format. Reading may drop links whose target
        /// no longer exists.
        /// </summary>
        public Links ReadLinks(LocalObjectId id, RelationInfo relation, bool removeDeadLinks)
        {
            var relationExpando = Encoder.GetRelationExpando(id, relation.Id);
            Links result = relation.IsLocal ?
                (Links)new LocalLinks(relationExpando) :
                new GlobalLinks(relationExpando);
            result.Read(this, removeDeadLinks);
            return result;
        }

        /// <summary>
        /// Handle 0 always exists; for example, handle 3 exists only if slot 2 is within the
        /// collection and holds a non-null ID.
        /// </summary>
        public bool HostExists(int hostHandle)
        {
            if (hostHandle == 0)
                // implicit host reference
                return true;

            var index = hostHandle - 1;
            return (index < LinkedHosts.Count) && (LinkedHosts.GetIdAt(index) != ObjectId.Null);
        }

        /// <summary>
        /// Returns null when the handle's slot is out of range or empty.
        /// </summary>
        public Host ResolveHostHandle(int hostHandle)
        {
            if (hostHandle == 0)
                // assume implicit host reference
                return m_Host;
            
            // resolve program reference
            var index = hostHandle - 1;
            var hostObject = (index < LinkedHosts.Count) ? LinkedHosts[index] : null;
            return hostObject != null ? m_Host.Context.GetHost(hostObject, true) : null;
        }

        /// <summary>
        /// Returns -1 when the host is not linked; unlike AddHostRef it never adds a slot.
        /// </summary>
        public int GetHostHandle(Host host)
        {
            if (host.CoreObject == m_Host.CoreObject)
                // assume implicit host reference
                return 0;

            // search existing hosts
            var index = LinkedHosts.IndexOf(host.CoreObject);
            return index >= 0 ? (index + 1) : -1;
        }

        /// <summary>
        /// Yields a default Link when the host is not linked from this host.
        /// </summary>
        public Link MakeLink(Host host, LocalObjectId id)
        {
            // search reference
            var hostHandle = GetHostHandle(host);
            return (hostHandle >= 0) ? new Link(hostHandle, id) : new Link();
        }

        public MicroObject ResolveLink(Link link)
        {
            // resolve host reference
            var host = ResolveHostHandle(link.HostHandle);
            return (host != null) ? new MicroObject(host, link.Id) : null;
        }

        /// <summary>
        /// Returns InvalidId when the handle's slot is out of range or empty.
        /// </summary>
        public GlobalRef LinkToGlobalRef(Link link)
        {
            if (link.HostHandle == 0)
                return new GlobalRef(m_Host.CoreObject, link.Id);

            // resolve program reference
            var index = link.HostHandle - 1;
            var host = (index < LinkedHosts.Count) ? LinkedHosts[index] : null;
            return (host != null) ? new GlobalRef(host, link.Id) : GlobalRef.InvalidId;
        }

        /// <summary>
        /// With removeDeadLinks, unresolvable links are left out; otherwise InvalidId entries are
        /// kept, so positions match the links.
        /// </summary>
        public List<GlobalRef> LinksToGlobalRefs(Links links, bool removeDeadLinks)
        {
            var linkCount = links.Count;
            var refs = new List<GlobalRef>(linkCount);
            for (var pos = 0; pos < linkCount; pos++)
            {
                var link = links.GetAt(pos);
                var globalRef = LinkToGlobalRef(link);
                if (!(removeDeadLinks && (globalRef == GlobalRef.InvalidId)))
                    refs.Add(LinkToGlobalRef(link));
            }

            return refs;
        }

        /// <summary>
        /// Returns the handle for host, linking it first if needed, and increments that slot's
        /// count. Example: counts [2,0,1] and a new host; FindEmptyLinkIndex gives 1, slot 1 is set
        /// to the host, counts become [2,1,1], and handle 2 is returned.
        /// </summary>
        public int AddHostRef(ICoreObject host)
        {
            // check for my host
            if (host == m_Host.CoreObject)
                // never necessary
                return 0;

            // read ref count data
            var refCountData = (CoreArrayInt32)m_Host.ReadRelationData("#");

            // search host collection
            var index = LinkedHosts.IndexOf(host);
            if (index < 0)
            {
                // find empty link
                index = FindEmptyLinkIndex(refCountData);

                // extend host collection
                EnsureLinkIndex(LinkedHosts, index);

                // write new host link
                LinkedHosts[index] = host;
            }

            // extend ref count data
            if (refCountData == null)
                refCountData = new CoreArrayInt32(index + 1);
            // The count array is padded with zeros up to the chosen slot.
            while (refCountData.Count <= index)
                refCountData.Add(0);

            // increase ref count
            refCountData[index]++;

            // save ref count data
            m_Host.WriteRelationData("#", refCountData);

            return (index + 1);
        }

        /// <summary>
        /// Decrements the count for the handle and throws DataCorruptedException if no positive
        /// count exists. When a count reaches zero, trailing zero entries are trimmed, and the
        /// array is deleted when empty. Example: [2,1] with handle 2 becomes [2,0], then [2]. With
        /// removeLink the slot itself is removed in a low-level operation.
        /// </summary>
        public void RemoveHostRef(int hostHandle, bool removeLink)
        {
            if (hostHandle == 0)
                // never necessary
                return;

            // search host reference
            var index = hostHandle - 1;
            var refCountData = (CoreArrayInt32)m_Host.ReadRelationData("#");
            if ((refCountData == null) || (index >= refCountData.Count) || (refCountData[index] <= 0))
                throw new DataCorruptedException("Inconsistent host reference count");

            // decrease ref count
            if (--refCountData[index] > 0)
            {
                // save ref count data
                m_Host.WriteRelationData("#", refCountData);
                return;
            }

            // clean up ref count array
            for (var pos = refCountData.Count - 1; pos >= 0; pos--)
            {
                if (refCountData[pos] != 0)
                    break;
                refCountData.RemoveAt(pos);
            }
            if (refCountData.Count == 0)
                // delete ref count data expando
                refCountData = null;
            // save ref count data
            m_Host.WriteRelationData("#", refCountData);

            // remove host link
            if (removeLink && index < LinkedHosts.Count)
                using (var operation = new LivePool.Operation(LivePool))
                {
                    operation.SetLowLevel();
                    LinkedHosts.RemoveAt(index);
                    operation.Commit();
                }
        }

        /// <summary>
        /// Yields handle and Host pairs for the linked slots, skipping empty ones; handles count
        /// from 1.
        /// </summary>
        public IEnumerable<KeyValuePair<int, Host>> EnumerateLinkedHosts()
        {
            for (var index = 0; index < LinkedHosts.Count; index++)
            {
                var linkedHost = LinkedHosts[index];
                if (linkedHost != null)
                    yield return new KeyValuePair<int, Host>(index + 1, m_Host.Context.GetHost(linkedHost, true));
            }
        }

        /// <summary>
        /// Puts host back at the exact slot of hostHandle, growing the collection as needed. It
        /// throws if a different host already occupies that slot.
        /// </summary>
        public void RestoreLinkedHost(int hostHandle, Host host)
        {
            // find link index
            var index = hostHandle - 1;

            // extend host collection
            EnsureLinkIndex(LinkedHosts, index);

            // write new host link
            var linkedHost = LinkedHosts[index];
            if (linkedHost == null)
                LinkedHosts[index] = host.CoreObject;
            else if (linkedHost != host.CoreObject)
                throw new InvalidOperationException($"CoreObject '{m_Host.CoreObject}': Different host is already linked at index {index}");
        }

        #region Private methods

        /// <summary>
        /// Fetched on first use and kept until Dispose.
        /// </summary>
        private ICoreObjectCollection LinkedHosts
        {
            get
            {
                if (m_LinkedHosts == null)
                    m_LinkedHosts = m_Host.GetLinkedHosts();
                return m_LinkedHosts;
            }
        }

        /// <summary>
        /// Returns the first slot whose count is zero, or the array length to append; with no count
        /// array this is 0.
        /// </summary>
        private static int FindEmptyLinkIndex(CoreArrayInt32 refCountData)
        {
            var index = 0;
            if (refCountData != null)
            {
                for (; index < refCountData.Count; index++)
                    if (refCountData[index] == 0)
                        break;
            }
            return index;
        }

        /// <summary>
        /// Appends null slots until index exists, relying on AddNull returning the index of the
        /// slot it added.
        /// </summary>
        private static void EnsureLinkIndex(ICoreObjectCollection linkedHosts, int index)
        {
            if (linkedHosts.Count <= index)
            {
                var support = (IFixedIndexCollectionMergeSupport)linkedHosts;
                int newIndex;
                do { newIndex = support.AddNull(); } while (newIndex < index);
            }
        }

        #endregion Private methods
    }
}
