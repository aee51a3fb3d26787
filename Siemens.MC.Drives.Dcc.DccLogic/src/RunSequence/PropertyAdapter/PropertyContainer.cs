/*
 * Holds run sequence property adapters for one browsable object, creating a
 * RunSequencePropertyAdapter on first request for each name and reusing it afterwards. The
 * container's ObjectChanged event is fed by the adapters' PropertyChanged events, which are
 * re-raised with the container as sender. The list of names is cached through a weak reference and
 * rebuilt from the dictionary once that copy is collected.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Mapping;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.PropertyAdapter
{
	internal class PropertyContainer : IPropertyContainer
	{
		/// <summary>
		/// Weakly held array of adapter names; the garbage collector may drop it, and Properties
		/// then builds a new one.
		/// </summary>
		private WeakReference m_PropertyNames;
		private readonly IBrowsable m_Browsable;
		private readonly IWorkingContext m_WorkingContext;

		private readonly Dictionary<string, IPropertyAdapter> m_Adapters = new Dictionary<string, IPropertyAdapter>();

		private EventHandler m_Event;

		public PropertyContainer(IWorkingContext workingContext, IBrowsable browsable)
		{
			m_WorkingContext = workingContext;
			m_Browsable = browsable;
		}

		/// <summary>
		/// Any name is accepted: an unknown name creates and caches a new adapter, so reading
		/// through the indexer also grows the set of names.
		/// </summary>
		public IPropertyAdapter this[string name]
		{
			get
			{
				if (!m_Adapters.ContainsKey(name))
				{
					m_Adapters[name] = new RunSequencePropertyAdapter(m_WorkingContext, m_Browsable, name);
					// New adapters are subscribed here only while ObjectChanged has listeners;
					// otherwise the event's add accessor hooks them later.
					if (m_Event != null)
					{
						m_Adapters[name].PropertyChanged += OnPropertyChanged;
					}
				}

				return m_Adapters[name];
			}
		}

		public IList<string> Properties
		{
			get
			{
				string[] propertyNameList = null;

				// The cached array is reused while the weak reference still holds it, so it lists
				// the names present when it was built.
				if (m_PropertyNames != null)
				{
					propertyNameList = (string[])m_PropertyNames.Target;
				}

				if (propertyNameList == null)
				{
					propertyNameList = new string[m_Adapters.Keys.Count];
					m_Adapters.Keys.CopyTo(propertyNameList, 0);
					m_PropertyNames = new WeakReference(propertyNameList);
				}

				return propertyNameList;
			}
		}

		public event EventHandler ObjectChanged
		{
			add
			{
				// Adapters are hooked only when EventHelper.AddListener returns true. Adapters
				// created after that are subscribed by the indexer while listeners exist.
				if (Siemens.MC.Drives.Dcc.DccLogic.Common.EventHelper.AddListener(ref m_Event, value))
				{
					foreach (IPropertyAdapter adapter in m_Adapters.Values)
					{
						if (adapter != null)
						{
							adapter.PropertyChanged += OnPropertyChanged;
						}
					}
				}
			}
			remove
			{
				if (Siemens.MC.Drives.Dcc.DccLogic.Common.EventHelper.RemoveListener(ref m_Event, value))
				{
					foreach (IPropertyAdapter adapter in m_Adapters.Values)
					{
						adapter.PropertyChanged -= OnPropertyChanged;
					}
				}
			}
		}

		/// <summary>
		/// Any adapter change is forwarded as ObjectChanged, with this container as sender and
		/// empty arguments.
		/// </summary>
		private void OnPropertyChanged(object sender, PropertyAdapterUpdateEventArgs eventArgs)
		{
			m_Event?.Invoke(this, EventArgs.Empty);
		}
	}
}
