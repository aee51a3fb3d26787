/*
 * Handles the navigation command that jumps to a line in a system test case's text editor and can
 * also highlight a node there. OnExecute checks that the context object is a system-testcase
 * browsable and reads the line number and an optional UID from the command arguments. GotoLine
 * then dispatches a text-editor Goto command to the view held since construction. Only when that
 * succeeds and a UID is given does it look the node up in the view's logic tree, select it up to
 * the next sibling or the end of its text, and scroll the caret into view.
 */
using System;
using System.Drawing;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.NonUndoAction
{
    /// <summary>
    /// Implements the command "GotoHandling".
    /// </summary>
    internal class GotoHandling : BaseCommandHandler
    {
        #region Declarations

        /// <summary>
        /// Editor on which the Goto command runs and whose selection and caret are changed; fixed
        /// for the lifetime of the handler.
        /// </summary>
        private readonly PLITextView m_ViewControl;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <exception cref="ArgumentNullException">If viewControl is null</exception>
        public GotoHandling(PLITextView viewControl)
        {
            if (viewControl == null)
            {
                throw new ArgumentNullException(nameof(viewControl));
            }
            m_ViewControl = viewControl;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Checks whether this command is responsible for the given command object.
        /// </summary>
        /// <param name="command"></param>
        /// <exception cref="ArgumentNullException">command == null</exception>
        /// <exception cref="ArgumentException">command.CommandID == null</exception>
        /// <returns>True if responsible, else False</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            return command.CommandID == "Application.GotoNavigation";
        }

        /// <summary>
        /// Updates the commands UI
        /// </summary>
        /// <param name="command">The command object</param>
        /// <param name="updateUi">UIUpdate object</param>
        /// <exception cref="ArgumentNullException">If command is null</exception>
        /// <exception cref="ArgumentNullException">If updateUI is null</exception>
        /// <returns>True if commands UI could be updated</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            // Enable this command
            updateUi.Enabled = true;
            return true;
        }

        /// <summary>
        /// Performs the command action
        /// </summary>
        /// <param name="command">ICommand</param>
        /// <exception cref="ArgumentNullException">command == null</exception>
        /// <returns>Command result</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            //Command argumentes
            if (command.ContextObject == null)
            {
                // ContextObject is NULL, then we cancel processing
                return new CommandResult(CommandReturnCodes.Passed);
            }

            // A context that is not a browsable, or is a browsable of another type, is rejected
            // with an exception rather than ignored.
            if (!(command.ContextObject is IBrowsable systemTestBrowsable) ||
                systemTestBrowsable.GetBrowsableType().TypeName != "SystemTest.Browsable.SystemTestcase")
            {
                throw new ArgumentException("Invalid context object");
            }

            // At least one argument is required; a collection that lacks the line number still
            // passes this check and ends below with Passed.
            if (command.Arguments == null || command.Arguments.Count < 1)
            {
                throw new ArgumentException("Invalid Command arguments");
            }

            // The as cast gives null for anything that is not a boxed int, so a wrong argument
            // type is treated like a missing line number.
            var lineNumber = command.Arguments["Goto.LineNumber"] as System.Nullable<int>;
            var uIDNumber = command.Arguments["UId"] as System.Nullable<int>;
            if (!lineNumber.HasValue)
            {
                // Without a line number nothing is executed and the result is Passed, as for a
                // null context.
                return new CommandResult(CommandReturnCodes.Passed);
            }

            return GotoLine(lineNumber.Value, uIDNumber);
        }

        private CommandResult GotoLine(int lineNumber, System.Nullable<int> uId)
        {
            // Negative lines such as -1 end with Passed without touching the editor; 0 and above
            // go on to the editor.
            if (lineNumber <= -1)
            {
                return new CommandResult(CommandReturnCodes.Passed);
            }

            var gotoLineCommand = m_ViewControl.CommandProcessor.CreateCommand("Application.TextEditor.Goto");
            // The first entry, keyed by the command ID, holds the value Goto.Line, which names the
            // second entry carrying the target line.
            gotoLineCommand.Arguments = new NameObjectCollection
            { 
                { "Application.TextEditor.Goto", "Goto.Line" },
                { "Goto.Line", lineNumber}
            };
            // Aims the command at this view's own dispatcher target so that it acts on this
            // editor.
            gotoLineCommand.CommandTarget = m_ViewControl.CmdDispatcher.CommandTarget;

            CommandResult commandResult = m_ViewControl.Execute(gotoLineCommand);

            // A failed jump is returned unchanged and no selection is attempted.
            if (commandResult.ReturnCode != CommandReturnCodes.Ok)
            {
                return commandResult;
            }

            // Without a UID, moving to the line is the whole result.
            if (!uId.HasValue)
            {
                return commandResult;
            }
            
            // The hard casts throw InvalidCastException if the view is not a ViewControl or its
            // logic is not a PLLogicBase; the null check below covers a UID with no node.
            var gotoNode = (PLINode)((PLLogicBase)((ViewControl)m_ViewControl).TestLogic).Tree.GetNodeFromUID(Convert.ToInt32(uId), null, false);
            if (gotoNode != null)
            {
                IPLISelectionHandler selectionHandler = m_ViewControl.SelectionHandler;
                selectionHandler.HasSelection = true;

                // The selection starts at offset 0 of the node, so it covers the whole node text.
                selectionHandler.StartSelectionRangeNode = new ChangeNode(gotoNode, 0, ChangeNodeOrientation.Right, ChangeNodeGranularity.Deep);

                if (gotoNode.NextSib == null)
                {
                    // Last node, select all to then end of text
                    selectionHandler.EndSelectionPositionRC = new Point { Y = lineNumber, X = gotoNode.DeepText.Length };
                }
                else
                {

                    // Ending at offset 0 of the next sibling selects exactly this node and nothing
                    // after it.
                    selectionHandler.EndSelectionRangeNode = new ChangeNode(gotoNode.NextSib, 0, ChangeNodeOrientation.Right, ChangeNodeGranularity.Deep);
                }
                // scrolling to the selection position of the node
                m_ViewControl.CaretHandler.MoveVisibleAreaToCaret(false, null);
            }
            // The goto result is returned even when no node matches the UID; the caret then stays
            // on the line and the selection is left unchanged.
            return commandResult;
        }
        #endregion
    }
}
