/*
 * A simple string adapter whose value is changed only by code. The flags are fixed: read-only,
 * browsable and enabled. It has no editor and no owner. Setting the value stores it and raises
 * PropertyChanged every time.
 */
using Siemens.Automation.Basics;
using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.PlcSim.Common.PropertyAdapters
{
    public class StringAdapter : IPropertyAdapter
    {
        private string Value;

        /// <summary>
        /// Starts with a no-op handler, so raising the event never finds it null.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged = (sender, args) => { };

        public StringAdapter(string name, TypeConverter typeConverter)
        {
            PropertyName = name;
            TypeConverter = typeConverter;
        }

        public object PropertyValue
        {
            get { return Value; }
            set { SetValueWithoutCommand(value); }
        }

        public object GetService(Type serviceType)
        {
            // Returns this for StringAdapter, IPropertyAdapter or object, and null for any other
            // type.
            if (serviceType.IsInstanceOfType(this))
            {
                return this;
            }

            return null;
        }

        public void SetValueWithoutCommand(object value)
        {
            // A non-string value throws InvalidCastException before any event is raised. Null is
            // accepted.
            Value = (string)value;
            PropertyChanged(this, new PropertyAdapterUpdateEventArgs(true, false));
        }

        public TypeConverter TypeConverter { get; }
        public object TypeEditor => null;
        public bool ReadOnly => true;
        public bool Browsable => true;
        public bool Enable => true;
        public string PropertyName { get; }

        public object PropertyOwner => null;
        public Type PropertyType => typeof(string);
    }
}
