/*
 * Exposes the Type field of one hardware interrupt as an editable decimal cell. Value reads and
 * writes the model directly, and the constructor passes the model, the name "Type" and the data
 * access to the base class and adds a 0 to 255 range check.
 */
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common.TypeConverters;
using Siemens.Welrator.PlcSim.Common.Validators;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    /// <summary>
    /// Interrupt type as a decimal number.
    /// </summary>
    internal class HardwareInterruptTypeAdapter : EventAdapterBase<HardwareInterrupt, uint>
    {
        public override TypeConverter TypeConverter
        {
            get
            {
                return IntegerConverterCreator.UintConverter(NumberFormat.Decimal, 0);
            }
        }

        protected override uint Value
        {
            get
            {
                // No value is cached here, so a change made elsewhere to the model's Type shows on
                // the next read.
                return base.Model.Type;
            }

            set
            {
                base.Model.Type = value;
            }
        }

        public HardwareInterruptTypeAdapter(HardwareInterrupt model, IEventDataAccess dataAccess)
            : base(model, "Type", dataAccess)
        {
            // Only 0 to 255 is accepted even though the field is uint; 300, for example, fails
            // validation.
            AddService<IPropertyValidateValue>(new RangeValidator<uint>(0u, 255u, null));
        }
    }
}
