using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tags
{
    /// <summary>
    /// Holds one value for display. It reports itself read-only and not browsable, and never raises
    /// PropertyChanged.
    /// </summary>
    internal class SimpleAdapter : IPropertyAdapter, IServiceProvider
    {
        public SimpleAdapter(string propertyName, object propertyValue)
        {
            // PropertyType reads the value's runtime type, so a null value makes that property
            // throw.
            PropertyValue = propertyValue;
            PropertyName = propertyName;
        }

        /// <summary>
        ///     <see cref="IPropertyAdapter" />
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged =
            (sender, args) => { };

        /// <summary>
        ///     <see cref="IServiceProvider" />
        /// </summary>
        public object GetService(Type serviceType)
        {
            // Serves only IPropertyAdapter, and answers with this adapter itself.
            if (serviceType == typeof(IPropertyAdapter))
                return this;
            return null;
        }

        /// <summary>
        ///     <see cref="IPropertyAdapter" />
        /// </summary>
        public void SetValueWithoutCommand(object value)
        {
            // Replaces the value directly. No PropertyChanged event is raised.
            PropertyValue = value;
        }

        /// <summary>
        ///     <see cref="IPropertyAdapter" />
        /// </summary>
        public object PropertyValue { get; set; }

        /// <summary>
        ///     <see cref="IPropertyAdapter" />
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        ///     <see cref="IPropertyAdapter" />
        /// </summary>
        public object PropertyOwner => null;

        /// <summary>
        ///     <see cref="IPropertyAdapter" />
        /// </summary>
        public Type PropertyType => PropertyValue.GetType();

        /// <summary>
        ///     <see cref="IPropertyAdapter" />
        /// </summary>
        public TypeConverter TypeConverter => null;

        /// <summary>
        ///     <see cref="IPropertyAdapter" />
        /// </summary>
        public object TypeEditor => null;

        /// <summary>
        ///     <see cref="IPropertyAdapter" />
        /// </summary>
        public bool ReadOnly => true;

        /// <summary>
        ///     <see cref="IPropertyAdapter" />
        /// </summary>
        public bool Browsable => false;

        /// <summary>
        ///     <see cref="IPropertyAdapter" />
        /// </summary>
        public bool Enable => true;
    }
}
