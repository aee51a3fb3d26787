/*
 * Exposes the FaultTypeComment text of a rack or station fault event. Undo descriptions name it
 * after the fault type parameter followed by the comment text.
 */
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
	internal class RackOrStationFaultFaultTypeCommentAdapter : EventAdapterBase<RackOrStationFaultEvent, string>
	{
		protected override string Value
		{
			get { return Model.FaultTypeComment; }
			set { Model.FaultTypeComment = value; }
		}

		public RackOrStationFaultFaultTypeCommentAdapter(RackOrStationFaultEvent model, IEventDataAccess dataAccess) : base(model, "FaultTypeComment", dataAccess)
		{
		}
	}
}
