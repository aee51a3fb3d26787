/*
 * Exposes the fault type of a rack or station fault event as a choice of Fault and Return with
 * localized names. The mapping table is created once for each adapter instance and reused for
 * every converter that the base class builds.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
	internal class RackOrStationFaultFaultTypeAdapter : EnumAdapterBase<RackOrStationFaultEvent, FaultType>
	{
		protected override Dictionary<FaultType, MultiLanguageString> StringMappings { get; } = new Dictionary
			<FaultType, MultiLanguageString>
			{
				{FaultType.Fault, MultiLanguage.Load(() => Resources.FailOptionText)},
				{FaultType.Return, MultiLanguage.Load(() => Resources.ReturnOptionText)}
			};

		protected override FaultType Value
		{
			get { return Model.FaultType; }
			set { Model.FaultType = value; }
		}

		public RackOrStationFaultFaultTypeAdapter(RackOrStationFaultEvent model, IEventDataAccess dataAccess) : base(model, "FaultType", dataAccess)
		{
		}
	}
}
