/*
 * Keeps a value of T in memory and offers it to the property UI, with a type converter, read-only
 * flags, change handlers and extra services. An adapter can only be made through the nested
 * Builder. The builder fills in one instance step by step, and Build hands back that same
 * instance. GetService looks up services by exact type in a dictionary that starts with the
 * adapter itself.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Common.TypeConverters;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.PlcSim.Common.PropertyAdapters
{
    public class StandardPropertyAdapter<T> : IPropertyAdapter
    {
        /// <summary>
        /// Keys are exact types. A lookup by a base class or interface that was not added returns
        /// null.
        /// </summary>
        private readonly IDictionary<Type, object> Services = new Dictionary<Type, object>();

        private T Value;

        public virtual bool Enable { get; private set; } = true;

        /// <summary>
        /// Private, so the nested Builder is the only way to make an instance. The adapter
        /// registers itself under its closed type, for example StandardPropertyAdapter&lt;long&gt;.
        /// </summary>
        private StandardPropertyAdapter()
        {
            Services.Add(GetType(), this);
        }

        public virtual object GetService(Type serviceType)
        {
            if(!Services.ContainsKey(serviceType))
                return null;

            return Services[serviceType];
        }

        public virtual void SetValueWithoutCommand(object value)
        {
            // This is an unboxing cast. A boxed int given to a StandardPropertyAdapter<long>
            // throws InvalidCastException. So does null when T is a value type.
            Value = (T)value;
            // Raised after each set, even when the value is unchanged.
            PropertyChanged?.Invoke(this, new PropertyAdapterUpdateEventArgs());
        }

        public virtual object PropertyValue
        {
            get { return Value;}
            set { SetValueWithoutCommand(value); }
        }

        public virtual TypeConverter TypeConverter { get; private set; }

        public virtual object TypeEditor { get; private set; }
        public virtual bool ReadOnly { get; private set; }
        public virtual bool Browsable { get; private set; }
        public string PropertyName { get; private set; }

        public virtual object PropertyOwner { get; private set; }
        public virtual Type PropertyType { get { return typeof(T);} }
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

        /// <summary>
        /// The value defaults to default(T), for example 0, false or null.
        /// </summary>
        public static Builder GetBuilder(string name, T value = default(T))
        {
            return new Builder(name, value);
        }
        
        /// <summary>
        /// All builder steps change the one adapter created in the constructor. Calling them after
        /// Build still changes the adapter already returned.
        /// </summary>
        public class Builder
        {
            private readonly StandardPropertyAdapter<T> Adapter;
            
            internal Builder(string name, T value)
            {
                Adapter = new StandardPropertyAdapter<T> {Value = value, PropertyName = name};
            }
            
            public Builder AsReadOnly()
            {
                // Sets both flags together, so the UI shows the property as read-only and also
                // disabled.
                Adapter.Enable = false;
                Adapter.ReadOnly = true;
                return this;
            }

            public Builder WithValidator(IPropertyValidateValue validator)
            {
                // Dictionary.Add throws ArgumentException when the key already exists. Calling
                // this twice on one builder fails.
                Adapter.Services.Add(typeof(IPropertyValidateValue), validator);
                
                return this;
            }

            public Builder WithAutoCompleteProvider(IAutoCompletionSolutionProvider autoCompleteProvider)
            {
                Adapter.Services.Add(typeof(IAutoCompletionSolutionProvider), autoCompleteProvider);
                
                return this;
            }

            public Builder WithTypeConverter(TypeConverter converter)
            {
                Adapter.TypeConverter = converter;
                return this;
            }

            public Builder WithChangeHandler(EventHandler<PropertyAdapterUpdateEventArgs> handler)
            {
                // Subscribes the handler to the adapter's event, so it runs on every later
                // SetValueWithoutCommand.
                Adapter.PropertyChanged += handler;
                return this;
            }

            public Builder WithServices(IDictionary<Type,object> services)
            {
                // A null or empty dictionary leaves the services unchanged.
                if (services == null || services.Count == 0)
                {
                    return this;
                }

                foreach (var typedServices in services)
                {
                    // An entry whose type is already registered throws ArgumentException,
                    // including the adapter's own type.
                    Adapter.Services.Add(typedServices);
                }

                return this;
            }

            public StandardPropertyAdapter<T> Build()
            {
                return Adapter;
            }
        }
    }
}
