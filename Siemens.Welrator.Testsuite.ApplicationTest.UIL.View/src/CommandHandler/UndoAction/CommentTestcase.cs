/*
 * Handles the comment and uncomment commands for a PLITextView: the command ID picks the
 * direction, and the selection, or else an empty range at the caret, goes to the rule manager's
 * TryComment.
 */
using System;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser.Rules;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.UndoAction
{
    /// <summary>
    /// Comments or uncomments the selected lines (the caret's line without a selection) through
    /// the editor's comment rule.
    /// </summary>
    internal class CommentTestcase : BaseCommandHandler
    {
        private const string c_CommentId = "Testsuite.ApplicationTest.CommentTestcase";
        private const string c_UnCommentId = "Testsuite.ApplicationTest.UnCommentTestcase";
        private readonly PLITextView m_ViewControl;

        internal CommentTestcase(PLITextView viewControl)
        {
            m_ViewControl = viewControl ?? throw new ArgumentNullException(nameof(viewControl));
        }

        protected override bool OnIsResponsible(ICommand command)
        {
            // The null-conditional makes a null command match neither ID instead of throwing.
            return command?.CommandID == c_CommentId || command?.CommandID == c_UnCommentId;
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            // The handler always claims the update, and it only disables the entry for read-only
            // views.
            updateUi.Enabled = !m_ViewControl.ReadOnly;
            return true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            var selection = m_ViewControl.SelectionHandler;
            ChangeNode caret = m_ViewControl.CaretHandler.CaretRangeNode;
            // Without a selection, both ends of the range are the same caret node.
            ChangeRange range = selection.HasSelection ? selection.SelectionRange : new ChangeRange(caret, caret);
            // The direct cast throws if the rule manager is not a RuleManager.
            var ruleManager = (RuleManager)m_ViewControl.ViewLogic.PLLogic.PLLRuleManager;
            // TryComment's outcome is ignored, so the command reports Ok either way.
            ruleManager.TryComment(new PLLRuleContext(string.Empty, range, range), command.CommandID == c_CommentId);
            return new CommandResult(CommandReturnCodes.Ok);
        }

        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.TargetCommandAddsNoChange;
        }
    }
}
