/*
 * Serves block property adapters to data binding by name, building each one on first read and
 * caching it. It also turns any cached adapter's PropertyChanged into one ObjectChanged
 * notification for the container. The constructor seeds the cache with a null entry for the single
 * supported name. The indexer builds the adapter when the domain object passes the type check,
 * stores it, and hooks it to the forwarding handler if listeners already exist. The ObjectChanged
 * accessors hook or unhook every adapter already in the cache, so adapters built before and after
 * subscription both forward changes.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.Library.Core;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    internal class BlockPropertyContainer : IPropertyContainer
    {
        private readonly IDomainObject m_DomainObject;

        private readonly IWorkingContext m_WorkingContext;

        /// <summary>
        /// Maps a property name to its adapter; a null value means the adapter has not been built
        /// yet.
        /// </summary>
        private readonly Dictionary<string, IPropertyAdapter> m_Adapters;

        private EventHandler m_Event;

        public BlockPropertyContainer(IDomainObject payload)
        {
            m_DomainObject = payload;

            m_WorkingContext = Utilities.GetWorkingContext(payload);

            m_Adapters = new Dictionary<string, IPropertyAdapter>();
            // The null entry makes the name known without building anything; the indexer replaces
            // it on first read. Because Values includes this null, both event accessors skip null
            // entries.
            m_Adapters.Add("Target.BlockTypeComment", null);

        }

        public IPropertyAdapter this[string name]
        {
            get
            {
                IPropertyAdapter ret;
                // TryGetValue leaves ret null for unknown names as well, so unknown names and
                // unbuilt entries take the same path. An unknown name fails the check below,
                // returns null and is not added to the cache.
                m_Adapters.TryGetValue(name, out ret);

                if (ret == null)
                {
                    if (DomainObjectTools.IsTypeOf(m_DomainObject, 26) 
                        && name == "Target.BlockTypeComment")
                    {
                        ret = new BlockPropertyAdapter(this, m_DomainObject, name, null, typeof(MultiLanguageString), true);
                    }

                    if (ret != null)
                    {
                        m_Adapters[name] = ret;
                        // Hooked here only when a listener already exists; otherwise the
                        // ObjectChanged add accessor hooks it when it walks the cache.
                        if (m_Event != null)
                        {
                            ret.PropertyChanged += OnPropertyChanged;
                        }
                    }

                }

                return ret;
            }

            set
            {
                // A value stored here is not hooked to OnPropertyChanged until a later
                // ObjectChanged add walks the cache.
                m_Adapters[name] = value;
            }
        }

        public IList<string> Properties
        {
            get { throw new NotImplementedException(); }
        }

        public event EventHandler ObjectChanged
        {
            add
            {
                // The handler goes onto adapters that are non-null in the cache, and only when the
                // listener was actually added; the indexer hooks adapters built later.
                if (EventHelper.AddListener(ref m_Event, value))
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
                if (EventHelper.RemoveListener(ref m_Event, value))
                {
                    foreach (IPropertyAdapter adapter in m_Adapters.Values)
                    {
                        if (adapter != null)
                        {
                            adapter.PropertyChanged -= OnPropertyChanged;
                        }
                    }
                }
            }
        }

		private void OnPropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
		{
            // The container itself is the sender and the args are empty, so listeners learn only
            // that something changed, not which property.
            m_Event?.Invoke(this, EventArgs.Empty);
		}
    }
}
