/*
 * Forwards the IPropertyAdapter members to a source adapter, except the name and IPropertyAdapter
 * service lookups, and relays the source's change events as its own. While nobody listens, every
 * read of Source calls the virtual DetermineSource again, so subclasses can resolve the adapter
 * dynamically. Once a listener exists, the cached m_Source stays fixed, so subscribing and
 * unsubscribing reach the same object. Assigning Source moves that subscription to the new adapter
 * and raises a change event.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic.Private;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class PropertyAdapterBridge : IPropertyAdapter, IServiceProvider
    {
        private string m_Name;
        private IPropertyAdapter m_Source;
        /// <summary>
        /// Listener list for this bridge's own event; its HasListeners state decides whether the
        /// source is re-determined or kept pinned and subscribed.
        /// </summary>
        private TrackedEvent<PropertyAdapterUpdateEventArgs> m_PropertyChanged;

        /// <summary>
        /// Gets or sets the source. The source is determined as follows:
        ///  - without listeners: m_Source = DetermineSource();
        ///  - return m_Source;
        /// </summary>
        public IPropertyAdapter Source
        {
            get
            {
                // With no subscribers, nothing depends on the cached adapter, so it is refreshed;
                // with subscribers, it must stay the adapter that holds our handler.
                if (!this.m_PropertyChanged.HasListeners)
                {
                    this.m_Source = this.DetermineSource();
                }
                return this.m_Source;
            }
            set
            {
                if (!object.ReferenceEquals(value, this.m_Source))
                {
                    // Detach from the old adapter before the swap, otherwise the handler would
                    // stay attached to an adapter the bridge no longer forwards to.
                    if (this.m_PropertyChanged.HasListeners)
                    {
                        this.DisableEvent();
                    }

                    this.m_Source = value;

                    if (this.m_PropertyChanged.HasListeners)
                    {
                        this.EnableEvent();
                    }

                    // Every forwarded member now reads from a different adapter, so listeners are
                    // told that all values may have changed.
                    this.OnPropertyChanged(new PropertyAdapterUpdateEventArgs(PropertyChangedReason.All, true, false));
                }
            }
        }

        public PropertyAdapterBridge(string name)
        {
            this.m_Name = name;
        }

        public PropertyAdapterBridge(string name, IPropertyAdapter source)
        {
            this.m_Name = name;
            this.m_Source = source;
        }

        #region IPropertyAdapter implementation through source

        public virtual object PropertyOwner
        {
            get { return this.Source.PropertyOwner; }
        }

        public string PropertyName
        {
            get { return this.m_Name; }
        }

        public virtual Type PropertyType
        {
            get { return this.Source.PropertyType; }
        }

        public virtual object PropertyValue
        {
            get { return this.Source.PropertyValue; }
            set { this.Source.PropertyValue = value; }
        }

        public virtual void SetValueWithoutCommand(object value)
        {
            this.Source.SetValueWithoutCommand(value);
        }

        public virtual bool Browsable
        {
            get { return this.Source.Browsable; }
        }

        public virtual bool Enable
        {
            get { return this.Source.Enable; }
        }

        public virtual bool ReadOnly
        {
            get { return this.Source.ReadOnly; }
        }

        public virtual TypeConverter TypeConverter
        {
            get { return this.Source.TypeConverter; }
        }

        public object TypeEditor
        {
            get { return this.Source.TypeEditor; }
        }

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            add
            {
                // The first subscriber fixes the source before EnableEvent attaches to it, so the
                // later DisableEvent detaches from that same adapter.
                if (!this.m_PropertyChanged.HasListeners)
                {
                    this.m_Source = this.DetermineSource();
                }

                // Subscribing to the source follows the true results of AddListener and
                // RemoveListener, not each add or remove call.
                if (this.m_PropertyChanged.AddListener(value))
                {
                    EnableEvent();
                }
            }
            remove
            {
                if (this.m_PropertyChanged.RemoveListener(value))
                {
                    DisableEvent();
                }
            }
        }

        public virtual object GetService(Type serviceType)
        {
            if (serviceType == typeof(IPropertyAdapter))
            {
                return this;
            }
            // Other service requests go to the source, which must implement IServiceProvider;
            // otherwise the cast throws InvalidCastException.
            return ((IServiceProvider)this.Source).GetService(serviceType);
        }

        #endregion

        /// <summary>
        /// Determines and returns the dynamic source (m_Source is only used for caching the return value)
        /// </summary>
        protected virtual IPropertyAdapter DetermineSource()
        {
            // The default returns whatever the constructor or the Source setter stored; callers
            // cache an override's result into m_Source.
            return this.m_Source;
        }

        protected virtual void EnableEvent()
        {
            this.m_Source.PropertyChanged += Source_PropertyChanged;
        }

        protected virtual void DisableEvent()
        {
            this.m_Source.PropertyChanged -= Source_PropertyChanged;
        }

        private void OnPropertyChanged(PropertyAdapterUpdateEventArgs e)
        {
            // A null delegate means no subscribers, so no event is raised.
            EventHandler<PropertyAdapterUpdateEventArgs> eventHandler = this.m_PropertyChanged.GetListeners();
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        private void Source_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            this.OnPropertyChanged(e);
        }
    }
}
