/*
 * Refreshes the tags of job rows in all sequence tables whenever the tag service reports updated
 * tags. Activate subscribes to the tag update event. The handler moves to the synchronizing
 * thread, returns if no project is open, and runs the update through the transaction's BreakUndo.
 * The update queries every SequenceRow in the project context. For grid rows of type
 * Set_to_Frequency or Set_to_Value, it computes a validated new address and applies it to the grid
 * row.
 */
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.SimTable.BusinessLogic;
using Siemens.Welrator.PlcSim.VariableService.Tags;
using Model = Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.Sequence
{
    /// <summary>
    /// Updates the tag names of the sequence tables after any change in tags occurs.
    /// </summary>
    public class SequenceTableRowUpdater
    {
	    private readonly CurrentProject Project;
	    private readonly RowUpdateUtility RowUpdateUtility;
	    private readonly TagService TagService;
        private readonly ObjectFrameTransaction Transaction;
	    private readonly ISynchronizeInvoke Sync;

	    /// <summary>
	    /// Ctor
	    /// </summary>
	    /// <param name="tagService">Watches for tag changes</param>
	    /// <param name="project">Finds the Project</param>
	    /// <param name="rowUpdateUtility">Gets the new tag value</param>
	    /// <param name="transaction">Sets the new tag value</param>
	    /// <param name="sync">Allows executing opertions on the ui thread</param>
	    public SequenceTableRowUpdater(TagService tagService, CurrentProject project, RowUpdateUtility rowUpdateUtility, ObjectFrameTransaction transaction, ISynchronizeInvoke sync)
        {
            TagService = tagService;
            Project = project;
            RowUpdateUtility = rowUpdateUtility;
            Transaction = transaction;
            Sync = sync;
            UnitySingletonExtension.RegisterSingleton(this);
        }

        /// <summary>
        /// Activates the updater.
        /// </summary>
        public void Activate()
        {
            // Removing the handler before adding it keeps it attached only once, even when
            // Activate is called repeatedly.
            TagService.TagsUpdated -= OnTagServiceUpdated;
            TagService.TagsUpdated += OnTagServiceUpdated;
        }

        private void OnTagServiceUpdated()
        {
            // Events raised on other threads are posted to the synchronizing thread and handled
            // there.
            if (Sync.InvokeRequired)
            {
                Sync.BeginInvoke(new System.Action(OnTagServiceUpdated), null);
                return;
            }

            // Without an open project there is no context to query, so nothing is updated.
            if (!Project.HasProject)
            {
                return;
            }

            Transaction.BreakUndo(UpdateRows);
        }

        private void UpdateRows()
        {
	        var coreContext = Project.GetDlcFromProjectContext<ICoreContext>("Siemens.Automation.ObjectFrame.CoreContext");
            // Selects the objects of every SequenceRow in the project, across all sequence tables.
            var expression = "USING Siemens.Welrator.PlcSim.BL.ObjectModel.Model SELECT row.OBJECTS FROM SequenceRow row";
            var query = coreContext.CreateQuery(expression);
            // The row collection is disposed once every row has been processed.
            using (var rows = coreContext.GetCoreObjectCollection(query))
            {
                foreach (ICoreObject row in rows)
                {
                    UpdateAddressAndValidate(row);
                }
            }
        }

        private void UpdateAddressAndValidate(ICoreObject row)
        {
            var sequenceGridRow = Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid.SequenceGridRow.GetBl(row);
            // Rows without a grid row, or with any other action type, are skipped.
            if (sequenceGridRow == null || !IsJobRow(sequenceGridRow)) return;
            var address = row.GetAttributes<BL.ObjectModel.Model.IAddress>();
            // The stored address is passed in, and the validated replacement is written to the
            // grid row through UpdateTag.
            var updated = RowUpdateUtility.GetNewAddressWithValidation(address);
            sequenceGridRow?.UpdateTag(updated);
        }

        private static bool IsJobRow(Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid.SequenceGridRow row)
        {
            // Only these two action types count as job rows for tag updating.
            return row.RowType == ActionType.Set_to_Frequency || row.RowType == ActionType.Set_to_Value;
        }
    }
}
