using Siemens.Automation.Basics.Browsing;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.Openness.PropertyAdapters;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    /// <summary>
    /// Wraps a chart partition. It exposes Name and Comment property adapters and handles the
    /// delete command. Every other command goes to DccObjectRole, which handles creation and passes
    /// the rest further up. The parent is a ChartRole for the partition's chart.
    /// </summary>
    internal class DccChartPartitionRole : DccObjectRole<IChartPartition>
    {
        public DccChartPartitionRole(IChartPartition partition, IWorkingContext workingContext, IBrowsable parentCacheInitializer = null)
            : base(partition, workingContext, parentCacheInitializer)
        {
        }

        //------------------------------------------------------------------------
        #region RoleBase Overrides

        public override IDccPropertyAdapter InternalGetPropertyAdapter(string name)
        {
            switch (name)
            {
                case "Name":
                    return new ChartPartitionNamePropertyAdapter(this);
                case "Comment":
                    return new ChartPartitionCommentPropertyAdapter(this);
            }
            // Property names other than Name and Comment have no adapter.
            return null;
        }

        public override CommandResult Execute(ICommand command)
        {
            // Only deletion is handled here. "Common.Create" and everything else go to the base
            // role.
            if (command.CommandID == "Common.Delete")
            {
                return ExecuteDeletion();
            }
            return base.Execute(command);
        }

        protected override IBrowsable GetParentRole()
        {
            // Built only when DccObjectRole's parent cache is empty.
            return new ChartRole(DccObject.Chart, WorkingContext);
        }

        /// <summary>
        /// Deletes the statement partition
        /// </summary>
        /// <returns>the result of the operation</returns>
        private CommandResult ExecuteDeletion()
        {
            // A partition that is not IDeletable is reported as success and left unchanged.
            IDeletable deletable = DccObject as IDeletable;
            if (deletable != null)
            {
             // This is a direct cast, unlike the "as" used by the block and connection roles. If
             // Delete returned something other than an IEsResult, it would throw instead of
             // passing null.
             return Utilities.CreateCommandResult((IEsResult)deletable.Delete(), WorkingContext);
            }
            return new CommandResult(CommandReturnCodes.NoError);
        }

        #endregion
        //------------------------------------------------------------------------
    }
}
