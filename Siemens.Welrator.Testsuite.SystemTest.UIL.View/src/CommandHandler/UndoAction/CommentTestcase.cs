/*
 * Comments lines in a text view in or out, with one class serving two command IDs. The ID picks
 * the direction. The range is the current selection or, without one, an empty range at the caret.
 * The view's change action performs the edit, and the command is enabled only while the view is
 * not read-only.
 */
using System;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.UndoAction
{
    /// <summary>
    /// Comments the lines of the editor's selection (or the caret's line) in or out: one instance
    /// serves "Testsuite.SystemTest.CommentTestcase", another "Testsuite.SystemTest.UnCommentTestcase".
    /// </summary>
    internal class CommentTestcase : BaseCommandHandler
    {
        private const string c_CommentId = "Testsuite.SystemTest.CommentTestcase";
        private readonly PLITextView m_ViewControl;

        internal CommentTestcase(PLITextView viewControl)
        {
            m_ViewControl = viewControl ?? throw new ArgumentNullException(nameof(viewControl));
        }

        protected override bool OnIsResponsible(ICommand command)
        {
            // A null command matches neither ID and returns false.
            return command?.CommandID == c_CommentId || command?.CommandID == "Testsuite.SystemTest.UnCommentTestcase";
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            updateUi.Enabled = !m_ViewControl.ReadOnly;
            return true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            var selection = m_ViewControl.SelectionHandler;
            ChangeNode caret = m_ViewControl.CaretHandler.CaretRangeNode;
            // Without a selection, the caret position serves as both range ends.
            ChangeRange range = selection.HasSelection ? selection.SelectionRange : new ChangeRange(caret, caret);
            // true comments the range; the uncomment ID passes false.
            m_ViewControl.ViewLogic.PLLogic.ChangeAction.ExecuteComment(command.CommandID == c_CommentId, range);
            return new CommandResult(CommandReturnCodes.Ok);
        }

        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.TargetCommandAddsNoChange;
        }
    }
}
