/*
 * Derives one online property per member of the enum TEnum, leaving out any member named
 * "Undefined". On request it builds an adapter that reads that member's online value for the
 * domain object. The name list is computed once per enum type and shared by every instance.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class PropertyContainerOnlineSubValues<TEnum> where TEnum : System.Enum
	{
		/// <summary>
		/// For example, members Undefined and Active yield only "FunctionCharts.Online.Active".
		/// </summary>
		private static readonly IEnumerable<string> s_OnlinePropertyNames = (from name in System.Enum.GetNames(typeof(TEnum))
		where name != "Undefined"
		select "FunctionCharts.Online." + name).ToArray<string>();

		private const string OnlinePropertyPrefix = "FunctionCharts.Online.";

		public PropertyContainerOnlineSubValues(IDomainObject domainObject)
		{
			m_DomainObject = domainObject;
		}

		public IEnumerable<string> GetNames()
		{
			return s_OnlinePropertyNames;
		}

		public IPropertyAdapter CreateAdapter(string name, Func<SubIdentifierAttribute, OnlineTargetProxy> onlineProxyProvider = null)
		{
			// Unknown names return null, so callers can chain this after their own lookups with
			// ??.
			if (!s_OnlinePropertyNames.Contains(name))
			{
				return null;
			}
			// Removing the prefix recovers the member name, which Enum.Parse turns back into the
			// identifier value.
			string text = name.Replace("FunctionCharts.Online.", string.Empty);
			object identifier = System.Enum.Parse(typeof(TEnum), text);
			SubIdentifierAttribute subIdentifierAttribute = OnlineValueIdentifier.GetSubIdentifierAttribute(typeof(TEnum), text);
			// The value type falls back to string when the member has no sub-identifier attribute
			// or the attribute gives no type.
			Type valueType = ((subIdentifierAttribute != null) ? subIdentifierAttribute.ValueType : null) ?? typeof(string);
			// An online proxy is only created when a provider is passed; the provider receives the
			// attribute, which may be null.
			OnlineTargetProxy onlineProxy = ((onlineProxyProvider != null) ? onlineProxyProvider(subIdentifierAttribute) : null);
			return new PropertyAdapterOnlineSubValue(name, new OnlineValueIdentifier(m_DomainObject, identifier), valueType, onlineProxy);
		}

		private readonly IDomainObject m_DomainObject;
	}
}
