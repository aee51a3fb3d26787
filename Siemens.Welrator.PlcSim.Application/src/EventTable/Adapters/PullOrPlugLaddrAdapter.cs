/*
 * Binds the logical address of a pull-or-plug event to the shared address editing of its base
 * class. The second constructor takes an event row and adapts that row's PullOrPlugEvent.
 */
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
	internal class PullOrPlugLaddrAdapter : LaddrAdapterBase<PullOrPlugEvent>
	{
		protected override uint Laddr
		{
			get { return Model.Laddr; }
			set { Model.Laddr = value; }
		}

		public PullOrPlugLaddrAdapter(PullOrPlugEvent model, IEventDataAccess dataAccess) : base(model, "Laddr", dataAccess)
		{
		}

		public PullOrPlugLaddrAdapter(EventRow row, IEventDataAccess dataAccess) : this(row.PullOrPlugEvent, dataAccess)
		{
		}
	}
}
