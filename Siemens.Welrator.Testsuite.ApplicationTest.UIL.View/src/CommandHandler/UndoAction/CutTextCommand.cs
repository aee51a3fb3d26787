using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.TextualEditor;
using System;
using System.Windows.Forms;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.UndoAction
{
    /// <summary>
    /// Class for Cut text command
    /// </summary>
    class CutTextCommand : ICommandHandler
    {
        #region Private Fields
        /// <summary>
        /// The view control instance
        /// </summary>
        private readonly ViewControl m_ViewControl;

        /// <summary>
        /// Editor string to avoid magic string
        /// </summary>
        private const string Editor = "ApplicationTestEditor";
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of type Cut text command
        /// </summary>
        /// <param name="viewControl">view control instance</param>
        internal CutTextCommand(ViewControl viewControl)
        {
            if (viewControl == null)
            {
                throw new ArgumentNullException("viewControl");
            }
            m_ViewControl = viewControl;
        }
        #endregion
        #region ICommandHandler Members

        /// <summary>
        /// Checks whether it is responsible for the
        /// command or not.
        /// </summary>
        /// <param name="command">
        /// Command for which validation is to be done.
        /// </param>
        /// <returns>
        /// True if responsible,
        /// False otherwise.
        /// </returns>
        public bool IsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            return command.CommandID == "Common.Cut";
        }

        /// <summary>
        /// Updates UI for the command according
        /// to the current state.
        /// </summary>
        /// <param name="command">
        /// Command for which UI is to be updated.
        /// </param>
        /// <param name="updateUi">
        /// Command UI update instance.
        /// </param>
        /// <returns>
        /// True if the UI state could be updated.
        /// </returns>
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

            // A missing or non-bool HasSelection argument counts as no selection, because the
            // failed cast gives null and GetValueOrDefault turns that into false.
            bool hasSelection = (command.Arguments["SelectionHandler.HasSelection"] as bool?).GetValueOrDefault();

            // If either node is missing from the arguments, cut is disabled instead of throwing.
            var selectionStart = command.Arguments["SelectionHandler.StartRangeNode"] as ChangeNode;
            var selectionEnd = command.Arguments["SelectionHandler.EndRangeNode"] as ChangeNode;

            // Check whether the selection contains any text for cut operation
            bool enableCut = (hasSelection &&
                              selectionStart != null &&
                              selectionEnd != null &&
                              !selectionStart.Equals(selectionEnd));

            // Returning true means the state was updated, even when the command is left disabled.
            updateUi.Enabled = enableCut;
            return true;
        }

        /// <summary>
        /// Invokes the command and applies modifications.
        /// </summary>
        /// <param name="command">
        /// Command which is invoked.
        /// </param>
        /// <returns>
        /// Command status information.
        /// </returns>
        public CommandResult Execute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            IDataObject toClipboard = command.Arguments["PLITextView.IDataObject"] as IDataObject;
            ChangeNode selectionStart = command.Arguments["SelectionHandler.StartRangeNode"] as ChangeNode;
            ChangeNode selectionEnd = command.Arguments["SelectionHandler.EndRangeNode"] as ChangeNode;

            // With no data object from the view there is nothing to fill. The command then reports
            // success and no text is removed.
            if (toClipboard == null)
            {
                return (new CommandResult(CommandReturnCodes.Success));
            }

            // The source site utility is created for a delete operation and disposed when the
            // block ends. Its formatter cache is detached inside the block, so the whole cut has
            // to stay within the using.
            using (IClipboardUtility clipboardSourceSite =
                ClipboardUtility.CreateSourceSiteUtility(m_ViewControl.WorkingContext,
                Operation.Delete))
            {
                // The selection can run backwards, with the end before the start. The range is
                // always built with the earlier node first. Nodes that compare as 0 take the
                // second branch.
                ChangeRange range =
                    (selectionEnd.CompareTo(selectionStart) > 0) ?
                        new ChangeRange(selectionStart,
                            selectionEnd, ChangeNodeGranularity.Byte) :
                        new ChangeRange(selectionEnd,
                            selectionStart, ChangeNodeGranularity.Byte);

                // The data object is filled before CutRange, while the selected text is still in
                // the view.
                m_ViewControl.ViewLogic.PLLogic.FillDataObject(toClipboard, range);

                // The text is read before the cut for the same reason. It is later stored as plain
                // text.
                string data = range.Text;
                m_ViewControl.ViewLogic.CutRange(range);

                // If the source site produced its own data object, that object replaces the
                // view's. The text and the editor name are then written to whichever object is
                // used.
                IDataObject sourceSiteDataObject =
                    clipboardSourceSite.FormatterCache.Detach();
                if (sourceSiteDataObject != null)
                {
                    toClipboard = sourceSiteDataObject;
                }

                toClipboard.SetData(DataFormats.Text, data);
                // The editor name is stored under a custom format next to the plain text.
                toClipboard.SetData("Siemens.Welrator.Testsuite.ApplicationTest",
                                    Editor);

                clipboardSourceSite.ClipboardService.SetClipboardData(
                    toClipboard);
            }

            return (new CommandResult(CommandReturnCodes.Success));
        }

        /// <summary>
        /// Gets Undo behavior for the command.
        /// </summary>
        /// <param name="command">
        /// Command which is executed.
        /// </param>
        /// <returns>
        /// Undo behavior.
        /// </returns>
        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            // Every cut is added to undo/redo.
            return TargetUndoBehavior.AddCommandToUndoRedo;
        }

        /// <summary>
        /// Creates a macro for the command.
        /// </summary>
        /// <param name="command">
        /// Command for which macro is to be created.
        /// </param>
        /// <returns>
        /// Macro string for the command.
        /// </returns>
        public string CreateMacro(ICommand command)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets Description for the command.
        /// </summary>
        /// <param name="command">
        /// Command for which description is needed.
        /// </param>
        /// <param name="simpleDescription">
        /// Simple description string.
        /// </param>
        /// <param name="detailedDescription">
        /// Detailed description string.
        /// </param>
        /// <param name="tooltipText">
        /// Tooltip text.
        /// </param>
        public void GetDescription(ICommand command,
                                    out MultiLanguageString simpleDescription,
                                    out MultiLanguageString detailedDescription,
                                    out MultiLanguageString tooltipText)
        {
            // All three texts use the delete-text resource, so undo history shows a cut as a text
            // deletion.
            simpleDescription = detailedDescription = tooltipText =
              new MultiLanguageString("UndoRedo_DeleteText", typeof(Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.Editor));
        }
        #endregion
    }
}
