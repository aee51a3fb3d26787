/*
 * Exposes the IsMaintenanceDemanded flag of a ModuleState as an editable event-table property
 * named "IsMaintenanceDemanded", reading and writing it on base.Model.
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
    internal class DiagModuleStateIsMaintenanceDemandedAdapter : EventAdapterBase<ModuleState, bool>
    {
        /// <summary>
        /// Each get returns a new BooleanConverter, so text such as "True" or "False" converts to
        /// and from the flag.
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
                return base.Model.IsMaintenanceDemanded;
            }

            set
            {
                base.Model.IsMaintenanceDemanded = value;
            }
        }

        /// <summary>
        /// The model and the data access are handed straight to the base along with the property
        /// name.
        /// </summary>
        public DiagModuleStateIsMaintenanceDemandedAdapter(ModuleState model, IEventDataAccess dataAccess)
            : base(model, "IsMaintenanceDemanded", dataAccess)
        {
        }
    }
}
