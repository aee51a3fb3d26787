/*
 * Exposes the LaddrComment text of a pull-or-plug event. Undo descriptions name it after the
 * address parameter followed by the comment text.
 */
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
	internal class PullOrPlugLaddrCommentAdapter : EventAdapterBase<PullOrPlugEvent, string>
	{
		protected override string Value
		{
			get { return Model.LaddrComment; }
			set { Model.LaddrComment = value; }
		}
		public PullOrPlugLaddrCommentAdapter(PullOrPlugEvent model, IEventDataAccess dataAccess) : base(model, "LaddrComment", dataAccess)
		{
		}
	}
}
