/*
 * Carries the call context, destination, context object and resolution items handed to a new-type
 * hook, and exposes the items still to be processed. Online targets are looked up through the
 * destination's factory broker, so the result is null when the destination is not a DomainObject
 * or no proxy is found.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// The context passed to IBlockTypeNewHook.ResolveNewTypes()
	/// </summary>
	internal sealed class BlockTypeResolutionContext : IBlockTypeResolutionContext, IHookOnlineAccess
	{
		private readonly IEnumerable<ResolutionItem> m_Items;

		public BlockTypeResolutionContext(HookCallContext callContext, IEnumerable<ResolutionItem> items, IDomainObject destination, IDomainObject contextObject)
		{
			CallContext = callContext;
			m_Items = items;
			Destination = destination;
			ContextObject = contextObject;
		}

		public HookCallContext CallContext { get; }

		public IDomainObject Destination { get; }
		public IDomainObject ContextObject { get; }

		/// <summary>
		/// The filter is lazy, so IsProcessed is read again each time the result is enumerated.
		/// </summary>
		public IEnumerable<ResolutionItem> GetPendingItems() => m_Items.Where(item => !item.IsProcessed);

		public OnlineTarget GetOnlineTarget() => GetOnlineTarget(Destination);

		public OnlineTarget GetOnlineTarget(object contextObject)
		{
			return (Destination as DomainObject)?.Factory.TargetBroker.GetOnlineTargetProxy(contextObject)?.OnlineTarget;
		}
	}
}
