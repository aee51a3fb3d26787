/*
 * Selects the whole text of the editor view for "Application.SelectAll". It marks a selection as
 * present and spans it from the root's first child to the tree's EoT node. It then scrolls the
 * visible area to the caret and invalidates the view. No undo entry is added, and macro creation
 * is not supported.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.NonUndoAction
{
    /// <summary>
    /// "Application.SelectAll" in the system test editor: selects the whole test case text.
    /// </summary>
    internal class SelectAllCommand : ICommandHandler, ICommandTarget
    {
        private readonly ViewControl m_ViewControl;

        internal SelectAllCommand(ViewControl viewControl)
        {
            m_ViewControl = viewControl ?? throw new ArgumentNullException(nameof(viewControl));
        }

        public bool IsResponsible(ICommand command)
        {
            return command?.CommandID == "Application.SelectAll";
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            updateUi.Enabled = true;
            return true;
        }

        public CommandResult Execute(ICommand command)
        {
            var tree = m_ViewControl.TestLogic.Tree;
            m_ViewControl.SelectionHandler.HasSelection = true;
            // Both ends use offset 0 at node granularity. The range therefore runs from the start
            // of the root's first child to the start of EoT. The casts throw InvalidCastException
            // if those nodes are not IPLINode.
            m_ViewControl.SelectionHandler.StartSelectionRangeNode = new ChangeNode((IPLINode)tree.Root.FirstChild, 0, ChangeNodeOrientation.ChangeLeftInformationList, ChangeNodeGranularity.Node);
            m_ViewControl.SelectionHandler.EndSelectionRangeNode = new ChangeNode((IPLINode)tree.EoT, 0, ChangeNodeOrientation.ChangeLeftInformationList, ChangeNodeGranularity.Node);
            m_ViewControl.CaretHandler.MoveVisibleAreaToCaret(false);
            m_ViewControl.Invalidate();
            return new CommandResult(CommandReturnCodes.OK);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            // Selecting changes no document content, so the command reports that it adds no change
            // for undo.
            return TargetUndoBehavior.TargetCommandAddsNoChange;
        }

        public string CreateMacro(ICommand command)
        {
            throw new NotSupportedException();
        }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // All three out values receive the same empty MultiLanguageString instance.
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString(string.Empty);
        }
    }
}
