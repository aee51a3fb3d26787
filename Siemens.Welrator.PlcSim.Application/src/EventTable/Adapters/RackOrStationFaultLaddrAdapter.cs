/*
 * Binds the logical address of a rack or station fault event to the shared address editing of its
 * base class. The second constructor takes an event row and adapts that row's
 * RackOrStationFaultEvent.
 */
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
	internal class RackOrStationFaultLaddrAdapter : LaddrAdapterBase<RackOrStationFaultEvent>
	{
		protected override uint Laddr
		{
			get { return Model.Laddr; }
			set { Model.Laddr = value; }
		}

		public RackOrStationFaultLaddrAdapter(RackOrStationFaultEvent model, IEventDataAccess dataAccess)
			: base(model, "Laddr", dataAccess)
		{
		}

		public RackOrStationFaultLaddrAdapter(EventRow eventRow, IEventDataAccess dataAccess)
			: this(eventRow.RackOrStationFaultEvent, dataAccess)
		{
		}
	}
}
