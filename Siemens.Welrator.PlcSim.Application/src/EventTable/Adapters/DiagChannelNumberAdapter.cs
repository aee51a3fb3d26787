/*
 * Edits a ChannelEvent's ChannelNumber. Unlike the error-type adapters, the validator comes from
 * the caller rather than being fixed here, and text conversion goes through the shared
 * ChannelNumberConverter instance.
 */
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Application.EventTable.TypeConverters;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class DiagChannelNumberAdapter : EventAdapterBase<ChannelEvent, uint>
    {
        public DiagChannelNumberAdapter(ChannelEvent model, IPropertyValidateValue validator, IEventDataAccess dataAccess) : base(model, nameof(ChannelEvent.ChannelNumber), dataAccess)
        {
            AddService(validator);
        }
        
        /// <summary>
        /// Returns the same converter object on every read, unlike the hex adapters, which build a
        /// new one per access.
        /// </summary>
        public override TypeConverter TypeConverter => ChannelNumberConverter.Instance;

        protected override uint Value
        {
            get => Model.ChannelNumber;
            set => Model.ChannelNumber = value;
        }
    }
}
