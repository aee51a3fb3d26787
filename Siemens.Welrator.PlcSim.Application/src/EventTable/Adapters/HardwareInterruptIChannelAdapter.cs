/*
 * Exposes a hardware interrupt's IChannel number as an editable unsigned value shown in decimal,
 * with a range check registered as a validation service.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using System.ComponentModel;
using Siemens.Welrator.PlcSim.Common.TypeConverters;
using Siemens.Welrator.PlcSim.Common.Validators;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class HardwareInterruptIChannelAdapter : EventAdapterBase<HardwareInterrupt, uint>
    {
        public override TypeConverter TypeConverter
        {
            get
            {
                // A new converter is created on each get. NumberFormat.Decimal selects decimal
                // text for the channel.
                return IntegerConverterCreator.UintConverter(NumberFormat.Decimal, 0);
            }
        }

        protected override uint Value
        {
            get
            {
                return base.Model.IChannel;
            }

            set
            {
                base.Model.IChannel = value;
            }
        }

        public HardwareInterruptIChannelAdapter(HardwareInterrupt model, IEventDataAccess dataAccess)
            : base(model, "IChannel", dataAccess)
        {
            // The RangeValidator is offered as the IPropertyValidateValue service with bounds 0
            // and 255. A channel of 255 lies inside that range, while 256 lies outside it.
            AddService<IPropertyValidateValue>(new RangeValidator<uint>(0u, 255u, null));
        }
    }
}
