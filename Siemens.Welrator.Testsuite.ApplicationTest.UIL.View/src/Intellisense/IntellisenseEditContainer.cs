/*
 * Runs one completion-list session for a text-editor view: it builds a solution provider for the
 * target, tracks the typed filter text, follows caret moves, key presses and folding updates, and
 * writes the chosen solution back through editor commands. The constructor only attaches to the
 * wrapper, and editor events are subscribed once GetInitialText receives a range. A selected
 * solution goes through ConfirmToFinish, whose confirm command calls back ConfirmToFinishInCommand
 * to insert the text and decide whether the list stays open. Each stop path goes through
 * StopIntellisense, which unsubscribes, cleans up unless IsFinishing is set, and raises
 * UninstallContainer so the owner can drop this instance.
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

using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.TextualEditor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;

using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal class IntellisenseEditContainer
    {
        #region Internal events
        /// <summary>
        /// Is raised when a cleanup was done and the object should be uninstalled
        /// </summary>
        public event EventHandler<IntellisenseEditContainerEventArgs> UninstallContainer;
        #endregion

        #region Construction and Destruction
        /// <summary>
        /// Create new IntellisenseEditContainer.
        /// </summary>
        /// <param name="testFrameworkView">The ViewControl object of corresponding document</param>
        /// <param name="intellisenseWrapper">IntellisenseWrapper object where the solutions are displayed.</param>
        /// <param name="dataProvider">supplies information about what target the document is for</param>
        /// <exception cref="ArgumentNullException"> in case dataProvider is null</exception>
        internal IntellisenseEditContainer(ViewControl testFrameworkView, IIntellisenseWrapper intellisenseWrapper, ITargetDataProvider dataProvider)
        {
            // Order matters here: the data provider and the view must be stored before
            // GetSolutionProvider runs, because it passes the data provider to the
            // SolutionProvider and reads the view's working context and selected scope.
            m_TargetDataProvider = dataProvider ?? throw new ArgumentNullException("Target configuration not available");
            m_View = testFrameworkView;
            m_SolutionProvider = GetSolutionProvider();
            // Only the wrapper's Closed and SolutionSelected events are hooked here; caret, key
            // and folding events are subscribed later, in GetInitialText.
            AttachToIntellisenseWrapper(intellisenseWrapper);
        }

        /// <summary>
        /// The view is dropped last, because UnsubscribeEditorEvents reaches the caret handler and
        /// folding manager through m_View and must run before DetachFromEditor.
        /// </summary>
        internal void CleanUp()
        {
            DeleteInternalMembers();
            UnsubscribeEditorEvents();
            DetachFromIntellisenseWrapper();
            DetachFromIntellisenseSupport();
            DetachFromEditor();
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Update the location of the intellisense wrapper which should be launched.
        /// </summary>
        internal void LocationUpdate()
        {
            // Re-sends the unchanged filter text; only the location that Update computes from the
            // view can differ.
            Update(AutoCompletionFilterReason.General);
        }

        /// <summary>
        /// Update the corresponding list for intellisense according to input-reason.
        /// </summary>
        /// <param name="reason">The reason why the update is needed.</param>
        internal void Update(AutoCompletionFilterReason reason)
        {
            // Needs m_Range, which GetInitialText sets, and an attached wrapper; the location is
            // recomputed from the view on every call.
            m_IntellisenseWrapper.Update(m_PreviousText, reason, IntellisenseProvider.GetLocation(m_View), m_Range.StartedByShortCut);
        }

        /// <summary>
        /// This method did initializations and handles the very first text.
        /// </summary>
        /// <param name="iRange">IntellisenseRange object representing the intellisense text.</param>
        /// <returns>The intellisense text which intellisense-wrapper should display.</returns>
        internal string GetInitialText(IntellisenseRange iRange)
        {
            // Check if the intellisense text belongs to a legal intellisense range
            if (iRange.IntellisenseText != null)
            {
                // Subscribe - at this stage only;
                // later several key down, changing intellisense text (via handling events) do something wrong
                UnsubscribeEditorEvents();
                // The old subscriptions are removed before the range is replaced and added again
                // afterwards, so handlers are never subscribed twice.
                m_Range = iRange;
                SubscribeEditorEvents();
                // The initial filter is the prefix of the range text up to FilterOffset: text
                // "Motor1" with FilterOffset 3 gives "Mot".
                m_PreviousText = GetIntellisenseText(iRange);
            }
            // With no range text nothing changes, and the stored text is returned, which is null
            // before the first valid range.
            return m_PreviousText;
        }

        /// <summary>
        /// Set intellisense support for TvtpIntellisenseBox
        /// </summary>
        /// <param name="searchKind">Kind of fetching</param>
        /// <param name="keywords">byte code keyword names to be placed in advance of solution list</param>
        internal void SetIntellisenseSupport(SearchKind searchKind, IList<IDataAccess> keywords)
        {
            m_SolutionProvider.KindOfSearch = searchKind;

            // The keyword list is replaced rather than merged, so an empty list leaves the
            // provider with no keywords.
            m_SolutionProvider.Keywords.Clear();
            foreach (IDataAccess keyword in keywords)
            {
                m_SolutionProvider.Keywords.Add(keyword);
            }

            // don't release any resources, because of trouble in WinForms Designtime (TCAP-1473)
        }

        /// <summary>
        /// Handle delete characters and arrow allows
        /// </summary>
        /// <param name="keyCode">key code</param>
        internal void BeforeKeyDown(Keys keyCode)
        {
            // Only Back, Left and Delete are checked, before the editor processes the key; other
            // keys pass through.
            switch (keyCode)
            {
                case Keys.Back:
                case Keys.Left:
                {
                    // With one or no filter character left, the key would empty the filter, so the
                    // session ends at once.
                    if (m_PreviousText.Length <= 1)
                    {
                        StopIntellisense(setFocusToParent: true);
                        break;
                    }

                    // Predicts the caret position after the key, one character back. At a node
                    // start it first moves to the end of the previous editable node: caret at
                    // offset 0 of a node whose predecessor has length 4 becomes offset 4 there,
                    // then 3 below.
                    var offset = CaretHandler.CaretRangeNode.NodeOffset;
                    var node = CaretHandler.CaretRangeNode.Node;
                    if (offset == 0)
                    {
                        node = node.PrevEditNode();
                        offset = node.TextLength;
                    }

                    // The root node is not stepped back; if subtracting one goes below zero, the
                    // position moves again to the end of the previous edit node.
                    if (!node.IsRoot)
                    {
                        offset -= 1;
                        if (offset < 0)
                        {
                            node = node.PrevEditNode();
                            offset = node.TextLength;
                        }
                    }

                    // An empty filtered text at the predicted position means the key removes all
                    // the text the range filters on.
                    var actualText = m_Range.GetActualFilteredText(node, offset);
                    if (string.IsNullOrEmpty(actualText))
                    {
                        StopIntellisense(setFocusToParent: true);
                    }

                    break;
                }
                case Keys.Delete:
                {
                    // Delete at the end of an ordinary node would remove text beyond it, so the
                    // session stops; placeholder and end-of-text nodes are exempt.
                    if (IsCaretEndOfNode()
                        && !CaretHandler.CaretRangeNode.Node.IsPlaceHolder
                        && !CaretHandler.CaretRangeNode.Node.IsEoT)
                    {
                        StopIntellisense(setFocusToParent: true);
                        break;
                    }

                    // Deleting inside a whitespace node also ends the session.
                    if (CaretHandler.CaretRangeNode.Node.IsWhitespace)
                    {
                        StopIntellisense(setFocusToParent: true);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Handle key pressed event
        /// </summary>
        /// <param name="key">pressed key</param>
        /// <returns>Returns whether the key is handled.</returns>
        internal bool BeforeKeyPress(char key)
        {
            // The short-circuit makes the delimiter checks run only with a non-empty filter, which
            // IsQuotationMarkAfterDot and IsIntellisenseRestartNeeded need for indexing its last
            // character. True tells the caller the key was handled.
            return !string.IsNullOrEmpty(m_PreviousText) && m_Range.IsCharacterUnquotedDelimiter(m_PreviousText, key) && HandleUnquotedDelimiter(key);
        }
        #endregion

        /// <summary>
        /// Creates the command from the view's processor, aims it at the dispatcher's current
        /// target, and returns true only when execution does not throw and the return code is OK;
        /// any exception is caught and yields false.
        /// </summary>
        private bool ExecuteCommand(string cmdId, NameObjectCollection arguments)
        {
            var isSucceeded = false;

            var command = m_View.CommandProcessor.CreateCommand(cmdId);
            command.Arguments = arguments;
            command.CommandObjects = null;
            command.CommandTarget = m_View.CmdDispatcher.CommandTarget;
            try
            {
                m_View.CommandProcessor.Execute(command);
                isSucceeded = (command.CommandResult.ReturnCode == CommandReturnCodes.OK);
            }
            catch (Exception)
            {
                isSucceeded = false;
            }

            return isSucceeded;
        }

        private ChangeRange GetReplaceRange()
        {
            // The replacement covers the outer container range of the current intellisense range.
            return m_Range.OuterContainerRange;
        }

        /// <summary>
        /// Writes the solution into replaceRange, then either ends the session or, when
        /// intermediate, keeps the list open and refreshes it. The insert is skipped when start and
        /// end lie in one node that already holds exactly the solution text.
        /// </summary>
        private void SaveSelectedSolution(ChangeRange replaceRange, string solution, bool intermediate)
        {
            if (replaceRange != null)
            {
                // The start is taken after the range's start position at character granularity.
                var startChangeNode = new ChangeNode(replaceRange.Start, ChangeNodeOrientation.After, ChangeNodeGranularity.CharacterLevel);
                var endChangeNode = replaceRange.End;

                if (startChangeNode != null && endChangeNode != null
                    && (startChangeNode.Node != endChangeNode.Node || startChangeNode.Node.Text != solution))
                {
                    if (InsertAsNormalText(startChangeNode, endChangeNode, solution))
                    {
                        // The filter text now equals the inserted text, so later updates filter
                        // from it.
                        m_PreviousText = solution;
                    }
                    else
                    {
                        // A failed insert ends the session and skips the caret and refresh steps
                        // below.
                        StopIntellisense(setFocusToParent: true);
                        return;
                    }
                }
            }

            if (m_View != null)
            {
                if (!intermediate)
                {
                    // For a solution ending in "[]" the caret is moved one column left so it lands
                    // between the brackets: inserting "arr[]" with the caret at column 10 leaves
                    // it at column 9. Events are unsubscribed first so this move does not reach
                    // CaretHandler_CaretMoved.
                    if (solution.EndsWith("[]"))
                    {
                        UnsubscribeEditorEvents();
                        CaretHandler.CaretPositionRC = new Point(CaretHandler.CaretPositionRC.X - 1, CaretHandler.CaretPositionRC.Y);
                    }
                    // The solution is forwarded so UninstallContainer listeners receive the
                    // inserted text.
                    StopIntellisense(setFocusToParent: true, solution: solution);
                }
                else
                {
                    // The range is resynced to the caret after the insert, and editor events,
                    // removed in ConfirmToFinishInCommand, are subscribed again before the list is
                    // refreshed.
                    m_Range.HandleOuterNodeDisturbance(CaretHandler.CaretRangeNode.Node, CaretHandler.CaretRangeNode.NodeOffset);
                    SubscribeEditorEvents();
                    // refresh window
                    Update(AutoCompletionFilterReason.General);
                }
            }
        }

        private bool InsertAsNormalText(ChangeNode startChangeNode, ChangeNode endChangeNode, string solution)
        {
            // Replaces the selection between the two change nodes with the solution, passing the
            // OnFinishCompletionList flag along with the selection.
            return ExecuteCommand(
                "Application.TextEditor.Insert",
                new NameObjectCollection()
                    {
                        { "Application.TextEditor.Insert", solution },
                        { "SelectionHandler.HasSelection", true },
                        { "SelectionHandler.StartRangeNode", startChangeNode },
                        { "SelectionHandler.EndRangeNode", endChangeNode },
                        { "Interaction.OnFinishCompletionList", true }
                    });
        }

        private void NotifyUninstalling(bool setFocusToParent, string solution)
        {
            // Raised only when there is a subscriber; the arguments carry the focus flag and the
            // solution, which may be null.
            if (UninstallContainer != null)
            {
                UninstallContainer(this, new IntellisenseEditContainerEventArgs(setFocusToParent, solution));
            }
        }

        private void ConfirmToFinish(IAutoCompleteSolution solution)
        {
            // The solution is not applied directly: it is wrapped in an
            // IntellisenseConfirmResultHandler and sent with the confirm command, whose
            // ConfirmResult calls ConfirmToFinishInCommand back while listening for the logic's
            // change-action command to capture undo descriptions. The command's success is not
            // checked.
            var handler = new IntellisenseConfirmResultHandler(m_View.ViewLogic.PLLogic, ConfirmToFinishInCommand, solution);
            ExecuteCommand(
                "Application.TextEditor.ConfirmIntellisenseResult",
                new NameObjectCollection()
                    {
                        { "Application.TextEditor.ConfirmIntellisenseResult", handler }
                    });
        }

        private void ConfirmToFinishInCommand(IAutoCompleteSolution solution)
        {
            // This method is called back by command processor <only once!> - it does NOT work in case of pressing TAB key

            // intellisense window has been finished, i.e. its text has been inserted into text editor.
            // now we should not accept the key event related to intellisense window to be called.
            // e.g. TCAP-1220

            // For 'Automation.WelratorMgmt' framework -> 'Siemens.Automation.FrameApplication.Ribbon.dll' means
            // that * to avoid event handler through Ribbon * we need to unsubscribe from editor events

            // because for text editor - closed intellisense window should here do NO MORE work in its event handlers!
            UnsubscribeEditorEvents();

            // Throws when the solution or its Solution value is null; the default result replaces
            // the outer container range in StopCompletionListSelectionImplicitly mode.
            var finishResult = InitConfirmedResult(solution);

            // if requested, ask control for finishing result to be adapted
            if (m_Range.ConfirmFinishingFunction != null)
            {
                // this makes the container ignore intellisense-close events while reacting on callback
                IsFinishing = true;
                // While the range's function adapts the result, IsFinishing makes StopIntellisense
                // only unsubscribe, with no cleanup or uninstall notification.
                finishResult = m_Range.ConfirmFinishingFunction(finishResult);
                // stop ignoring close events
                IsFinishing = false;

                // IgnoreIntellisenseWindow inserts without stopping, OnlySolution inserts and
                // stops, both Stop-and-mark-related modes except DoNotMarkText save and finish,
                // and DoNotMarkText saves as intermediate so the list stays open. Any other mode
                // does nothing, leaving editor events unsubscribed.
                switch (finishResult.FinishingMode)
                {
                    case IntellisenseRange.CompletionListFinishMode.IgnoreIntellisenseWindow:
                        FinishInIgnoringMode(finishResult.FinishingText);
                        break;
                    case IntellisenseRange.CompletionListFinishMode.OnlySolution:
                        FinishInStoppingMode(finishResult.FinishingText);
                        break;
                    case IntellisenseRange.CompletionListFinishMode.StopCompletionListSelectionImplicitly:
                        SaveSelectedSolution(finishResult.ReplaceRange, finishResult.FinishingText, intermediate: false);
                        break;
                    case IntellisenseRange.CompletionListFinishMode.StopCompletionListSelectionExplicitlyAndMarkText:
                        SaveSelectedSolution(finishResult.ReplaceRange, finishResult.FinishingText, intermediate: false);
                        break;
                    case IntellisenseRange.CompletionListFinishMode.StopCompletionListSelectionExplicitlyAndDoNotMarkText:
                        SaveSelectedSolution(finishResult.ReplaceRange, finishResult.FinishingText, intermediate: true);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Without a finishing function the default result is saved and the session ends.
                SaveSelectedSolution(finishResult.ReplaceRange, finishResult.FinishingText, intermediate: false);
            }
        }

        /// <summary>
        /// Inserts at the current position with no selection arguments and refreshes the list on
        /// success; the session is not stopped, and empty text does nothing.
        /// </summary>
        private void FinishInIgnoringMode(string finishingText)
        {
            // document IS changed, because editor looses focus ***before*** intellisense box!
            // editor may not be in a state to do changes.
            // editor does some 'Open Computation' in case we don't ignore focus events here.

            // finish box and insert solution into edit node
            if (!string.IsNullOrEmpty(finishingText))
            {
                if (ExecuteCommand("Application.TextEditor.Insert"
                                   , new NameObjectCollection()
                                         {
                                             { "Application.TextEditor.Insert", finishingText }
                                         }))
                {
                    Update(AutoCompletionFilterReason.General);
                }
            }
        }

        /// <summary>
        /// Empty text ends the session at once; otherwise the text is inserted, the list refreshed
        /// on success, and the session stopped whether or not the insert succeeded.
        /// </summary>
        private void FinishInStoppingMode(string finishingText)
        {
            // document is NOT changed, but requested text should be inserted into edit node via stopping mode

            if (string.IsNullOrEmpty(finishingText))
            {
                StopIntellisense(setFocusToParent: true);
                return;
            }

            if (ExecuteCommand("Application.TextEditor.Insert"
                               , new NameObjectCollection()
                                     {
                                         { "Application.TextEditor.Insert", finishingText }
                                     }))
            {
                Update(AutoCompletionFilterReason.General);
            }

            StopIntellisense(setFocusToParent: true);
        }

        private ConfirmedFinishResult InitConfirmedResult(IAutoCompleteSolution solution)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }
            if (solution.Solution == null)
            {
                throw new ArgumentException("solution does not has Solution ");
            }

            return new ConfirmedFinishResult
            {
                ReplaceRange = GetReplaceRange(),
                // No implicit overload possible for implicit cast to string !
                FinishingText = solution.Solution.ToString(),
                FinishingMode = IntellisenseRange.CompletionListFinishMode.StopCompletionListSelectionImplicitly
            };
        }

        private ISolutionProvider GetSolutionProvider()
        {
            // The provider is bound to the target data, the view's working context and its
            // selected scope; FreeResources is called once before it is returned.
            var solutionProvider = new SolutionProvider(m_TargetDataProvider)
            {
                WorkingContext = m_View.WorkingContext,
                ControllerTarget = m_View.TestLogic.SelectedScope
            };

            solutionProvider.FreeResources();

            return solutionProvider;
        }

        private string GetIntellisenseText(IntellisenseRange iRange)
        {
            // Substring throws ArgumentOutOfRangeException if FilterOffset exceeds the range
            // text's length.
            return iRange.IntellisenseText.Substring(0, iRange.FilterOffset);
        }

        private void SetIntellisenseText(string intellisenseText, AutoCompletionFilterReason reason)
        {
            // Check if the intellisense text belongs to a legal intellisense range
            if (m_Range == null)
            {
                // Without a range there is nothing to filter, so the session ends instead of
                // updating.
                StopIntellisense(setFocusToParent: true);
                return;
            }

            m_PreviousText = intellisenseText;
            Update(reason);
        }

        /// <summary>
        /// Recomputes the filter from the caret's start position; no range means nothing to do,
        /// while a missing caret range or an empty filter ends the session.
        /// </summary>
        private void CaretHandler_CaretMoved(object sender, PLICaretEventArgs e)
        {
            if (m_Range == null)
            {
                return;
            }

            if (e?.CaretRange == null)
            {
                StopIntellisense(setFocusToParent: true);
                return;
            }

            var intellisenseText = m_Range.GetActualFilteredText(e.CaretRange.StartNode, e.CaretRange.StartOffset);

            // Handle text deletion
            if (string.IsNullOrEmpty(intellisenseText))
            {
                StopIntellisense(setFocusToParent: true);
                return;
            }

            SetIntellisenseText(intellisenseText, AutoCompletionFilterReason.General);
        }

        private void IECPLTextEditor_KeyUp(object sender, KeyEventArgs e)
        {
            // After the editor has processed a key, the range is resynced to the caret node and
            // offset.
            m_Range.HandleOuterNodeDisturbance(CaretHandler.CaretRangeNode.Node, CaretHandler.CaretRangeNode.NodeOffset);
        }

        private bool HandleUnquotedDelimiter(char key)
        {
            // A dot inside an absolute address or a quote right after a dot still belongs to the
            // filter, so false lets the editor insert the character and the list stays open.
            if (IsDotInAbsoluteAddress(key) || IsQuotationMarkAfterDot(key))
            {
                return false;
            }
            // All other characters should stop the completion list at this level
            var stop = IsIntellisenseRestartNeeded(key);

            StopIntellisense(setFocusToParent: true);
            return stop;
        }

        private bool IsDotInAbsoluteAddress(char key)
        {
            // The key is appended first, so the address check sees the text as it will read after
            // insertion.
            return key == '.' && IntellisenseRange.IsLastCharacterDotInAbsoluteAddress(m_PreviousText + key.ToString());
        }

        private bool IsQuotationMarkAfterDot(char key)
        {
            return key == '"' && m_PreviousText[m_PreviousText.Length - 1] == '.';
        }

        private bool IsIntellisenseRestartNeeded(char key)
        {
            var lastChar = m_PreviousText[m_PreviousText.Length - 1];
            return (key == '.' || key == '(') && (lastChar != '.' && lastChar != '(');
        }

        /// <summary>
        /// Unsubscribing always happens; during IsFinishing the cleanup and the uninstall
        /// notification are skipped. Cleanup runs before notifying, so listeners receive an already
        /// detached container.
        /// </summary>
        private void StopIntellisense(bool setFocusToParent, string solution = null)
        {
            UnsubscribeEditorEvents();

            if (!IsFinishing)
            {
                CleanUp();
                NotifyUninstalling(setFocusToParent, solution);
            }
        }

        private void IntellisenseWrapper_SolutionSelected(object sender, IntellisenseResultEventArgs e)
        {
            ConfirmToFinish(e.Solution);
        }

        /// <summary>
        /// The wrapper closed by itself, so focus is not passed back to the parent.
        /// </summary>
        private void IntellisenseWrapper_Closed(object sender, EventArgs e)
        {
            StopIntellisense(setFocusToParent: false);
        }

        private bool IsCaretEndOfNode()
        {
            // The caret is at the node end when its offset equals the node's text length.
            return CaretHandler.CaretRangeNode.NodeOffset == CaretHandler.CaretRangeNode.Node.TextLength;
        }

        /// <summary>
        /// Callers unsubscribe before calling this, so each handler is attached at most once;
        /// folding is hooked only when a folding manager exists.
        /// </summary>
        private void SubscribeEditorEvents()
        {
            ((UIElement)m_View).KeyUp += IECPLTextEditor_KeyUp;
            CaretHandler.CaretMoved += CaretHandler_CaretMoved;
            if (FoldingHandler != null)
            {
                FoldingHandler.PersistedFoldingUpdated += FoldingHandlerOnPersistedFoldingUpdated;
            }
        }

        private void FoldingHandlerOnPersistedFoldingUpdated(object sender, PLIPersistedFoldingEventArgs e)
        {
            m_Range.HandleOuterNodeDisturbance(CaretHandler.CaretRangeNode.Node, CaretHandler.CaretRangeNode.NodeOffset);
        }

        private void UnsubscribeEditorEvents()
        {
            if (FoldingHandler != null)
            {
                FoldingHandler.PersistedFoldingUpdated -= FoldingHandlerOnPersistedFoldingUpdated;
            }
            CaretHandler.CaretMoved -= CaretHandler_CaretMoved;
            ((UIElement)m_View).KeyUp -= IECPLTextEditor_KeyUp;
        }

        /// <summary>
        /// Resolved through m_View on each access, so it cannot be used after DetachFromEditor.
        /// </summary>
        private IPLICaretHandler CaretHandler => ((IPLITextView)m_View).CaretHandler;

        private IPLIFoldingManager FoldingHandler => m_View.ViewLogic.PLLogic.FoldingManager;

        #region Private Members

        private ViewControl m_View;
        private ISolutionProvider m_SolutionProvider;
        private IIntellisenseWrapper m_IntellisenseWrapper;
        private IntellisenseRange m_Range;
        private string m_PreviousText;
        private readonly ITargetDataProvider m_TargetDataProvider;
        /// <summary>
        /// Set only while the range's finishing function runs in ConfirmToFinishInCommand.
        /// </summary>
        public bool IsFinishing { get; private set; }

        private void AttachToIntellisenseWrapper(IIntellisenseWrapper intellisenseWrapper)
        {
            m_IntellisenseWrapper = intellisenseWrapper;
            // The wrapper receives the provider built in the constructor, cast to the concrete
            // SolutionProvider.
            m_IntellisenseWrapper.AttachSolutionProvider((SolutionProvider)m_SolutionProvider);
            m_IntellisenseWrapper.Closed += IntellisenseWrapper_Closed;
            m_IntellisenseWrapper.SolutionSelected += IntellisenseWrapper_SolutionSelected;
        }

        private void DetachFromIntellisenseWrapper()
        {
            // Handlers are removed before Close, so the wrapper's own Closed event cannot re-enter
            // StopIntellisense during cleanup.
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

        private void DeleteInternalMembers()
        {
            m_Range = null;
            m_PreviousText = null;
        }
        #endregion
    }
}
