/*
 * A snapshot collection whose elements are GlobalRefs, resolved to micro objects through a primary
 * host.
 */
using System.Collections.Generic;

namespace Siemens.Automation.MicroFrame
{
    internal sealed class GlobalSnapshotCollection : SnapshotCollection<GlobalRef>
    {
        private readonly Host m_PrimaryHost;

        public GlobalSnapshotCollection(MicroContext context, List<GlobalRef> elements, Host primaryHost)
            : base(context, elements)
        {
            m_PrimaryHost = primaryHost;
        }

        /// <summary>
        /// Resolution always goes through the primary host, whichever host the reference names.
        /// </summary>
        protected override IMicroObject ElementToObject(GlobalRef element)
        {
            return m_PrimaryHost.ResolveGlobalRef(element);
        }

        protected override GlobalRef ObjectToElement(IMicroObject obj)
        {
            // Objects that are not MicroObject map to InvalidId.
            var microObject = obj as MicroObject;
            return (microObject != null) ? microObject.GlobalRef : GlobalRef.InvalidId;
        }
    }
}
