/*
 * Presents one property of a property container as an adapter of its own: value, state and
 * metadata go to the adapter the container returns for the name, while the type converter lives on
 * the wrapper and change events are raised again from it.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.PlcSim.BL.Common.PropertyAdapters
{
    /// <summary>
    /// A property of a core object's property container, shown with a converter of its own.
    /// </summary>
    public class AdapterWrapper : IPropertyAdapter
    {
        private readonly IPropertyAdapter Inner;
        private readonly ICommandProcessor CommandProcessor;

        public AdapterWrapper(string propertyName, IPropertyContainer container, ICommandProcessor commandProcessor)
        {
            Inner = container[propertyName];
            CommandProcessor = commandProcessor;
            // The wrapper re-raises the inner change with itself as sender, so listeners see the
            // wrapper rather than the inner adapter.
            Inner.PropertyChanged += (sender, args) => PropertyChanged(this, args);
        }

        /// <summary>
        /// The no-op handler means the forwarding lambda above never calls a null event when nobody
        /// has subscribed.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged = (sender, args) => { };

        /// <summary>
        /// Not forwarded: null until a caller sets it, whatever converter the inner adapter has.
        /// </summary>
        public TypeConverter TypeConverter { get; set; }

        public object PropertyValue
        {
            get { return Inner.PropertyValue; }
            set { Inner.PropertyValue = value; }
        }

        public void SetValueWithoutCommand(object value) => Inner.SetValueWithoutCommand(value);
        /// <summary>
        /// A request for a type the wrapper implements, such as IPropertyAdapter, returns the
        /// wrapper itself; anything else goes to the inner adapter.
        /// </summary>
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : Inner.GetService(serviceType);
        public bool Browsable => Inner.Browsable;
        public bool Enable => Inner.Enable;
        public bool ReadOnly => Inner.ReadOnly;
        public string PropertyName => Inner.PropertyName;
        public object PropertyOwner => Inner.PropertyOwner;
        public Type PropertyType => Inner.PropertyType;
        public object TypeEditor => Inner.TypeEditor;
    }
}
