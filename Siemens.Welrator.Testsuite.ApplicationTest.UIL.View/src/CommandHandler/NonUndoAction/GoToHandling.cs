/*
 * Handles go-to navigation for a test case open in the textual editor. OnExecute checks that the
 * context object is a test case browsable and reads a line number and an optional UId from the
 * command arguments. GotoLine then sends the editor's own Goto command through the view. When a
 * UId is given and its node is found, it selects that node up to its next sibling or to the end of
 * its text and scrolls the caret into view. The view passed to the constructor is the only state,
 * used for both the inner command and the selection.
 */
using System;
using System.Drawing;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.TextualEditor;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.NonUndoAction
{
    /// <summary>
    /// Handler class to handle Goto navigation for the Testsuite
    /// Non-undoable commands are handled here.
    /// </summary>
    #region ReSharperDoNotReformatSwitchter
    /// @cond DOCLEVEL_IMPL
    internal class GotoHandling : BaseCommandHandler
    {
        /// <summary>
        /// Textual view instance attached to DLC
        /// </summary>
        private readonly PLITextView m_ViewControl;

        /// <param name="viewControl">Textual view instance attached to DLC</param>
        public GotoHandling(PLITextView viewControl)
        {
            // The view is required because every path that moves the caret dispatches through it.
            if (viewControl == null)
            {
                throw new ArgumentNullException("viewControl");
            }

            m_ViewControl = viewControl;
        }

        #region OverridenMeathods

        /// <summary>
        /// Checks whether the command is the goto navigation command
        /// </summary>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            return (command.CommandID == "Application.GotoNavigation");
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // Always enabled, whether or not the command carries usable arguments; the assigned
            // value, true, is what gets returned.
            return (updateUi.Enabled = true);
        }
        
        /// <summary>
        /// Executes Goto navigation command
        /// </summary>
        /// <param name="command">Command with all the relevant information</param>
        /// <returns>Command Result</returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if, command parameter is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown if
        /// 1) contextObject entity is not null, but invalid
        /// 2) command.Arguments is null or empty
        /// </exception>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // A missing context object means nothing to do, while a context object of the wrong
            // kind throws just below.
            if (command.ContextObject == null)
            {
                return new CommandResult(CommandReturnCodes.NoAction); //No context object specified
            }

            var contextObj = command.ContextObject as IBrowsable;
            // The browsable type name must match the test case type exactly; other browsables, and
            // objects that are not IBrowsable, throw.
            if (contextObj == null || contextObj.GetBrowsableType().TypeName != "ApplicationTest.Browsable.Testcase")
            {
                throw new ArgumentException("Invalid context object");
            }

            // Only checks that at least one argument exists; the specific entries are read next.
            if (command.Arguments == null || command.Arguments.Count < 1)
            {
                throw new ArgumentException("Invalid Command arguments");
            }

            // The as int? casts give null when an entry is null or not a boxed int, so a line
            // number boxed as another type, such as a long, counts as missing.
            var lineNumber = command.Arguments["Goto.LineNumber"] as int?;
            var uId = command.Arguments["UId"] as int?;

            // Without a line number nothing moves, even if a UId was given.
            if (!lineNumber.HasValue)
            {
                return new CommandResult(CommandReturnCodes.NoAction);
            }
            
            return GotoLine(lineNumber.Value, uId);
        }


        #endregion
        
        #region PrivateMethods
        /// <summary>
        /// Moves the current caret to given line 
        /// </summary>
        /// <param name="lineNumber">Given line.</param>
        /// <param name="uId"> </param>
        /// <returns></returns>
        private CommandResult GotoLine(int lineNumber, int? uId)
        {
            // Negative line numbers mean no target; zero and above are passed on to the editor.
            if (lineNumber <= -1)
            {
                return new CommandResult(CommandReturnCodes.NoAction);
            }

            //Moves the cursor to specified positions
            ICommand cmd = m_ViewControl.CommandProcessor.CreateCommand("Application.TextEditor.Goto");
            // The inner command's arguments name the Goto mode and carry the target line
            // unchanged.
            cmd.Arguments = new NameObjectCollection
                                {
                                    { "Application.TextEditor.Goto", "Goto.Line" },
                                    { "Goto.Line", lineNumber }
                                };

            // Routes the inner command to the view dispatcher's command target before the view
            // executes it.
            cmd.CommandTarget = m_ViewControl.CmdDispatcher.CommandTarget;
            CommandResult result = m_ViewControl.Execute(cmd);

            // If moving the caret failed, that result is returned unchanged and no selection is
            // attempted.
            if (result.ReturnCode != CommandReturnCodes.OK)
            {
                return result;
            }

            // Without a UId the caret move alone is the result.
            if (!uId.HasValue) 
            {
                return result;
            }

            // The PLITextView must actually be a ViewControl here to reach its test logic and
            // syntax tree; otherwise the cast throws InvalidCastException.
            var textContext = ((ViewControl)m_ViewControl).TestLogic;
            Tree tree = textContext.Tree;

            // Convert.ToInt32 just unboxes the non-null int?. The cast to PLINode throws if the
            // tree returns a node of another type, while a null result skips the selection and
            // still returns the caret result.
            PLINode plINode = (PLINode)tree.GetNodeFromUID(Convert.ToInt32(uId), null, false);

            if (plINode != null)
            {
                IPLISelectionHandler plSelectionHandler = m_ViewControl.SelectionHandler;
                plSelectionHandler.HasSelection = true;
                plSelectionHandler.StartSelectionRangeNode = new ChangeNode(plINode, 0, ChangeNodeOrientation.ChangeLeftInformationList, ChangeNodeGranularity.Node);

                if (plINode.NextSib == null)
                {
                    plSelectionHandler.EndSelectionPositionRC = (new Point(plINode.DeepText.Length, lineNumber));
                }
                else
                {
                    // Otherwise the selection runs up to the start of the next sibling, covering
                    // the whole node.
                    plSelectionHandler.EndSelectionRangeNode = new ChangeNode(plINode.NextSib, 0, ChangeNodeOrientation.ChangeLeftInformationList, ChangeNodeGranularity.Node);
                }

                // Scrolls so the caret stays visible after the selection changes.
                m_ViewControl.CaretHandler.MoveVisibleAreaToCaret(false);
            }

            return result;
            
        }
        #endregion

    }
    /// @endcond
    #endregion ReSharperRestoreFormatSwithcher
};
