/*
 * Exposes one named property of an observable model through IPropertyAdapter. Derived classes
 * implement Value to read and write the model. Edits through PropertyValue go through the data
 * access with an undo text, while SetValueWithoutCommand writes directly. The constructor
 * subscribes to the model's PropertyChanged and passes on changes of the observed property as the
 * adapter's own PropertyChanged event, until Dispose detaches it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common
{
	internal abstract partial class EventAdapterBase<TModel, TProperty> : IPropertyAdapter
		where TModel : INotifyPropertyChanged
	{

		protected readonly IEventDataAccess DataAccess;

		protected abstract TProperty Value { get; set; }

		/// <summary>
		/// observedProperty must match the model's property name exactly, because OnPropertyChanged
		/// compares it as a string and EventUndoDescriptions looks it up by the same name.
		/// </summary>
		protected EventAdapterBase(TModel model, string observedProperty,IEventDataAccess dataAccess)
		{
			Services = new Dictionary<Type, object>();
			Model = model;
			PropertyName = observedProperty;
			DataAccess = dataAccess;
			Browsable = true;
			Enable = true;
			Model.PropertyChanged += OnPropertyChanged;
		}

		protected TModel Model {get; }

		public object GetService(Type serviceType)
		{
			if (!Services.ContainsKey(serviceType))
			{
				return null;
			}
			return Services[serviceType];
		}

		public virtual void SetValueWithoutCommand(object value)
		{
			if (value is TProperty)
				Value = (TProperty) value;
		}

		public virtual object PropertyValue
		{
			get { return Value; }
			set
			{
				// A null value, or a value of another type, fails this test and is ignored, so no
				// update and no undo step are recorded.
				if (value is TProperty)
				{
					string convertedValue = TypeConverter != null ? TypeConverter.ConvertToString(value) : value.ToString();
					// The write is handed to DataAccess as a delegate together with the undo text,
					// instead of being run here directly.
					DataAccess.Update(() => SetValueWithoutCommand(value), GetUndoDescription(convertedValue));
				}
			}
		}

		protected virtual MultiLanguageString GetUndoDescription(string convertedValue)
		{
			return EventUndoDescriptions.Get(typeof(TModel), PropertyName, convertedValue);
		}

		public virtual TypeConverter TypeConverter { get; }
		public virtual object TypeEditor { get; }

		public bool ReadOnly { get; protected set; }

		public bool Browsable { get; protected set; }

		public bool Enable { get; protected set; }

		public string PropertyName { get; }

        public object PropertyOwner { get; protected set; }

		public Type PropertyType
		{
			get { return typeof(TProperty); }
		}

		public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

		protected void AddService<TService>(TService service)
		{
			Services[typeof (TService)] = service;
		}

		protected void FirePropertyChanged()
		{
			PropertyChanged?.Invoke(this, new PropertyAdapterUpdateEventArgs(true, false));
		}
		private void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			if (args.PropertyName == PropertyName)
			{
				FirePropertyChanged();
			}
		}

		public virtual void Dispose()
		{
			Model.PropertyChanged -= OnPropertyChanged;
		}
	}
}
