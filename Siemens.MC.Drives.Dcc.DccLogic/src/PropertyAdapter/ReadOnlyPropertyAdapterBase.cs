namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.MC.Drives.Dcc.Common.Utilities;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;

    /// <summary>
    /// abstraction for property adapter
    /// </summary>
    [Serializable]
    internal abstract class ReadOnlyPropertyAdapterBase : IPropertyAdapter
    {
        /// <summary>
        /// The property container based on the IPropertyAdapter
        /// </summary>
        private readonly IPropertyContainer m_Container;

        /// <summary>
        /// The PropertyChanged EventArgs
        /// </summary>
        [NonSerialized]
        private EventHandler<PropertyAdapterUpdateEventArgs> m_PropertyChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadOnlyPropertyAdapterBase" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="type">The type.</param>
        protected ReadOnlyPropertyAdapterBase(IPropertyContainer container, string propertyName, Type type)
        {
            // The container is not checked, and PropertyOwner and GetService return it exactly as
            // given.
            m_Container = container;
            PropertyName = propertyName;
            PropertyType = type;
        }

        /// <summary>
        /// Gets the type coverter of the adapter.
        /// </summary>
        /// <value>
        /// The type converter.
        /// </value>
        public TypeConverter TypeConverter
        {
            get
            {
                // The converter is looked up again on every read and depends only on PropertyType;
                // it cannot be overridden because the member is not virtual.
                return TypeDescriptor.GetConverter(PropertyType);
            }
        }

        /// <summary>
        /// Gets the type editor of the adapter.
        /// </summary>
        /// <value>
        /// The type editor.
        /// </value>
        public object TypeEditor
        {
            get
            {
                // TypeDescriptor.GetEditor returns null when no UITypeEditor is registered for the
                // property type.
                return TypeDescriptor.GetEditor(PropertyType, typeof(UITypeEditor));
            }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        public abstract object PropertyValue { get; set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IPropertyAdapter" /> is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if read only; otherwise, <c>false</c>.
        /// </value>
        public bool ReadOnly
        {
            get
            {
                // Fixed at true and not virtual, which matches SetValueWithoutCommand always
                // throwing.
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IPropertyAdapter" /> is browsable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if browsable; otherwise, <c>false</c>.
        /// </value>
        public bool Browsable
        {
            get
            {
                // Browsable and Enable are both fixed at true for every derived adapter.
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IPropertyAdapter" /> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enable; otherwise, <c>false</c>.
        /// </value>
        public bool Enable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>
        /// The name of the property.
        /// </value>
        public string PropertyName { get; }

        /// <summary>
        /// Gets the property owner. This is always its <see cref="IPropertyContainer" />.
        /// </summary>
        /// <value>
        /// The property owner.
        /// </value>
        public object PropertyOwner
        {
            get
            {
                return m_Container;
            }
        }

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        /// <value>
        /// The type of the property.
        /// </value>
        public Type PropertyType { get; }

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            add
            {
                // EnableEvent runs only when EventHelper.AddListener reports true.
                if (EventHelper.AddListener(ref m_PropertyChanged, value))
                {
                    EnableEvent();
                }
            }

            remove
            {
                // DisableEvent runs only when EventHelper.RemoveListener reports true.
                if (EventHelper.RemoveListener(ref m_PropertyChanged, value))
                {
                    DisableEvent();
                }
            }
        }

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="serviceType">An object that specifies the type of service object to get.</param>
        /// <returns>
        /// A service object of type <paramref name="serviceType" />.
        /// -or-
        /// null if there is no service object of type <paramref name="serviceType" />.
        /// </returns>
        public object GetService(Type serviceType)
        {
            // Only two service types are answered: IPropertyContainer returns the container and
            // IPropertyAdapter returns this adapter.
            if (serviceType == typeof(IPropertyContainer))
            {
                return m_Container;
            }
            else if (serviceType == typeof(IPropertyAdapter))
            {
                return this;
            }
            else
            {
                // Every other service type gets null, as IServiceProvider allows.
                return null;
            }
        }

        /// <summary>
        /// Sets the value without command.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="System.NotSupportedException">Always, the adapter is read only.</exception>
        public void SetValueWithoutCommand(object value)
        {
            // Throws for every value, null included, because this adapter never accepts writes.
            throw new NotSupportedException();
        }

        private void EnableEvent()
        {
            DummyFunctionForSQ.DoNothing();
        }

        private void DisableEvent()
        {
            DummyFunctionForSQ.DoNothing();
        }
    }
}
