/*
 * Exposes the IsTriggerChecked flag of the data access's event row as an editable boolean property
 * named "IsTriggerChecked".
 */
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class IsTriggerCheckedAdapter : EventAdapterBase<EventRow, bool>
    {
        /// <summary>
        /// Each get returns a new BooleanConverter, which converts between the flag and its text
        /// form.
        /// </summary>
        public override TypeConverter TypeConverter
        {
            get
            {
                return new BooleanConverter();
            }
        }

        protected override bool Value
        {
            get
            {
                return base.Model.IsTriggerChecked;
            }

            set
            {
                base.Model.IsTriggerChecked = value;
            }
        }

        /// <summary>
        /// The row comes from dataAccess.EventRow. Unlike the ModuleState adapters, this
        /// constructor takes no separate model argument.
        /// </summary>
        public IsTriggerCheckedAdapter(IEventDataAccess dataAccess)
            : base(dataAccess.EventRow, "IsTriggerChecked", dataAccess)
        {
        }
    }
}
