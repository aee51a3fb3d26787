/*
 * Loads the attribute values of one host by starting at the host's root object and walking every
 * aggregation relation depth first, so each aggregated object below the host is loaded. The scope
 * test accepts every object.
 */
namespace Siemens.Automation.MicroFrame.NameService
{
    internal sealed class HostScopeMonitor : ScopeMonitor
    {
        public HostScopeMonitor(MicroObject scopeObject, ValueSet valueSet)
            : base(scopeObject, valueSet)
        {
        }

        protected override void LoadValues()
        {
            // One host context serves the whole recursive walk and is disposed only after the last
            // aggregated object has been loaded.
            using (var hostContext = new HostContext(ScopeObject.Host))
                LoadValues(hostContext, LocalObjectId.HostId);
        }

        /// <summary>
        /// Every object counts as in scope, because the scope is the whole host.
        /// </summary>
        protected override bool IsInScope(MicroObject obj)
        {
            return true;
        }

        /// <summary>
        /// Loads the value for id first, then uses the returned type's relations to recurse into
        /// the linked objects of each aggregation relation. Relations of any other kind are
        /// ignored, so only the containment tree is visited.
        /// </summary>
        private void LoadValues(HostContext hostContext, LocalObjectId id)
        {
            var type = LoadValue(hostContext, id);

            foreach (var relation in type.Relations)
            {
                if (relation.Kind != MicroRelationKind.Aggregation)
                    continue;

                var details = hostContext.ReadLinks(id, relation, true);
                for (int j = 0; j < details.Count; j++)
                {
                    var link = details.GetAt(j);
                    LoadValues(hostContext, link.Id);
                }
            }
        }
    }
}
