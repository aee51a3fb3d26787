using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DomainServices;

namespace Siemens.Welrator.PlcSim.Common.PropertyAdapters
{
    /// <summary>
    /// A cell of the empty last row of a table. It shows nothing; a value entered into an editable one is set on
    /// the row, which makes the row real.
    /// </summary>
    public class EmptyRowPropertyAdapterProxy : IPropertyAdapter
    {
        public EmptyRowPropertyAdapterProxy(string propertyName)
        {
            PropertyName = propertyName;
        }

        public IDomainGridObject Row { get; set; }
        public object AutoComplete { get; set; }
        public bool ReadOnly { get; set; } = true;
        public Type PropertyType { get; set; } = typeof(string);
        public TypeConverter TypeConverter { get; set; }
        public string PropertyName { get; }
        public object PropertyOwner => Row;
        public object TypeEditor => null;
        public bool Browsable => true;
        public bool Enable => !ReadOnly;

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged = (sender, args) => { };

        public object PropertyValue
        {
            get { return null; }
            set { SetValueWithoutCommand(value); }
        }

        public void SetValueWithoutCommand(object value)
        {
            if (!ReadOnly)
            {
                Row?.SetAttribute(PropertyName, value);
            }
        }

        public object GetService(Type serviceType)
        {
            return serviceType.IsInstanceOfType(this) ? this : AutoComplete != null && serviceType.IsInstanceOfType(AutoComplete) ? AutoComplete : null;
        }
    }
}
