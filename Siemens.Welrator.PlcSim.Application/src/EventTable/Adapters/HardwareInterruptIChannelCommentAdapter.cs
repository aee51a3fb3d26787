/*
 * Exposes the IChannelComment text of a HardwareInterrupt as an event-table property named
 * "IChannelComment", passing the string to and from base.Model unchanged.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class HardwareInterruptIChannelCommentAdapter : EventAdapterBase<HardwareInterrupt, string>
    {
        /// <summary>
        /// No TypeConverter or validator is set up for this text. The IChannel adapter, by
        /// contrast, adds a decimal converter and a 0–255 range check to the channel number.
        /// </summary>
        protected override string Value
        {
            get
            {
                return base.Model.IChannelComment;
            }

            set
            {
                base.Model.IChannelComment = value;
            }
        }

        public HardwareInterruptIChannelCommentAdapter(HardwareInterrupt model, IEventDataAccess dataAccess)
            : base(model, "IChannelComment", dataAccess)
        {
        }
    }
}
