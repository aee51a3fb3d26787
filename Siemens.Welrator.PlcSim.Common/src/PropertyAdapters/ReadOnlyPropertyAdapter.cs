using Siemens.Automation.Basics;
using System;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.PlcSim.Common.PropertyAdapters
{
    /// <summary>
    /// Shows a fixed MultiLanguageString and rejects every write. PropertyType reports string while
    /// PropertyValue returns the MultiLanguageString itself.
    /// </summary>
    public class ReadOnlyPropertyAdapter : IPropertyAdapter
    {
        /// <summary>
        /// As the name suggests the snippet is not possible to be manipulated and therefore always readonly.
        /// </summary>
        public bool ReadOnly { get; } = true;

        /// <summary>
        /// The snippet adapter is always browsable.
        /// </summary>
        public bool Browsable { get; } = true;


        /// <summary>
        /// Defines the type of the underlying value.
        /// </summary>
        public Type PropertyType { get; } = typeof(string);

        private readonly MultiLanguageString Value;

        /// <summary>
        /// A read only property adapter.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="value">Value of the property.</param>
        public ReadOnlyPropertyAdapter(string name, MultiLanguageString value = null)
        {
            PropertyName = name;
            // Value stays null when none is passed; PropertyValue then returns null.
            Value = value;
        }

        /// <summary>
        /// Offers no services, not even itself.
        /// </summary>
        public object GetService(Type serviceType)
        {
            return null;
        }

        public void SetValueWithoutCommand(object value)
        {
            // The PropertyValue setter routes here too, so every write attempt raises
            // InvalidOperationException naming the property.
            throw new InvalidOperationException($"Property {PropertyName} is read-only");
        }

        /// <summary>
        /// Never raised in this class, since the value cannot change.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

        /// <summary>
        /// The underlying value.
        /// </summary>
        public object PropertyValue
        {
            get => Value;
            set => SetValueWithoutCommand(value);
        }

        /// <summary>
        /// TypeConverter which shall be user by PropertyInspector or PropertyGrid.
        /// </summary>
        public System.ComponentModel.TypeConverter TypeConverter { get; }

        /// <summary>
        /// Editor for a certain Property.
        /// </summary>
        public object TypeEditor { get; }

        /// <summary>
        /// Determines whether the property is editable or not.
        /// </summary>
        public bool Enable { get; }

        /// <summary>
        /// Name of the property which shall be displayed in the UI.
        /// </summary>
        public string PropertyName { get; }

        /// <summary>
        /// The reference to the underlying property owner. Could be used to navigate to an item (e.g. to 
        /// select it). This reference could be a CoreObject for example.
        /// </summary>
        public object PropertyOwner { get; }
    }
}
