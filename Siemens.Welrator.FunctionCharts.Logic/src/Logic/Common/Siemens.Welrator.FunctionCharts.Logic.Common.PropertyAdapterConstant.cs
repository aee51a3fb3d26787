/*
 * Presents a fixed name, owner, type and value through IPropertyAdapter, always enabled and
 * read-only, and never raises change notifications. Any write of the value throws an exception
 * built from the name, the rejected value and the owner's working context.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic.Private;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// An IPropertyAdapter that has only constant values and raises no events.
    /// </summary>
    public class PropertyAdapterConstant : IPropertyAdapter, IServiceProvider
    {
        private readonly string m_Name;
        private readonly IServiceProvider m_Owner;
        private readonly Type m_Type;
        private readonly object m_Value;

        public PropertyAdapterConstant(string name, IServiceProvider owner, Type type, object value)
        {
            this.m_Name = name;
            this.m_Owner = owner;
            this.m_Type = type;
            this.m_Value = value;
        }

        #region IPropertyAdapter Members

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IPropertyAdapter))
            {
                return this;
            }
            // Every service other than IPropertyAdapter yields null; the owner is not consulted.
            return null;
        }

        public bool Browsable
        {
            // A null value hides the property from browsing.
            get { return this.m_Value != null; }
        }

        public bool Enable
        {
            get { return true; }
        }

        public bool ReadOnly
        {
            get { return true; }
        }

        public string PropertyName
        {
            get { return this.m_Name; }
        }

        public object PropertyOwner
        {
            get { return this.m_Owner; }
        }

        public Type PropertyType
        {
            get { return this.m_Type; }
        }

        public virtual object PropertyValue
        {
            get { return this.m_Value; }
            // Writes go through SetValueWithoutCommand, so both setters fail in the same way
            // unless a subclass overrides PropertyValue.
            set { this.SetValueWithoutCommand(value); }
        }

        public virtual TypeConverter TypeConverter
        {
            // The converter is looked up from the declared type on each read, not from the value's
            // runtime type.
            get { return TypeDescriptor.GetConverter(this.m_Type); }
        }

        public object TypeEditor
        {
            get { return null; }
        }

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            // Handlers are discarded, since the value can never change.
            add { }
            remove { }
        }

        public void SetValueWithoutCommand(object value)
        {
            throw EsResultHelper.NewSetPropertyException(this.m_Name, value, Tools.GetWorkingContext(this.m_Owner, false), EsResult.ElementIsReadOnly);
        }

        #endregion
    }
}
