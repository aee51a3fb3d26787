/*
 * Wraps a DCB block instance so the library UI can browse it and read its properties. The indexer
 * creates property adapters on demand and caches them per name, each a read-only
 * DcbBlockNamePropertyAdapter bound to the same core object. ObjectChanged listeners get a plain
 * notification whenever any cached adapter reports a change, and the add/remove accessors and the
 * indexer keep adapter subscriptions in step with whether listeners exist. Service lookups go
 * through one DcbBlockInstanceSupportProvider built in the constructor.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.Support.Instance;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;


namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbBlockInstanceLogicObject : ByRefInstance, IBrowsable, IPropertyContainer
    {
        /// <summary>
        /// Cache of adapters keyed by property name: an adapter is created once per name and reused
        /// for every later lookup.
        /// </summary>
        private readonly Dictionary<string, IPropertyAdapter> m_Adapters;

        private readonly IInstanceSupportProvider m_SupportProvider;

        private readonly IWorkingContext m_WorkingContext;

        public bool IsLink => false;

        public bool IsDeleted => false;

        public bool SupportsMultiRelationQuery => false;

        public IPropertyAdapter this[string name]
        {
            get
            {
                // Null or empty names get no adapter and are not cached.
                if (name == null || name.Length <= 0) 
                    return null;
                
                if (m_Adapters.ContainsKey(name))
                    return m_Adapters[name];

                // The new adapter computes the same block name text whatever the name; the name
                // only serves as the cache key and as the adapter's PropertyName.
                DcbBlockNamePropertyAdapter adapter = new DcbBlockNamePropertyAdapter(m_WorkingContext, this, CoreObject, name);
                // Hooks the new adapter only while ObjectChanged has listeners; otherwise the add
                // accessor hooks it later, when it walks every cached adapter.
                if (m_Event != null)
                    adapter.PropertyChanged += OnPropertyChanged;

                m_Adapters.Add(name, adapter);

                return adapter;
            }
        }

        public IList<string> Properties => null;
        public DcbBlockInstanceLogicObject(IWorkingContext workingContext, ICoreObject coreObject)
            : base(coreObject)
        {
            DummyFunctionForSQ.DoNothing(coreObject);

            m_WorkingContext = workingContext;
            // Created once and handed out by GetInstanceServiceProvider for every lookup.
            m_SupportProvider = new DcbBlockInstanceSupportProvider(this);
            m_Adapters = new Dictionary<string, IPropertyAdapter>();
        }

        protected override IInstanceSupportProvider GetInstanceServiceProvider()
        {
            return m_SupportProvider;
        }
        /// <summary>
        /// Subscribing or unsubscribing forwards the PropertyChanged events of the cached adapters
        /// to this event; adapters cached later are hooked by the indexer while listeners exist.
        /// </summary>
        public event EventHandler ObjectChanged
        {
            add
            {
                // Whether the cached adapters are rehooked depends on the result of
                // EventHelper.AddListener; when it returns false they are left as they are.
                if (EventHelper.AddListener(ref m_Event, value))
                {
                    foreach (IPropertyAdapter propertyAdapter in m_Adapters.Values)
                    {
                        if (propertyAdapter != null)
                            propertyAdapter.PropertyChanged += OnPropertyChanged;
                    }
                }
            }
            remove
            {
                if (EventHelper.RemoveListener(ref m_Event, value))
                {
                    foreach (IPropertyAdapter propertyAdapter in m_Adapters.Values)
                    {
                        propertyAdapter.PropertyChanged -= OnPropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Combined ObjectChanged handlers; null when nobody listens, which the indexer uses to
        /// decide whether to hook a new adapter.
        /// </summary>
        private EventHandler m_Event;

        public IBrowsableTypeInfo GetBrowsableType()
        {
            // A new type info object is returned on each call.
            return new DcbBlockBrowsableTypeInfo();
        }

        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            return null;
        }

        /// <summary>
        /// Turns any adapter change into an ObjectChanged raised with this object as sender and
        /// empty arguments, so the adapter's event details are not passed on.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyAdapterUpdateEventArgs eventArgs)
        {
            m_Event?.Invoke(this, EventArgs.Empty);
        }
    }
}
