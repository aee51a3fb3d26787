using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Represents the context used for resolving tasks.
    /// </summary>
    internal sealed class TaskResolutionContext : ITaskResolutionContext, IHookOnlineAccess
    {
        private readonly IEnumerable<ResolutionItem> m_Items;


        /// <summary>
        /// Initializes a new instance of the <see cref="TaskResolutionContext"/> class.
        /// </summary>
        public TaskResolutionContext(HookCallContext callContext, IEnumerable<ResolutionItem> items, IDomainObject destination, IDomainObject contextObject)
        {
            CallContext = callContext;
            // Items are kept as given. GetPendingItems filters lazily, so each enumeration
            // reflects the IsProcessed flags at that moment.
            m_Items = items;
            Destination = destination;
            ContextObject = contextObject;
        }


        /// <summary>
        /// Gets the call context.
        /// </summary>
        public HookCallContext CallContext { get; }

        /// <summary>
        /// Gets the destination object. 
        /// </summary>
        public IDomainObject Destination { get; }

        /// <summary>
        /// Gets the object which contained the destination object before the domain object actions started.
        /// </summary>
        public IDomainObject ContextObject { get; }


        public IEnumerable<ResolutionItem> GetPendingItems()
        {
            return m_Items.Where(item => item.IsProcessed == false);
        }

        public OnlineTarget GetOnlineTarget()
        {
            // The destination is the default context object.
            return GetOnlineTarget(Destination);
        }

        public OnlineTarget GetOnlineTarget(object contextObject)
        {
            // Returns null when Destination is not a DomainObject or the broker has no proxy for
            // the object.
            return (Destination as DomainObject)?.Factory.TargetBroker.GetOnlineTargetProxy(contextObject)?.OnlineTarget;
        }
    }
}
