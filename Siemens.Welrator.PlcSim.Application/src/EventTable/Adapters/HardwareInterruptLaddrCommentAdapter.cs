/*
 * Exposes the LaddrComment text of a HardwareInterrupt as an event-table property named
 * "LaddrComment".
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class HardwareInterruptLaddrCommentAdapter : EventAdapterBase<HardwareInterrupt, string>
    {
        /// <summary>
        /// Both accessors read and write base.Model.LaddrComment directly, with no trimming or null
        /// handling of their own and no TypeConverter override.
        /// </summary>
        protected override string Value
        {
            get
            {
                return base.Model.LaddrComment;
            }

            set
            {
                base.Model.LaddrComment = value;
            }
        }

        public HardwareInterruptLaddrCommentAdapter(HardwareInterrupt model, IEventDataAccess dataAccess)
            : base(model, "LaddrComment", dataAccess)
        {
        }
    }
}
