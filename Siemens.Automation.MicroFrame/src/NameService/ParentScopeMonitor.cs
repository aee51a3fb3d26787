using Siemens.Automation.MicroFrame.CoreModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame.NameService
{
    /// <summary>
    /// The ScopeMonitor for a parent scope.
    /// </summary>
    internal sealed class ParentScopeMonitor : ScopeMonitor
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="ParentScopeMonitor"/>.
        /// </summary>
        public ParentScopeMonitor(MicroObject scopeObject, ValueSet valueSet)
            : base(scopeObject, valueSet)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called in Activate to load the initial values.
        /// </summary>
        protected override void LoadValues()
        {
            // The host context is disposed once loading ends. Only aggregation relations are read,
            // so objects linked by other relation kinds add no values.
            using (var hostContext = new HostContext(ScopeObject.Host))
            {
                foreach (RelationInfo relation in ScopeObject.Type.Relations)
                {
                    if (relation.Kind != MicroRelationKind.Aggregation) { continue; }
                    Links links = hostContext.ReadLinks(ScopeObject.LocalId, relation, true);
                    for (int i = 0; i < links.Count; i++)
                    {
                        Link link = links.GetAt(i);
                        // LoadValue skips linked objects that are not of the attribute's object
                        // type.
                        LoadValue(hostContext, link.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Tests if the specified object is within scope of this monitor.
        /// </summary>
        protected override bool IsInScope(MicroObject obj)
        {
            // Only direct children are in scope. A created grandchild has a different parent and
            // is ignored.
            return ScopeObject.Equals(obj.GetParent());
        }

        #endregion
    }
}
