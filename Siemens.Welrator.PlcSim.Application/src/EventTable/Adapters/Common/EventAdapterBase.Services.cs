using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common
{
	internal abstract partial class EventAdapterBase<TModel, TProperty>
		where TModel : INotifyPropertyChanged
	{
		/// <summary>
		/// The services AddService registered, by their type; GetService reads them.
		/// </summary>
		private readonly Dictionary<Type, object> Services;
	}
}
