/*
 * Edits the IsError flag of a ModuleState as a boolean. Text is converted through a
 * BooleanConverter that is newly created on each read of TypeConverter, and the value is stored
 * straight on the model.
 */
using System.ComponentModel;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class DiagModuleStateIsErrorAdapter: EventAdapterBase<ModuleState, bool>
    {
        public DiagModuleStateIsErrorAdapter(ModuleState model, IEventDataAccess dataAccess) : base(model, nameof(ModuleState.IsError), dataAccess)
        {
        }

        public override TypeConverter TypeConverter => new BooleanConverter();

        protected override bool Value
        {
            get => Model.IsError;
            set => Model.IsError = value;
        }
    }
}
