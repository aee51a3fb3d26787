/*
 * Exposes the free-text SeverityComment of a ChannelEvent to the event table. That property name
 * and the data access go to EventAdapterBase, and Value reads and writes the model field directly.
 */
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class DiagChannelSeverityCommentAdapter : EventAdapterBase<ChannelEvent, string>
    {
        public DiagChannelSeverityCommentAdapter(ChannelEvent model, IEventDataAccess dataAccess) : base(model, nameof(ChannelEvent.SeverityComment), dataAccess)
        {
        }

        protected override string Value
        {
            get => Model.SeverityComment;
            set => Model.SeverityComment = value;
        }
    }
}
