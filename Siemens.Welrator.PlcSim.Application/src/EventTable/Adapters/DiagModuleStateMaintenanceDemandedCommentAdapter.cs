/*
 * Exposes the MaintenanceDemandedComment text of a ModuleState as an event-table property named
 * "MaintenanceDemandedComment". No TypeConverter override is declared here.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Application.EventTable.Adapters.Common;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.TypeConverters;

namespace Siemens.Welrator.PlcSim.Application.EventTable.Adapters
{
    internal class DiagModuleStateMaintenanceDemandedCommentAdapter : EventAdapterBase<ModuleState, string>
    {
        /// <summary>
        /// Both accessors pass the string straight through to base.Model. They do no trimming,
        /// defaulting or null handling of their own.
        /// </summary>
        protected override string Value
        {
            get
            {
                return base.Model.MaintenanceDemandedComment;
            }

            set
            {
                base.Model.MaintenanceDemandedComment = value;
            }
        }

        public DiagModuleStateMaintenanceDemandedCommentAdapter(ModuleState model, IEventDataAccess dataAccess)
            : base(model, "MaintenanceDemandedComment", dataAccess)
        {
        }
    }
}
