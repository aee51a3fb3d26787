/*
 * Edits a ChannelEvent's ErrorType as an unsigned number limited to 0 through 0xffff. The value is
 * shown and parsed by a hexadecimal converter and stored directly on the model through Value.
 */
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common.TypeConverters;
using Siemens.Welrator.PlcSim.Common.Validators;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class DiagChannelErrorTypeAdapter : EventAdapterBase<ChannelEvent, uint>
    {
        public DiagChannelErrorTypeAdapter(ChannelEvent model, IEventDataAccess dataAccess) : base(model, nameof(ChannelEvent.ErrorType), dataAccess)
        {
            // Registers the range check as a service during construction. The upper bound 0xffff
            // is the largest value that fits in 16 bits.
            AddService<IPropertyValidateValue>(new RangeValidator<uint>(0U, 0xffff));
        }

        /// <summary>
        /// A new converter is created on each read. The 4 lines up with the four hex digits of the
        /// 0xffff bound.
        /// </summary>
        public override TypeConverter TypeConverter => IntegerConverterCreator.UintConverter(NumberFormat.Hex, 4);

        protected override uint Value
        {
            get => Model.ErrorType;
            set => Model.ErrorType = value;
        }
    }
}
