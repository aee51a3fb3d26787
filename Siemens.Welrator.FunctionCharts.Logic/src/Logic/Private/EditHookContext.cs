/*
 * Holds the domain object, access area and target-system data handed to an edit hook, and resolves
 * online targets through the stored object's factory broker.
 */
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// This is the context object which is passed from the client to the block hook.
	/// </summary>
	internal sealed class EditHookContext : IEditHookContext, IHookOnlineAccess
	{
		private readonly DomainObject m_ContextObject;

		public EditHookContext(DomainObject contextObject, AccessArea area, object targetSystemData)
		{
			m_ContextObject = contextObject;
			Area = area;
			TargetSystemData = targetSystemData;
		}

		public IDomainObject ContextObject => m_ContextObject;

		public AccessArea Area { get; }

		public object TargetSystemData { get; }

		public OnlineTarget GetOnlineTarget() => GetOnlineTarget(m_ContextObject);

		public OnlineTarget GetOnlineTarget(object contextObject)
		{
			// Returns null when no context object was stored or when no proxy is found; the lookup
			// uses the passed object, not the stored one.
			return m_ContextObject?.Factory.TargetBroker.GetOnlineTargetProxy(contextObject)?.OnlineTarget;
		}
	}
}
