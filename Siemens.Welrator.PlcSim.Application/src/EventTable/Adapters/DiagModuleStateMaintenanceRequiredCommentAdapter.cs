/*
 * Exposes the MaintenanceRequiredComment text of a ModuleState as an event-table property named
 * "MaintenanceRequiredComment". No TypeConverter override is declared here.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class DiagModuleStateMaintenanceRequiredCommentAdapter : EventAdapterBase<ModuleState, string>
    {
        /// <summary>
        /// Both accessors pass the string straight through to base.Model. They do no trimming,
        /// defaulting or null handling of their own.
        /// </summary>
        protected override string Value
        {
            get
            {
                return base.Model.MaintenanceRequiredComment;
            }

            set
            {
                base.Model.MaintenanceRequiredComment = value;
            }
        }

        public DiagModuleStateMaintenanceRequiredCommentAdapter(ModuleState model, IEventDataAccess dataAccess)
            : base(model, "MaintenanceRequiredComment", dataAccess)
        {
        }
    }
}
