/*
 * Opens the sequence table view for the first command object, using undo parameters built from the
 * command. On close it runs the base handling, then removes the table's grid from the shared grid
 * registry.
 */
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.Util;
using Siemens.Welrator.PlcSim.Sequence;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.CommandTargets
{
    [UsedImplicitly]
    internal class SequenceTableEditorDisplayer : EditorDisplayer
    {
        public SequenceTableEditorDisplayer() : base("SequenceTableView")
        { }

        protected override void ShowFrame(ICommand command)
        {
            var parameters = CreateUndoParameters(command);
            var sequenceTable = (ICoreObject)command.CommandObjects[0];
            // A null first command object opens nothing.
            if (sequenceTable == null) return;
            ShowFrame(sequenceTable, parameters);
        }

        protected override void FrameClosed(ICoreObject table)
        {
            base.FrameClosed(table);
            SequenceGridControls.DomainGrids.Remove(table);
        }
    }
}
