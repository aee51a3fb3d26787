/*
 * Comment-column adapter for sim-table rows that adds nothing of its own and hands the
 * transaction, property name, undo description and row identity resolver to CommentAdapter.
 */
namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
    using Siemens.Welrator.PlcSim.VariableService;

    public class SimTableCommentAdapter : CommentAdapter
    {
        public SimTableCommentAdapter(
            ObjectFrameTransaction inTransaction,
            CommentPropertyName propertyName,
            UndoDescription undoDescription,
            RowIdentityTagOrAddress rowName)
            : base(inTransaction, propertyName, undoDescription, rowName)
        {
        }
    }
}
