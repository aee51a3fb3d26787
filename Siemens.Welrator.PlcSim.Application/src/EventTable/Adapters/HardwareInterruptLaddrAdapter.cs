/*
 * Binds the Laddr value of a HardwareInterrupt through LaddrAdapterBase, which takes a Laddr
 * override in place of a Value override.
 */
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class HardwareInterruptLaddrAdapter : LaddrAdapterBase<HardwareInterrupt>
    {
        protected override uint Laddr
        {
            get
            {
                return base.Model.Laddr;
            }

            set
            {
                base.Model.Laddr = value;
            }
        }

        public HardwareInterruptLaddrAdapter(HardwareInterrupt model, IEventDataAccess dataAccess)
            : base(model, "Laddr", dataAccess)
        {
        }

        /// <summary>
        /// Takes the row's HardwareInterrupt member. In a protobuf oneof that member is populated
        /// only when EventCase is HardwareInterrupt, so this constructor suits such rows.
        /// </summary>
        public HardwareInterruptLaddrAdapter(EventRow eventRow, IEventDataAccess dataAccess)
            : this(eventRow.HardwareInterrupt, dataAccess)
        {
        }
    }
}
