/*
 * Runs one autocomplete session in the text editor. GetInitialText adopts a range, derives the
 * filter text from it and subscribes to caret, key-up and folding events, which keep that text
 * current and push it to the popup wrapper. Key handlers and caret moves end the session when the
 * filter text runs out. A selection from the popup is run through a ConfirmIntellisenseResult
 * command, whose callback may ask the range's ConfirmFinishingFunction how to finish and then
 * inserts the text through Insert commands. StopIntellisense tears everything down and raises
 * UninstallContainer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.UI.Controls.WindowlessFramework;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Carries whether focus should go back to the parent control, and the confirmed solution text,
    /// which is null when the session stops without a selection.
    /// </summary>
    internal class IntellisenseEditContainerEventArgs : EventArgs
    {
        public IntellisenseEditContainerEventArgs(bool setFocusToParent, string solution)
        {
            SetFocusToParent = setFocusToParent;
            Solution = solution;
        }

        public bool SetFocusToParent { get; private set; }
        public string Solution { get; private set; }
    }

    internal class IntellisenseEditContainer
    {
        ViewControl m_View;
        ISolutionProvider m_SolutionProvider;
        IIntellisenseWrapper m_IntellisenseWrapper;
        IntellisenseRange m_Range;
        /// <summary>
        /// The current filter text passed to the wrapper. It comes from the range prefix, from
        /// caret moves or from an inserted solution, and is null after cleanup.
        /// </summary>
        string m_PreviousText;
        public event EventHandler<IntellisenseEditContainerEventArgs> UninstallContainer;

        /// <summary>
        /// True only while ConfirmFinishingFunction runs. During that time StopIntellisense only
        /// unsubscribes and does not clean up.
        /// </summary>
        public bool IsFinishing { get; private set; }
        private IPLICaretHandler CaretHandler { get { return ((IPLITextView)m_View).CaretHandler; } }
        private IPLIFoldingManager FoldingHandler { get { return m_View.ViewLogic.PLLogic.FoldingManager; } }

        internal IntellisenseEditContainer(ViewControl testFrameworkView, IIntellisenseWrapper intellisenseWrapper)
        {
            m_View = testFrameworkView;
            // The provider must exist before attaching, because the attach step casts it to
            // SolutionProvider.
            m_SolutionProvider = GetSolutionProvider();
            AttachToIntellisenseWrapper(intellisenseWrapper);
        }

        /// <summary>
        /// Events are removed while m_View is still set, because CaretHandler and FoldingHandler
        /// read through it. The view is dropped last, and the container cannot be used again
        /// afterwards.
        /// </summary>
        internal void CleanUp()
        {
            DeleteInternalMembers();
            UnsubscribeEditorEvents();
            DetachFromIntellisenseWrapper();
            DetachFromIntellisenseSupport();
            DetachFromEditor();
        }

        internal void LocationUpdate()
        {
            Update(AutoCompletionFilterReason.None);
        }

        internal void Update(AutoCompletionFilterReason reason)
        {
            // This needs m_Range to be set, so it is valid only after GetInitialText has adopted a
            // range.
            m_IntellisenseWrapper.Update(m_PreviousText, reason, IntellisenseProvider.GetLocation(m_View), m_Range.StartedByShortCut);
        }

        internal string GetInitialText(IntellisenseRange iRange)
        {
            // A range without text is not adopted, and the earlier filter text is returned, which
            // is null on the first call.
            if (iRange.IntellisenseText != null)
            {
                // Unsubscribing first keeps repeated calls from attaching the handlers twice.
                UnsubscribeEditorEvents();
                m_Range = iRange;
                SubscribeEditorEvents();
                // For example, IntellisenseText "MotorSpeed" with FilterOffset 3 gives "Mot".
                m_PreviousText = GetIntellisenseText(iRange);
            }

            return m_PreviousText;
        }

        internal void SetIntellisenseSupport(SearchKind searchKind, IList<IDataAccess> keywords)
        {
            m_SolutionProvider.KindOfSearch = searchKind;
            // The keyword list is replaced wholesale rather than merged.
            m_SolutionProvider.Keywords.Clear();

            foreach (IDataAccess keyword in keywords)
            {
                m_SolutionProvider.Keywords.Add(keyword);
            }
        }

        internal void BeforeKeyDown(Keys keyCode)
        {
            switch (keyCode)
            {
                case Keys.Left:
                case Keys.Back:
                    {
                        // Removing or stepping back over the last filter character ends the
                        // session.
                        if (m_PreviousText.Length <= 1)
                        {
                            StopIntellisense(true);
                        }
                        else
                        {
                            // This finds the position one character before the caret. For example,
                            // at offset 0, with a previous edit node of length 4, the offset
                            // becomes 4 and then 3. If that node is empty, the step moves back one
                            // more node.
                            int offset = CaretHandler.CaretRangeNode.NodeOffset;
                            IPLINode node = CaretHandler.CaretRangeNode.Node;
                            if (offset == 0)
                            {
                                node = node.PrevEditNode();
                                offset = node.TextLength;
                            }

                            if (!node.IsRoot)
                            {   // Background) Get previous offset. 
                                offset--;
                                if (offset < 0)
                                {
                                    node = node.PrevEditNode();
                                    offset = node.TextLength;
                                }
                            }

                            // If no filtered text remains at that position, the session stops.
                            if (string.IsNullOrEmpty(m_Range.GetActualFilteredText(node, offset)))
                            {   // Background) This case happens when the deletion point goes acrosss the node length.
                                StopIntellisense(true);
                            }
                        }
                    }
                    break;
                case Keys.Delete:
                    {
                        // Delete at the end of an ordinary node, or on a whitespace node, would
                        // remove text outside the filter, so the session stops. Placeholders and
                        // the end-of-text node are exempt from the first test.
                        if (IsCaretEndOfNode() && !CaretHandler.CaretRangeNode.Node.IsPlaceHolder && !CaretHandler.CaretRangeNode.Node.IsEoT)
                        {
                            StopIntellisense(true);
                        }
                        else
                        {
                            if (CaretHandler.CaretRangeNode.Node.IsWhitespace)
                            {
                                StopIntellisense(true);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        internal bool BeforeKeyPress(char key)
        {
            // This returns true only for a non-empty filter and an unquoted delimiter that
            // HandleUnquotedDelimiter reports as needing a restart.
            return !string.IsNullOrEmpty(m_PreviousText)
                && m_Range.IsCharacterUnquotedDelimiter(m_PreviousText, key)
                && HandleUnquotedDelimiter(key);
        }

        /// <summary>
        /// Runs a command against the dispatcher's current target. Success means a SUCCESS return
        /// code, and any exception is swallowed and reported as false.
        /// </summary>
        bool ExecuteCommand(string cmdId, NameObjectCollection arguments)
        {
            var result = false;
            var command = m_View.CommandProcessor.CreateCommand(cmdId);
            command.Arguments = arguments;
            command.CommandObjects = null;
            command.CommandTarget = m_View.CmdDispatcher.CommandTarget;
            try
            {
                m_View.CommandProcessor.Execute(command);
                result = (command.CommandResult.ReturnCode == CommandReturnCodes.SUCCESS);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        ChangeRange GetReplaceRange()
        {
            return m_Range.OuterContainerRange;
        }

        void SaveSelectedSolution(ChangeRange replaceRange, string solution, bool intermediate)
        {
            if (replaceRange != null)
            {
                // The start is left-aligned at node granularity. Nothing is inserted when the
                // range is a single node that already holds the solution text.
                var changeNodeOnStart = new ChangeNode(replaceRange.Start, ChangeNodeOrientation.LeftAlignment, ChangeNodeGranularity.Node);
                ChangeNode changeNodeOnEnd = replaceRange.End;
                if (changeNodeOnStart != null && changeNodeOnEnd != null)
                {
                    if (!(changeNodeOnStart.Node == changeNodeOnEnd.Node && changeNodeOnStart.Node.Text == solution))
                    {
                        if (InsertAsNormalText(changeNodeOnStart, changeNodeOnEnd, solution))
                        {
                            m_PreviousText = solution;
                        }
                        else
                        {
                            // A failed insert ends the session and skips the caret and finishing
                            // steps.
                            StopIntellisense(true);
                            return;
                        }
                    }
                }
            }
            if (m_View != null)
            {
                if (!intermediate)
                {   // Background) If [] is shown at the end of solution, the cursor is set to the position of []
                    // For example, with "Values[]" the caret moves one column left, between the
                    // brackets. Events are removed first so that this move is not treated as a
                    // filter change.
                    if (solution.EndsWith("[]"))
                    {
                        UnsubscribeEditorEvents();
                        CaretHandler.CaretPositionRC = new Point(CaretHandler.CaretPositionRC.X - 1, CaretHandler.CaretPositionRC.Y);
                    }
                    StopIntellisense(true, solution);
                }
                else
                {
                    // In intermediate mode the range is re-checked at the caret, the events are
                    // resubscribed and the list is refreshed, so the session goes on.
                    m_Range.HandleOuterNodeDisturbance(CaretHandler.CaretRangeNode.Node, CaretHandler.CaretRangeNode.NodeOffset);
                    SubscribeEditorEvents();
                    Update(AutoCompletionFilterReason.None);
                }
            }
        }

        bool InsertAsNormalText(ChangeNode startChangeNode, ChangeNode endChangeNode, string solution)
        {
            // The solution replaces the selection that runs from the start node to the end node.
            return ExecuteCommand("Application.TextEditor.Insert",
                new NameObjectCollection {{ "Application.TextEditor.Insert",  solution },
                {"SelectionHandler.HasSelection", true},
                {"SelectionHandler.StartRangeNode", startChangeNode},
                {"SelectionHandler.EndRangeNode", endChangeNode},
                {"Interaction.OnFinishCompletionList", true}});
        }

        void NotifyUninstalling(bool setFocusToParent, string solution)
        {
            if (UninstallContainer != null)
            {
                UninstallContainer(this, new IntellisenseEditContainerEventArgs(setFocusToParent, solution));
            }
        }

        private void ConfirmToFinish(IAutoCompleteSolution solution)
        {
            // The finishing work runs inside this command, so that commands sent during it can
            // describe the undo step.
            var intellisenseResult = new IntellisenseConfirmResultHandler(m_View.ViewLogic.PLLogic, ConfirmToFinishInCommand, solution);
            ExecuteCommand("Application.TextEditor.ConfirmIntellisenseResult",
                new NameObjectCollection {{ "Application.TextEditor.ConfirmIntellisenseResult", intellisenseResult}});
        }

        private void ConfirmToFinishInCommand(IAutoCompleteSolution solution)
        {
            // The events stay removed so that caret moves caused by the inserted text do not
            // re-filter or stop the session.
            UnsubscribeEditorEvents();
            ConfirmedFinishResult result = InitConfirmedResult(solution);
            // Without a finishing function, the default Select result replaces the outer container
            // range and ends the session.
            if (m_Range.ConfirmFinishingFunction != null)
            {
                IsFinishing = true;
                result = m_Range.ConfirmFinishingFunction.Invoke(result);
                IsFinishing = false;
                switch (result.FinishingMode)
                {
                    case IntellisenseRange.CompletionListFinishMode.Intermediate:
                        FinishInIgnoringMode(result.FinishingText);
                        break;
                    case IntellisenseRange.CompletionListFinishMode.Normal:
                        FinishInStoppingMode(result.FinishingText);
                        break;
                    case IntellisenseRange.CompletionListFinishMode.Replace:
                        SaveSelectedSolution(result.ReplaceRange, result.FinishingText, false);
                        break;
                    // Select is handled exactly like Replace. A mode that is not listed does
                    // nothing further.
                    case IntellisenseRange.CompletionListFinishMode.Select:
                        SaveSelectedSolution(result.ReplaceRange, result.FinishingText, false);
                        break;
                    case IntellisenseRange.CompletionListFinishMode.NormalIntermediate:
                        SaveSelectedSolution(result.ReplaceRange, result.FinishingText, true);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                SaveSelectedSolution(result.ReplaceRange, result.FinishingText, false);
            }
        }

        private void FinishInIgnoringMode(string finishingText)
        {
            // Text is inserted at the caret with no selection, and the session stays open.
            if (!string.IsNullOrEmpty(finishingText))
            {
                if (ExecuteCommand("Application.TextEditor.Insert", new NameObjectCollection { { "Application.TextEditor.Insert", finishingText } }))
                {
                    Update(AutoCompletionFilterReason.None);
                }
            }
            // An update that empties the list closes the popup and cleans this container up.
            if (m_View != null)
            {
                // The check matters because the update above may already have cleaned up and
                // cleared m_View.
                SubscribeEditorEvents();
            }
        }

        private void FinishInStoppingMode(string finishingText)
        {
            // Normal mode stops the session whether or not text was inserted.
            if (string.IsNullOrEmpty(finishingText))
            {
                StopIntellisense(true);
            }
            else
            {
                if (ExecuteCommand("Application.TextEditor.Insert", new NameObjectCollection { { "Application.TextEditor.Insert", finishingText } }))
                {
                    Update(AutoCompletionFilterReason.None);
                }
                StopIntellisense(true);
            }
        }

        private ConfirmedFinishResult InitConfirmedResult(IAutoCompleteSolution solution)
        {
            // Null input throws. The default result replaces the outer container range in Select
            // mode.
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }
            if (solution.Solution == null)
            {
                throw new ArgumentException("solution does not has Solution ");
            }
            var result = new ConfirmedFinishResult();
            result.ReplaceRange = GetReplaceRange();
            result.FinishingText = solution.Solution.ToString();
            result.FinishingMode = IntellisenseRange.CompletionListFinishMode.Select;
            return result;
        }

        ISolutionProvider GetSolutionProvider()
        {
            var result = new SolutionProvider(m_View.TestLogic.SelectedScope)
            {
                WorkingContext = m_View.WorkingContext
            };
            result.FreeResources();
            return result;
        }

        string GetIntellisenseText(IntellisenseRange iRange)
        {
            return iRange.IntellisenseText.Substring(0, iRange.FilterOffset);
        }

        void SetIntellisenseText(string intellisenseText, AutoCompletionFilterReason reason)
        {
            // Without a range there is nothing left to filter, so the session ends.
            if (m_Range == null)
            {
                StopIntellisense(true);
                return;
            }

            m_PreviousText = intellisenseText;
            Update(reason);
        }

        #region Implementation of Intellisense Event handlers

        void CaretHandler_CaretMoved(object sender, PLICaretEventArgs e)
        {
            // After cleanup, caret events are ignored.
            if (m_Range == null) return;
            if (e?.CaretRange == null)
            {
                StopIntellisense(true);
            }
            else
            {
                // The filter text is derived again from the caret's start position, and an empty
                // result ends the session.
                var intention = m_Range.GetActualFilteredText(e.CaretRange.StartNode, e.CaretRange.StartOffset);
                if (string.IsNullOrEmpty(intention))
                {
                    StopIntellisense(true);
                }
                else
                {
                    SetIntellisenseText(intention, AutoCompletionFilterReason.None);
                }
            }
        }

        void IECPLTextEditor_KeyUp(object sender, KeyEventArgs e)
        {
            // After each key release the range adjusts itself to edits outside its nodes.
            m_Range.HandleOuterNodeDisturbance(CaretHandler.CaretRangeNode.Node, CaretHandler.CaretRangeNode.NodeOffset);
        }

        bool HandleUnquotedDelimiter(char key)
        {
            // A dot inside an absolute address, or a quote after a dot, continues the same
            // session, so this returns false without stopping.
            if (IsDotInAbsoluteAddress(key) || IsQuotationMarkAfterDot(key))
            {
                return false;
            }
            // The flag must be read before stopping, because StopIntellisense clears
            // m_PreviousText.
            bool restartNeeded = IsIntellisenseRestartNeeded(key);
            StopIntellisense(true);
            return restartNeeded;
        }

        bool IsDotInAbsoluteAddress(char key)
        {
            // The address check runs on the text with the dot already appended.
            return key == '.' && IntellisenseRange.IsLastCharacterDotInAbsoluteAddress(m_PreviousText + key);
        }

        bool IsQuotationMarkAfterDot(char key)
        {
            // This indexes the last character, so it relies on BeforeKeyPress having checked that
            // the text is not empty.
            return key == '\"' && m_PreviousText[m_PreviousText.Length - 1] == '.';
        }

        bool IsIntellisenseRestartNeeded(char key)
        {
            var previousTextLastCharacter = m_PreviousText[m_PreviousText.Length - 1];
            // For example, "Motor" followed by '.' gives true, while "Motor." followed by '.'
            // gives false.
            return (key == '.' || key == '(') && (previousTextLastCharacter != '.' && previousTextLastCharacter != '(');
        }

        void StopIntellisense(bool setFocusToParent, string solution = null)
        {
            UnsubscribeEditorEvents();
            // While ConfirmFinishingFunction runs, a stop only unsubscribes and leaves the
            // container alive.
            if (!IsFinishing)
            {
                CleanUp();
                NotifyUninstalling(setFocusToParent, solution);
            }
        }

        #endregion

        #region Event Handlers of IntellisenseWrapper
        void IntellisenseWrapper_SolutionSelected(object sender, IntellisenseResultEventArgs e)
        {
            ConfirmToFinish(e.Solution);
        }

        void IntellisenseWrapper_Closed(object sender, EventArgs e)
        {
            // Closing the popup ends the session without returning focus to the parent.
            StopIntellisense(false);
        }
        #endregion

        bool IsCaretEndOfNode()
        {
            return CaretHandler.CaretRangeNode.NodeOffset == CaretHandler.CaretRangeNode.Node.TextLength;
        }

        void SubscribeEditorEvents()
        {
            ((UIElement)m_View).KeyUp += IECPLTextEditor_KeyUp;
            CaretHandler.CaretMoved += CaretHandler_CaretMoved;
            // The folding manager may be absent, and unsubscribing applies the same check.
            if (FoldingHandler != null)
            {
                FoldingHandler.PersistedFoldingUpdated += FoldingHandlerOnPersistedFoldingUpdated;
            }
        }

        void FoldingHandlerOnPersistedFoldingUpdated(object sender, PLIPersistedFoldingEventArgs e)
        {
            m_Range.HandleOuterNodeDisturbance(CaretHandler.CaretRangeNode.Node, CaretHandler.CaretRangeNode.NodeOffset);
        }

        void UnsubscribeEditorEvents()
        {
            if (FoldingHandler != null)
            {
                FoldingHandler.PersistedFoldingUpdated -= FoldingHandlerOnPersistedFoldingUpdated;
            }
            CaretHandler.CaretMoved -= CaretHandler_CaretMoved;
            ((UIElement)m_View).KeyUp -= IECPLTextEditor_KeyUp;
        }

        private void AttachToIntellisenseWrapper(IIntellisenseWrapper intellisenseWrapper)
        {
            m_IntellisenseWrapper = intellisenseWrapper;
            // The cast succeeds because GetSolutionProvider always creates a SolutionProvider.
            m_IntellisenseWrapper.AttachSolutionProvider((SolutionProvider)m_SolutionProvider);
            m_IntellisenseWrapper.Closed += IntellisenseWrapper_Closed;
            m_IntellisenseWrapper.SolutionSelected += IntellisenseWrapper_SolutionSelected;
        }

        private void DetachFromIntellisenseWrapper()
        {
            // The handlers are removed before Close, so a Closed event raised by it cannot
            // re-enter StopIntellisense.
            m_IntellisenseWrapper.SolutionSelected -= IntellisenseWrapper_SolutionSelected;
            m_IntellisenseWrapper.Closed -= IntellisenseWrapper_Closed;
            m_IntellisenseWrapper.Close();
            m_IntellisenseWrapper = null;
        }

        private void DetachFromIntellisenseSupport()
        {
            if (m_SolutionProvider != null)
            {
                ((SolutionProvider)m_SolutionProvider).FreeResources();
            }
            m_SolutionProvider = null;
        }

        private void DetachFromEditor()
        {
            m_View = null;
        }

        void DeleteInternalMembers()
        {
            m_Range = null;
            m_PreviousText = null;
        }
    }
}
