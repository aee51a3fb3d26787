/*
 * Exposes the Action of a pull-or-plug event as a choice of Pull, Plug and PlugWrongModule with
 * localized names. Each write goes straight to the model's Action property.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
	internal class PullOrPlugActionAdapter : EnumAdapterBase<PullOrPlugEvent, PullOrPlugAction>
	{
		protected override PullOrPlugAction Value
		{
			get { return Model.Action; }
			set { Model.Action = value; }
		}

		protected override Dictionary<PullOrPlugAction, MultiLanguageString> StringMappings
		{
			get
			{
				// A new dictionary is built on every read. The base TypeConverter reads this
				// property once for the names and once more for the standard values.
				return new Dictionary<PullOrPlugAction, MultiLanguageString>
				{
					{PullOrPlugAction.Pull, MultiLanguage.Load(() => Resources.PullOptionText)},
					{PullOrPlugAction.Plug, MultiLanguage.Load(() => Resources.PlugOptionText)},
					{PullOrPlugAction.PlugWrongModule, MultiLanguage.Load(() => Resources.PlugWrongModuleOptionText)}
				};
			}
		}

		public PullOrPlugActionAdapter(PullOrPlugEvent model, IEventDataAccess dataAccess) : base(model, "Action", dataAccess)
		{
		}
	}
}
