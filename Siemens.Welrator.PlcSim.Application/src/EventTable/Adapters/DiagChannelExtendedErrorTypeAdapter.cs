/*
 * Edits a ChannelEvent's ExtendedErrorType as an unsigned number limited to 0 through 0xffff. Text
 * goes through a hexadecimal converter, and the value is stored directly on the model through
 * Value.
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
    internal class DiagChannelExtendedErrorTypeAdapter : EventAdapterBase<ChannelEvent, uint>
    {
        public DiagChannelExtendedErrorTypeAdapter(ChannelEvent model, IEventDataAccess dataAccess) : base(model, nameof(ChannelEvent.ExtendedErrorType), dataAccess)
        {
            // Adds the 16-bit range check as a service during construction. Values above 0xffff
            // (65535) fall outside it.
            AddService<IPropertyValidateValue>(new RangeValidator<uint>(0U, 0xffff));
        }

        /// <summary>
        /// A fresh converter is built on every read. The 4 matches the four hex digits of the
        /// 0xffff bound.
        /// </summary>
        public override TypeConverter TypeConverter => IntegerConverterCreator.UintConverter(NumberFormat.Hex, 4);

        protected override uint Value
        {
            get => Model.ExtendedErrorType;
            set => Model.ExtendedErrorType = value;
        }
    }
}
