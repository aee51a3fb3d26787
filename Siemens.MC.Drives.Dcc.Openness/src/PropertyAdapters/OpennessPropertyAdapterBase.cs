/*
 * Base class for adapters that expose one typed property of an owner object through the untyped
 * IPropertyAdapter contract. Derived classes supply the name and the typed value. Untyped reads go
 * straight to the typed getter, while untyped writes are first checked and converted by
 * CastPropertyValue. The adapter is read-only unless a subclass overrides ReadOnly, and it raises
 * no change events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Base class for all property adapters. It contains all the logic to link a particular property in the Business and the DataSheets layers.
    /// </summary>
    internal abstract class OpennessPropertyAdapterBase<TPropertyType> : IDccPropertyAdapter
    {
        /// <summary>
        /// The owner given at construction, returned unchanged by PropertyOwner.
        /// </summary>
        protected readonly IPropertyContainer m_PropertyContainer;

        protected OpennessPropertyAdapterBase(IPropertyContainer propertyOwner)
        {
            m_PropertyContainer = propertyOwner;
        }

        public abstract string PropertyName { get; }

        public object TypeEditor { get; }

        public abstract TPropertyType PropertyValue { get; set; }

        /// <summary>
        /// Untyped callers go through here, so a value of the wrong type is rejected before any
        /// derived setter runs.
        /// </summary>
        object IPropertyAdapter.PropertyValue
        {
            get
            {
                return PropertyValue;
            }
            set
            {
                PropertyValue = CastPropertyValue(value);
            }
        }
        /// <summary>
        /// Adapters whose setter writes through override this to return false.
        /// </summary>
        public virtual bool ReadOnly { get { return true; } }
        public bool Browsable { get { return true; } }
        public bool Enable { get { return true; } }
        public object PropertyOwner { get { return m_PropertyContainer; } }
        public TypeConverter TypeConverter
        {
            get
            {
                return TypeDescriptor.GetConverter(PropertyType);
            }
        }

        public Type PropertyType { get { return typeof(TPropertyType); } }
        /// <summary>
        /// Handlers are neither stored nor raised, so subscribers never receive change
        /// notifications from these adapters.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            add
            {
                DummyFunctionForSQ.EmptyAddEvent(value);
            }
            remove
            {
                DummyFunctionForSQ.EmptyRemoveEvent(value);
            }
        }
        public virtual IEqualityComparer EqualityComparer { get { return EqualityComparer<TPropertyType>.Default; } }

        public virtual void SetValueWithoutCommand(object value)
        { }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IPropertyAdapter))
            {
                return this;
            }
            return null;
        }

        protected void EnableEvent()
        {
            DummyFunctionForSQ.DoNothing();
        }

        protected void DisableEvent()
        {
            DummyFunctionForSQ.DoNothing();
        }

        protected virtual void OnObjectChanged(object sender, DomainObjectChangedEventArgs eventArgs)
        { }

        /// <summary>
        /// Example for a bool adapter: a boxed bool passes, and a boxed int 1 throws
        /// ArgumentException. For a string adapter, null passes and becomes default (null), but for
        /// a bool adapter null throws.
        /// </summary>
        protected TPropertyType CastPropertyValue(object value)
        {
            if (value is TPropertyType)
            {
                return (TPropertyType)value;
            }

            if (value == null && s_TPropertyTypeCanHoldNull)
            {
                return default(TPropertyType);
            }

            throw new ArgumentException(PropertyName + " expected type " + typeof(TPropertyType) + ", not " + (object)value?.GetType().Name);
        }

        /// <summary>
        /// Evaluated once per closed generic type; true only when TPropertyType is not a value
        /// type.
        /// </summary>
        static readonly bool s_TPropertyTypeCanHoldNull
          = !typeof(TPropertyType).IsValueType;
    }
}
