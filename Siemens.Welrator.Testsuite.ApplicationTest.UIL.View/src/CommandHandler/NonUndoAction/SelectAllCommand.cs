/*
 * Selects the whole test case in the textual editor. Execute sets the selection from the first
 * child of the syntax tree root to the tree's end-of-text node, then scrolls the caret into view
 * and repaints the control. For undo it reports that it adds no change; it has no macro support
 * and returns empty descriptions.
 */
using System;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.ActionContext;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.Testsuite.Common.Resources.Properties;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.TextualEditor;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.NonUndoAction
{
    /// <summary>
    /// Select all command.
    /// </summary>
    #region ReSharperDoNotReformatSwitchter
    /// @cond DOCLEVEL_IMPL
    internal class SelectAllCommand : ICommandHandler, ICommandTarget
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="viewControl"></param>
        internal SelectAllCommand(ViewControl viewControl)
        {
            // Execute works only on this control's selection handler and tree, so the view is
            // mandatory.
            if (viewControl == null)
            {
                throw new ArgumentNullException("viewControl");
            }

            m_ViewControl = viewControl;
        }

        #region ICommandHandler Members

        public bool IsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Responsible only for the select-all command ID; a null command or ID throws.
            return (command.CommandID == "Application.SelectAll");
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // Always enabled, independent of what the editor contains.
            updateUi.Enabled = true;
            return true;
        }

        public CommandResult Execute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Complete TestCase selection
            m_ViewControl.SelectionHandler.HasSelection = true;
            // The start anchor is the root's first child, so the root node itself is not in the
            // range; the cast requires tree nodes to implement IPLINode.
            m_ViewControl.SelectionHandler.StartSelectionRangeNode = new ChangeNode((IPLINode)m_ViewControl.TestLogic.Tree.Root.FirstChild, 0, ChangeNodeOrientation.ChangeLeftInformationList, ChangeNodeGranularity.Node);
            // The end anchor is the end-of-text node at offset 0, so the range covers everything
            // before it.
            m_ViewControl.SelectionHandler.EndSelectionRangeNode = new ChangeNode((IPLINode)m_ViewControl.TestLogic.Tree.EoT, 0, ChangeNodeOrientation.ChangeLeftInformationList, ChangeNodeGranularity.Node);
            
            // Scrolling and repaint
            m_ViewControl.CaretHandler.MoveVisibleAreaToCaret(false);
            // Invalidate forces a repaint so the new selection shows right away.
            m_ViewControl.Invalidate();            
            return new CommandResult(CommandReturnCodes.OK);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            // Selecting changes no document data, so nothing is recorded for undo.
            return TargetUndoBehavior.TargetCommandAddsNoChange;
        }

        public string CreateMacro(ICommand command)
        {
            // Macro recording is not supported; callers receive NotSupportedException.
            throw new NotSupportedException();
        }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // All three out values receive the same MultiLanguageString instance.
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString(string.Empty);
        }

        #endregion

        /// <summary>
        /// View Control.
        /// </summary>
        private readonly ViewControl m_ViewControl;
    }
    /// @endcond
    #endregion ReSharperRestoreFormatSwithcher
}
