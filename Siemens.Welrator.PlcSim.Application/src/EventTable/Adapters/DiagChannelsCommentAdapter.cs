/*
 * Exposes the ChannelsComment text of a DiagnosticErrorInterrupt to the event table. The adapter
 * names that property to EventAdapterBase and reads and writes it on the model through Value.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class DiagChannelsCommentAdapter: EventAdapterBase<DiagnosticErrorInterrupt, string>
    {
        public DiagChannelsCommentAdapter(DiagnosticErrorInterrupt model, IEventDataAccess dataAccess) : base(model, nameof(DiagnosticErrorInterrupt.ChannelsComment), dataAccess)
        {
        }

        protected override string Value
        {
            get => Model.ChannelsComment;
            set => Model.ChannelsComment = value;
        }
    }
}
