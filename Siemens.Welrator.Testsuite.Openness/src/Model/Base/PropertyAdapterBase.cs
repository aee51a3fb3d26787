/*
 * Adapts a typed value of T to the untyped IPropertyAdapter interface, and answers
 * IServiceProvider lookups for that interface with itself. Subclasses supply only the typed
 * PropertyValue and ReadOnly. The explicit interface members forward to those two, convert between
 * object and T, and throw NotSupportedException for the converter, editor, name, owner, browsable,
 * enable and change-event members.
 */
using System;
using Siemens.Automation.Basics.DataBinding;
using System.ComponentModel;

namespace Siemens.Welrator.Testsuite.Openness.Model.Base
{
    /// <summary>
    /// Abstract class for a property 
    /// to be saved in the brwoser
    /// </summary>
    internal abstract class PropertyAdapterBase<T> : IPropertyAdapter, IServiceProvider
    {
        #region implementation of IPropertyAdapter
        object IPropertyAdapter.PropertyValue
        {
            get
            {
                return PropertyValue;
            }
            set
            {
                // A value of type T is cast and stored, and null resets the property to
                // default(T), for example 0 when T is int. Any other type throws
                // NotSupportedException instead of being converted.
                if (value is T)
                {
                    PropertyValue = (T)value;
                }
                else if (value == null)
                {
                    PropertyValue = default(T);
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Routes through the untyped setter, so it applies the same type check and has no separate
        /// command-free write path.
        /// </summary>
        void IPropertyAdapter.SetValueWithoutCommand(object value)
        {
            ((IPropertyAdapter)this).PropertyValue = value;
        }

        /// <summary>
        /// Callers must not rely on these members, because reading them or subscribing to
        /// PropertyChanged throws NotSupportedException.
        /// </summary>
        TypeConverter IPropertyAdapter.TypeConverter
        {
            get { throw new NotSupportedException(); }
        }

        object IPropertyAdapter.TypeEditor
        {
            get { throw new NotSupportedException(); }
        }

        bool IPropertyAdapter.ReadOnly
        {
            get { return ReadOnly; }
        }

        bool IPropertyAdapter.Browsable
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        bool IPropertyAdapter.Enable
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        string IPropertyAdapter.PropertyName
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        object IPropertyAdapter.PropertyOwner
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        Type IPropertyAdapter.PropertyType
        {
            get
            {
                return typeof(T);
            }
        }

        event EventHandler<PropertyAdapterUpdateEventArgs> IPropertyAdapter.PropertyChanged
        {
            add
            {
                throw new NotSupportedException();
            }
            remove
            {
                throw new NotSupportedException();
            }
        }
        #endregion

        #region implementation of IServiceProvider
        /// <summary>
        /// Returns this adapter only when the requested type is exactly IPropertyAdapter. Any other
        /// service type, including IServiceProvider itself, yields null.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (typeof(IPropertyAdapter) != serviceType)
            {
                return null;
            }
            return this;
        }
        #endregion

        protected abstract T PropertyValue { get; set; }
        protected abstract bool ReadOnly { get; }
    }
}
