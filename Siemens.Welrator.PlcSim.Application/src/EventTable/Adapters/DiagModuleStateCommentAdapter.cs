/*
 * Exposes the ModuleStateComment text of a DiagnosticErrorInterrupt to the event table. That
 * property name and the data access go to EventAdapterBase, and Value maps straight onto the model
 * field.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class DiagModuleStateCommentAdapter : EventAdapterBase<DiagnosticErrorInterrupt, string>
    {
        public DiagModuleStateCommentAdapter(DiagnosticErrorInterrupt model, IEventDataAccess dataAccess) : base(model, nameof(DiagnosticErrorInterrupt.ModuleStateComment), dataAccess)
        {
        }

        protected override string Value
        {
            get => Model.ModuleStateComment;
            set => Model.ModuleStateComment = value;
        }
    }
}
