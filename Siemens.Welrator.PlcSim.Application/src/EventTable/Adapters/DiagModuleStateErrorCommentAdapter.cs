/*
 * Edits the ErrorComment text of a ModuleState, the nested state of a diagnostic error interrupt.
 * The property name goes to EventAdapterBase, and Value reads and writes the model field directly.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class DiagModuleStateErrorCommentAdapter : EventAdapterBase<ModuleState, string>
    {
        public DiagModuleStateErrorCommentAdapter(ModuleState model, IEventDataAccess dataAccess) : base(model, nameof(ModuleState.ErrorComment), dataAccess)
        {
        }

        protected override string Value
        {
            get => Model.ErrorComment;
            set => Model.ErrorComment = value;
        }
    }
}
