/*
 * Exposes a consistency state as the read-only, non-browsable int property "StatusIcon", shown
 * through OnlineConsistencyStateTypeConverter. It subscribes to the provider's ValueChangedEvent
 * only while at least one PropertyChanged handler is attached, and forwards each change to those
 * handlers.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration
{
	internal class OnlineConsistencyStatePropertyAdapter : IPropertyAdapter, IServiceProvider
	{
		public const string s_StatusIconPropertyName = "StatusIcon";

		private readonly IPropertyContainer m_PropertyContainer;

		private readonly IConsistencyStateProvider m_ConsistencyState;

		private event EventHandler<PropertyAdapterUpdateEventArgs> ComparisionStateChangedEvent;

		private readonly object m_ObjectLock = new object();

		public OnlineConsistencyStatePropertyAdapter(IPropertyContainer propertyContainer, IConsistencyStateProvider consistencyDisplay = null)
		{
			m_PropertyContainer = propertyContainer;
			m_ConsistencyState = consistencyDisplay;
		}

		object IPropertyAdapter.PropertyValue
		{
			get
			{
				// Returns 0 while no one listens, so the provider is queried only when there is a
				// subscriber.
				if (this.ComparisionStateChangedEvent == null)
				{
					return 0;
				}
				return (int)m_ConsistencyState.Value();
			}
			// Writes are ignored; the value always comes from the provider.
			set
			{
			}
		}

		TypeConverter IPropertyAdapter.TypeConverter => new OnlineConsistencyStateTypeConverter();

		object IPropertyAdapter.TypeEditor => null;

		bool IPropertyAdapter.ReadOnly => true;

		bool IPropertyAdapter.Browsable => false;

		bool IPropertyAdapter.Enable => true;

		string IPropertyAdapter.PropertyName => "StatusIcon";

		event EventHandler<PropertyAdapterUpdateEventArgs> IPropertyAdapter.PropertyChanged
		{
			add
			{
				// Only the first handler subscribes this adapter to the provider; the subscription
				// is made after the lock is released.
				bool firstHandler = false;
				lock (m_ObjectLock)
				{
					if (this.ComparisionStateChangedEvent == null)
					{
						firstHandler = true;
					}
					this.ComparisionStateChangedEvent += value;
				}
				if (firstHandler)
				{
					m_ConsistencyState.ValueChangedEvent += OnConsistencyComparatorValueChanged;
				}
			}
			remove
			{
				// Removing the last handler unsubscribes from the provider, so an adapter with no
				// listeners stops receiving provider changes.
				bool lastHandlerRemoved = false;
				lock (m_ObjectLock)
				{
					this.ComparisionStateChangedEvent -= value;
					if (this.ComparisionStateChangedEvent == null)
					{
						lastHandlerRemoved = true;
					}
				}
				if (lastHandlerRemoved)
				{
					m_ConsistencyState.ValueChangedEvent -= OnConsistencyComparatorValueChanged;
				}
			}
		}

		object IPropertyAdapter.PropertyOwner => m_PropertyContainer;

		Type IPropertyAdapter.PropertyType => typeof(int);

		/// <summary>
		/// The given value is ignored; the call only notifies the listeners.
		/// </summary>
		void IPropertyAdapter.SetValueWithoutCommand(object value)
		{
			FireValueChanged();
		}

		/// <summary>
		/// Answers only a request for IPropertyAdapter, with this adapter; every other service type
		/// gives null.
		/// </summary>
		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(IPropertyAdapter))
			{
				return this;
			}
			return null;
		}

		private void OnConsistencyComparatorValueChanged(object sender, EventArgs e)
		{
			FireValueChanged();
		}

		private void FireValueChanged()
		{
			// Listeners receive null event args, with this adapter as sender.
			this.ComparisionStateChangedEvent?.Invoke(this, null);
		}
	}
}
