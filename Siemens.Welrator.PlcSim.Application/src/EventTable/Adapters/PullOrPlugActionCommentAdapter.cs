/*
 * Exposes the free-text ActionComment of a pull-or-plug event. In undo descriptions,
 * "ActionComment" is named after the action parameter followed by the comment text.
 */
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
	internal class PullOrPlugActionCommentAdapter : EventAdapterBase<PullOrPlugEvent, string>
	{
		protected override string Value
		{
			get { return Model.ActionComment; }
			set { Model.ActionComment = value; }
		}

		public PullOrPlugActionCommentAdapter(PullOrPlugEvent model, IEventDataAccess dataAccess) : base(model, "ActionComment", dataAccess)
		{
		}
	}
}
