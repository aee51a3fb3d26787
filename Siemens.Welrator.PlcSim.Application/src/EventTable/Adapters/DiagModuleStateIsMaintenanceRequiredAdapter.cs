/*
 * Exposes the IsMaintenanceRequired flag of a ModuleState as an editable event-table property
 * named "IsMaintenanceRequired", reading and writing it on base.Model.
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
    internal class DiagModuleStateIsMaintenanceRequiredAdapter : EventAdapterBase<ModuleState, bool>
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
                return base.Model.IsMaintenanceRequired;
            }

            set
            {
                base.Model.IsMaintenanceRequired = value;
            }
        }

        /// <summary>
        /// The model and the data access are handed straight to the base along with the property
        /// name.
        /// </summary>
        public DiagModuleStateIsMaintenanceRequiredAdapter(ModuleState model, IEventDataAccess dataAccess)
            : base(model, "IsMaintenanceRequired", dataAccess)
        {
        }
    }
}
