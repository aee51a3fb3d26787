/*
 * Base for adapters whose property is an enumeration-like value shown with localized names. A
 * derived class supplies the value-to-text table. Every read of TypeConverter builds a new
 * EnumTypeConverter from that table and from the standard values, which by default are the table's
 * keys.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common
{
	internal abstract class EnumAdapterBase<TModel, TProperty> : EventAdapterBase<TModel, TProperty> where TModel : INotifyPropertyChanged
	{
		protected abstract Dictionary<TProperty, MultiLanguageString> StringMappings { get; }

		protected EnumAdapterBase(TModel model, string observedProperty, IEventDataAccess dataAccess) : base(model, observedProperty, dataAccess)
		{
		}

		public override TypeConverter TypeConverter
		{
			get
			{
				return new EnumTypeConverter<TProperty>(StringMappings, StandardValues);
			}
		}

		/// <summary>
		/// Override to offer fewer values, or other values, than the keys of StringMappings.
		/// </summary>
		protected virtual TypeConverter.StandardValuesCollection StandardValues
		{
			get { return new TypeConverter.StandardValuesCollection(StringMappings.Keys); }
		}
	}
}
