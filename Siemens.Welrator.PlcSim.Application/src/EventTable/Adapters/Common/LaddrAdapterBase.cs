/*
 * Base for adapters that edit a logical address, shown as an auto-complete solution. The
 * constructor resolves the hardware registry, the auto-complete source and the converter from Ioc.
 * It registers the auto-complete provider and a validator as services, and raises PropertyChanged
 * whenever the registry reports an update. Derived classes only map Laddr to their model.
 */
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.Application.EventTable.Presentation;
using Siemens.Welrator.PlcSim.Application.EventTable.TypeConverters;
using Siemens.Welrator.PlcSim.Application.EventTable.Validators;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common
{
	internal abstract class LaddrAdapterBase<TModel> : EventAdapterBase<TModel, LaddrAutoCompleteSolution> where TModel : INotifyPropertyChanged
	{
		private readonly HardwareObjects ModuleRegistry;
		private readonly LaddrAutoComplete LaddrAutoComplete;

		protected abstract uint Laddr { get; set; }


		protected LaddrAdapterBase(TModel model, string observedProperty, IEventDataAccess dataAccess) : base(model, observedProperty, dataAccess)
		{
			ModuleRegistry = Ioc.Resolve<HardwareObjects>();
			LaddrAutoComplete = Ioc.Resolve<LaddrAutoComplete>();
			TypeConverter = Ioc.Resolve<LaddrConverter>();

			AddService<IAutoCompletionSolutionProvider>(LaddrAutoComplete);
			AddService<IPropertyValidateValue>(new LaddrValidator());
			ModuleRegistry.Updated += FirePropertyChanged;
		}

		public override TypeConverter TypeConverter { get; }

		/// <summary>
		/// Each read builds a fresh solution from the stored address, and each write keeps only the
		/// solution's Laddr.
		/// </summary>
		protected override LaddrAutoCompleteSolution Value
		{
			get { return LaddrAutoComplete.CreateSolution(Laddr); }
			set { Laddr = value.Laddr; }
		}

		public override void Dispose()
		{
			ModuleRegistry.Updated -= FirePropertyChanged;
		}
	}
}
