using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Common;
using Siemens.Automation.CommonServices.TextEditor.PLILanguage;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Automation.Presentation;
using Siemens.Automation.Presentation.Controls.Metro;
using Siemens.Automation.UI.Controls.WindowlessFramework;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.Semantics;
using Siemens.Welrator.Testsuite.Common.Semantics.Factory;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.EditorRelated;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.NonUndoAction;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.CommandHandler.UndoAction;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.SyntaxTab;
using Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor
{
    /// <summary>
    /// Derivative von PLITextView. Um PLTreeNodes im Editor zu beeinflussen.
    /// Wobei die PLTreeNodes unter <see cref="PLITextView.ViewLogic.PLLogic"/> "zu finden" sind.
    /// Es ist der Zustand zwischen der <see cref="ParserResult"/> und dem was im ViewControl dargestellt wird
    /// Bildquelle: Testspez UIL Kap. 5.1.4.3 - Bild 3
    /// </summary>
    internal class ViewControl : PLITextView
    {
        /// <summary>
        /// Belegt durch den Aufruf von <see cref="OnTreeChanged"/>. Speichert die Caret-Position am Ende der vorherigen Zeile.
        /// </summary>
        private int m_CaretPreviousLinePosition;

        /// <summary>
        /// Not readonly because a TestcaseData or FoldingInformation change replaces it with the
        /// sender of that event.
        /// </summary>
        private ISystemTestcaseDO m_TestcaseDomainObject;
        private readonly IBrowsable m_TestcaseBrowsable;
        private readonly ISemanticDataProvider m_TargetDataProvider;

        /// <summary>
        /// Caret row and column taken right after each tree change, once the base class has
        /// processed it.
        /// </summary>
        internal Point LastParsedPosition { get; set; }
        internal SystemTestLogic TestLogic { get; set; }
        /// <summary>
        /// Cleared in Dispose, so the delegate's target is no longer referenced through this
        /// control.
        /// </summary>
        internal Action<Point, bool> TextualInterfaceViewAction { get; set; }

        /// <summary>
        /// This method will be called when focus is changed from one editor to other. 
        /// Only then it will check whether push errors to tab or not.  
        /// </summary>
        protected override void OnGotFocus(EventArgs args)
        {
            // The session remembers which testcase last pushed its errors. Focusing that same
            // editor again returns early, so the syntax tab is not refilled with the same
            // messages.
            IWorkingContext workingContext = m_TestcaseBrowsable.GetService<IWorkingContext>();
            ISessionInformation session = SessionManager.GetSessionMangerInstance.GetSessionInstance(workingContext);
            if (object.Equals(session.PreviousTestcase, m_TestcaseBrowsable))
            {
                return;
            }

            // Errors are pushed before the testcase is recorded. If the push throws,
            // PreviousTestcase stays unchanged and the next focus tries again.
            PublishResult.GetInstance.PushErrorMessages(TestLogic, PublishContext.PublishInSyntaxView);
            session.PreviousTestcase = m_TestcaseBrowsable;
        }

        /// <summary>
        /// Constructor of <see cref="ViewControl"/>
        /// </summary>
        /// <param name="testcaseBroweBrowsable">Browsable of Testcase with which this editor is associated</param>
        /// <param name="targetDataProvider">Target configuration provider</param>
        internal ViewControl(IBrowsable testcaseBroweBrowsable, ISemanticDataProvider targetDataProvider)
        {
            // Both checks run before any subscription, so a rejected argument leaves no handler
            // attached to the domain object.
            this.m_TargetDataProvider = targetDataProvider
                ?? throw new ArgumentNullException("Target configuration not available");
            this.m_TestcaseBrowsable = testcaseBroweBrowsable
                ?? throw new ArgumentNullException("testcaseBroweBrowsable");

            m_TestcaseDomainObject = testcaseBroweBrowsable.GetService<ISystemTestcaseDO>();
            // Both handlers are removed again in Dispose. Each one reparses or revalidates the
            // stored text.
            m_TestcaseDomainObject.PropertyChanged += TestcaseDomainObject_PropertyChanged;
            m_TestcaseDomainObject.ScopeChanged += this.TestcaseDomainObjectOnScopeChanged;

            // Set intellisense provider
            IntellisenseProvider = new IntellisenseProvider(this);

            // Keeps the host's scrollable area equal to the content size.
            VirtualAreaResizeEvent += this.InterfaceUiElement_VirtualAreaResizeEvent;

            // At first the whole testcase is selected, with its browsable as the only element.
            LocalSelectionProvider.SetSelection(testcaseBroweBrowsable, testcaseBroweBrowsable, new IBrowsable[] { testcaseBroweBrowsable });

            //// Enable context menu for control.
            ContextMenuProvider = new EditorContextMenuProvider(this);
        }

        /// <summary>
        /// Method adds the handler object to the corresponding pre and main command handler
        /// containers once the ViewControl are initialized.
        /// </summary>
        internal void CreateLogic()
        {
            // Logic instances are shared per testcase id through the session, so a reopened editor
            // reuses the existing logic and its parse state.
            var retrievedLogicInstance = RetrieveLogicInstance();
            // InitLogic returns without setting TestLogic when it gets null, hence the null check
            // below.
            InitLogic(retrievedLogicInstance);

            if (TestLogic != null)
            {
                TestLogic.CommandProcessor = CommandProcessor;
            }
        }

        /// <summary>
        /// Method inits <see cref="TestLogic"/> with the <see cref="IPLLogic"/>
        /// and also initializes the editor content.
        /// </summary>
        public override void InitLogic(IPLLogic plLogic)
        {
            if (plLogic == null)
            {
                return;
            }

            // Only SystemTestLogic is accepted; any other logic type throws.
            TestLogic = plLogic as SystemTestLogic;
            if (TestLogic == null)
            {
                throw new ArgumentException("TestLogic is not of Type: SystemTestLogic");
            }
            // The tree is filled from the stored testcase text before base.InitLogic runs.
            InitializeEditorContent(PublishContext.PublishInSyntaxView, null, true);
            base.InitLogic(plLogic);
            CaretLeavesCurrentNodeMode = true;
        }

        /// <summary>
        /// Method assigns the search functionality,
        /// adds a callback which will be called before the caret is moved outside the view port horizontally.
        /// </summary>
        public override void InitView()
        {
            base.InitView();

            HostElement hostElement = FindHostElement();
            if (hostElement != null)
            {
                hostElement.EnableAutoConnectToolTip = true;
            }
            // Requires TestLogic, so CreateLogic must have supplied a logic before InitView;
            // otherwise this line throws NullReferenceException.
            TestLogic.SetCaretToThePositionBeforeTreeReset = () => ResetCaretToLastPosition();
            // Replaces the default Select All and Cut handlers with this editor's own commands.
            InitializePreProcessCommand();
            InitializeMainCommand();
        }

        /// <summary>
        /// Called inside PLITextView.OnTextChanged event handler.
        /// Updates the caret position to its previous line pos.
        /// </summary>
        protected override void OnTreeChanged(object sender, PLIChangedEventArgs e)
        {
            // The row is stored before base processing moves the caret, so
            // ResetCaretToLastPosition can return to the line the caret was on.
            m_CaretPreviousLinePosition = CaretPositionRC.Y;
            base.OnTreeChanged(sender, e);
            LastParsedPosition = CaretHandler.CaretPositionRC;
        }

        /// <summary>
        /// Invalidates the rectangle from startPointRC to endPointRC.
        /// </summary>
        /// <param name="startPointRC">Start point of rectangle.</param>
        /// <param name="endPointRC">End point of rectangle.</param>
        public override void InvalidateRectangleRC(Point startPointRC, Point endPointRC)
        {
            // An end column of 0 scrolls the host back to the left edge and keeps its vertical
            // offset.
            if (endPointRC.X == 0)
            {
                if (FindHostElement().AutoScrollPosition.X != 0)
                {
                    FindHostElement().AutoScrollPosition = new Point(0, FindHostElement().AutoScrollPosition.Y);
                }
            }

            var plTree = ViewLogic.PLTree;
            // The points are passed top row first, so the upper point is always widened upward and
            // the lower one downward.
            if (startPointRC.Y <= endPointRC.Y)
            {
                HandleRectanglePoints(plTree, ref startPointRC, ref endPointRC);
            }
            else
            {
                HandleRectanglePoints(plTree, ref endPointRC, ref startPointRC);
            }

            base.InvalidateRectangleRC(startPointRC, endPointRC);
        }

        /// <summary>
        /// Called when selection has changed.
        /// We update the browsables or we just select the testcase browsable
        /// if user is editing something in the editor.
        /// </summary>
        protected override void OnSelectionChanged(object sender, PLISelectionEventArgs eventArguments)
        {
            if (eventArguments == null)
            {
                throw new ArgumentNullException(nameof(eventArguments));
            }

            if (ViewLogic?.PLTree == null)
            {
                return;
            }

            // The node is taken at the selection end, which is where the caret is.
            var relevantNode = ViewLogic.PLLogic.GetRelevantNode(eventArguments.SelectionRange.End);
            var selectedComponents = LocalSelectionProvider.GetSelectedComponents();

            // If the only selected element already refers to this node, the selection is left as
            // it is and no new selection is set.
            if (selectedComponents.Count == 1)
            {
                SelectionElement currentSelection = null;
                var selectionEnumerator = selectedComponents.GetEnumerator();
                if (selectionEnumerator.MoveNext())
                {
                    currentSelection = selectionEnumerator.Current as SelectionElement;
                }

                if (currentSelection?.Node != null && currentSelection.Node == relevantNode)
                {
                    return;
                }
            }

            var selectionElement = new SelectionElement(m_TestcaseBrowsable, relevantNode);
            LocalSelectionProvider.SetSelection(m_TestcaseBrowsable, m_TestcaseBrowsable, new SelectionElement[] { selectionElement });
        }

        /// <summary>
        /// This method change the description of "Common.Paste" and "Common.Delete".
        /// So it show now "Paste text" and "Delete text" in Edit menu.
        /// </summary>
        /// <param name="command">Menu Command.</param>
        /// <param name="simpleDescription">Text specification of the command.</param>
        /// <param name="detailedDescription">Detailed explanation of the command and parameters.</param>
        /// <param name="tooltipText">Tooltip text.</param>
        public override void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Paste and Delete get text-specific descriptions from the Editor resources; every
            // other command keeps the base description.
            switch (command.CommandID)
            {
                case "Common.Paste":
                    simpleDescription = detailedDescription = tooltipText = new MultiLanguageString("UndoRedo_InsertText", typeof(Editor));
                    return;
                case "Common.Delete":
                    simpleDescription = detailedDescription = tooltipText = new MultiLanguageString("UndoRedo_DeleteText", typeof(Editor));
                    return;
                default:
                    base.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
                    return;
            }
        }

        /// <summary>
        /// Method initializes <see cref="IPreCmdContainer"/>.
        /// </summary>
        private void InitializePreProcessCommand()
        {
            CmdDispatcher.PreCmdContainer["Application.SelectAll"] =
                new SelectAllCommand(this);
        }

        /// <summary>
        /// Method initializes <see cref="CmdDispatcher.MainCmdContainer"/>.
        /// </summary>
        private void InitializeMainCommand()
        {
            CmdDispatcher.MainCmdContainer["Common.Cut"] =
                new CutTextCommand(this);
        }

        /// <summary>
        /// Method adjust the pointA and pointB depending upon the number of logical lines present in pointA and pointB.
        /// </summary>
        /// <param name="treeObject">TreeObject.</param>
        /// <param name="pointA">First point of rectangle.</param>
        /// <param name="pointB">Second point of rectangle.</param>
        private void HandleRectanglePoints(IPLITree treeObject, ref Point pointA, ref Point pointB)
        {
            // Row 0 has nothing above it. Otherwise the upper point moves to the nearest row above
            // that maps to a logical line. Example: Y = 5, row 4 unmapped, row 3 mapped gives
            // length 2, so Y = 3. This needs a mapped row above the point.
            if (pointA.Y > 0)
            {
                //// Based on the ::First point of rectangle, we need to update the coordinate of first point.
                //// This is done by searching for node (specified by m_TreeObject.GetLogicalLineNo method) 
                //// until we get the correct node and then depending upon that value, we adjust the corordinates of ::First point.
                int length = 1;
                while (treeObject.GetLogicalLineNo(pointA.Y - length) == -1)
                {
                    length++;
                }

                pointA.Y -= length;
            }

            // The lower point is extended by the gap lines of the first visible node on its row,
            // so those rows are repainted too. Example: Y = 7 with GapLines 2 gives Y = 9.
            if (treeObject.GetLogicalLineNo(pointB.Y) > -1)
            {
                //// Based on the first visible node of the line of the second point (specified by m_TreeObject.FirstVisibleNodeOfLine method),
                //// we adjust the coordinates of the second point by the gap lines of that node.
                var node = treeObject.FirstVisibleNodeOfLine(pointB.Y);
                if (node != null && node.GapLines > 0)
                {
                    pointB.Y += node.GapLines;
                }
            }
        }

        /// <summary>
        /// This method will update the scrollable area to content size.
        /// </summary>
        /// <param name="sender">Affected object.</param>
        /// <param name="eventArguments">Content of the event fired.</param>
        private void InterfaceUiElement_VirtualAreaResizeEvent(object sender, EventArgs eventArguments)
        {
            var scrolledView = FindHostElement() as HostElement;
            // Nothing is done while the host is missing or already disposed.
            if (scrolledView == null || scrolledView.IsDisposed)
            {
                return;
            }

            // The size is assigned only when it differs, which avoids needless scroll layout
            // updates.
            if (scrolledView.AutoScrollMinSize.Height != ContentSize.Height ||
                scrolledView.AutoScrollMinSize.Width != ContentSize.Width)
            {
                scrolledView.AutoScrollMinSize = ContentSize;
            }
        }

        /// <summary>
        /// Parses the text and sets the resulting tree to <see cref="PLITextView.ViewLogic.PLLogic.Tree"/>.
        /// This is the FIRST(!) time the editing of the text will actually start. (No textsting before this function will be shown.) 
        /// From here the engine that runs the editor will control the "text"
        /// </summary>
        /// <param name="inputString">Reference to input string.</param>
        /// <param name="parentMessageCell">Parent message cell.</param>
        /// <param name="pushToTab">Specifies where the feedback errors are pushed. If nothing is specified the default ment is all tabs</param>
        /// <param name="feedbackContext">Feedback Context In which the messages will be added</param>
        /// <param name="wantToPublishErrors">Shows whether we want to publish the errors to message list or not</param>
        /// <returns><c>true</c> if <paramref name="inputString"/> is parsed successfully.</returns>
        private bool SetDataToLogic(string inputString, IMessageCell parentMessageCell, PublishContext pushToTab = PublishContext.PublishInSyntaxView, IFeedbackContext feedbackContext = null, bool wantToPublishErrors = true)
        {
            // Order matters: parse, validate semantically, move the nodes into the tree, then
            // publish, so the published messages include the semantic ones.
            TestLogic.ParserResult = Parser.Public.ParseEngine.GenerateParserResult(inputString, TestLogic);
            PerformSemanticValidtion();
            var parserResultNode = TestLogic.ParserResult.ResultNode;
            // The root's first child holds the document. Its old children are cut first so that
            // only the latest parse result stays in the tree.
            var treeRootNode = (PLINode)TestLogic.Tree.Root.FirstChild;
            if (treeRootNode.FirstChild != null)
            {
                treeRootNode.CutChildren(true, true);
            }

            // Cutting the children moves them out of the parser result node into the tree.
            treeRootNode.AddChild(parserResultNode.CutChildren(true, true), true, true);
            
            if (wantToPublishErrors)
            {
                PublishResult.GetInstance.PushErrorMessages(TestLogic, pushToTab, parentMessageCell, feedbackContext);
            }

            return true;
        }

        private void PerformSemanticValidtion()
        {
          // The count is taken before any validator adds messages. Semantic checks run only when
          // parsing produced no errors, so semantic messages never pile onto syntax errors.
          var numberOfErrorsBeforePreSemanticParsing = TestLogic.ParserResult.ErrorMessages.Count;

            // Fresh semantic data on every parse, so results from an earlier parse do not carry
            // over.
            TestLogic.SemanticData = new ST_SemanticData();
           var semanticValidatorcreator = SemanticFactory.GetInstance.GetSemanticValidatorCreator(ApplicationContext.SystemTest, TestLogic.SemanticData, TestLogic.ParserResult, m_TargetDataProvider, TestLogic.SelectedScope);
            if (semanticValidatorcreator == null)
            {
                return;
            }

            if (numberOfErrorsBeforePreSemanticParsing == 0)
            {
                semanticValidatorcreator.GetPreSemanticValidator()?.ValidateSemantics(TestLogic.ParserResult.ResultNode);
            }
            
            // The full semantic check also needs a selected scope whose first execution scope has
            // a valid target folder path.
            if (TestLogic.SelectedScope != null && IsScopeFolderPathValid() && numberOfErrorsBeforePreSemanticParsing == 0)
            {
                semanticValidatorcreator.GetSemanticValidator()?.ValidateSemantics(TestLogic.ParserResult.ResultNode, null);
            }
        }

        private bool IsScopeFolderPathValid()
        {
            // First() throws InvalidOperationException if ExecutionScope is empty.
            return TestLogic.TestcaseBrowsable.GetService<ISystemTestcaseDO>().ExecutionScope.First().IsTargetFolderPathValid;
        }

        private SystemTestLogic RetrieveLogicInstance()
        {
            var workingContext = m_TestcaseBrowsable.GetService<IWorkingContext>();
            var session = SessionManager.GetSessionMangerInstance.GetSessionInstance(workingContext);
            // There is one logic per testcase id and session. A new one is registered so that
            // later editors and reloads reuse it.
            if (session.LogicInstances.ContainsKey(m_TestcaseDomainObject.Id))
            {
                return session.LogicInstances[m_TestcaseDomainObject.Id] as SystemTestLogic;
            }

            // Creating the handler loads the syntax service and activates its message list before
            // the logic gets that feedback context.
            var feedbackContext = new SyntaxTabHandler(session).FeedbackContext;
            SystemTestLogic systemTestLogic = new SystemTestLogic(m_TestcaseBrowsable, feedbackContext, m_TargetDataProvider);
            session.LogicInstances.Add(m_TestcaseDomainObject.Id, systemTestLogic);
            return systemTestLogic;
        }

        /// <summary>
        /// Method sets the content to the <see cref="TestLogic"/>.
        /// </summary>
        internal void InitializeEditorContent(PublishContext pushErrorToTab, IMessageCell parentMessageCell, bool wantToPublishErrors, IFeedbackContext feedbackContext = null)
        {
            // The whole stored text is parsed each time; there is no partial update.
            string content = m_TestcaseDomainObject.TestcaseData;
            if (!SetDataToLogic(content, parentMessageCell, pushErrorToTab, feedbackContext, wantToPublishErrors))
            {
                return;
            }

            //// Handle the collapsing or expanding of folding nodes.
            TestLogic.HandleFolding();
        }

        /// <summary>
        /// Method resets the caret position to the previous line position.
        /// </summary>
        internal void ResetCaretToLastPosition()
        {
            // Always column 0 of the row stored in OnTreeChanged; the old column is not restored.
            CaretHandler.CaretPositionRC = new Point(0, m_CaretPreviousLinePosition);
            CaretHandler.MoveVisibleAreaToCaret(false);
        }

        /// <summary>
        /// Method removes the Selection
        /// </summary>
        internal void ResetSelection()
        {
            // Replays the current range through OnSelectionChanged, so the shared selection again
            // matches the node at the caret.
            this.OnSelectionChanged(this, new PLISelectionEventArgs(SelectionHandler.SelectionRange, SelectionHandler.HasSelection));
        }

        /// <summary>
        /// Creates a change range that contains the whole lines of the given selection range respectively whole
        /// lines of the given change node's range.
        /// </summary>
        /// <param name="startRangeNode">
        /// The range of the documents changed node or the selections start node respectively.
        /// </param>
        /// <param name="endRangeNode">
        /// The range of the selections end node or the documents changed node respectively;
        /// a documents change will be handled as a selection whose start and end node are the same.
        /// </param>
        /// <param name="hasSelection">Indicates whether a selection exists.</param>
        /// <returns>The change range covering the whole lines.</returns>
        public ChangeRange CreateChangeRangeOfLines(ChangeNode startRangeNode, ChangeNode endRangeNode, bool hasSelection)
        {
            // endRangeNode is always required; startRangeNode only when there is a selection.
            if (endRangeNode == null)
                throw new ArgumentNullException("endRangeNode");

            IPLINode start, end;

            if (hasSelection)
            {
                if (startRangeNode == null)
                    throw new ArgumentNullException("startRangeNode");

                if (endRangeNode.CompareTo(startRangeNode) > 0)
                {
                    start = ViewLogic.PLLogic.Tree.FirstVisibleNodeOfLine(startRangeNode.Node);

                    if (endRangeNode.NodeOffset == 0)
                    {
                        end = endRangeNode.Node.PrevEditNode();
                    }
                    else
                    {
                        end = endRangeNode.Node;
                    }
                    end = ViewLogic.PLLogic.Tree.LastVisibleNodeOfLine(end);
                }
                else
                {
                    start = ViewLogic.PLLogic.Tree.FirstVisibleNodeOfLine(endRangeNode.Node);

                    if (startRangeNode.NodeOffset == 0)
                    {
                        end = startRangeNode.Node.PrevEditNode();
                    }
                    else
                    {
                        end = startRangeNode.Node;
                    }
                    end = ViewLogic.PLLogic.Tree.LastVisibleNodeOfLine(end);
                }
            }
            else
            {
                // Without a selection the range is the single line of the changed node.
                start = ViewLogic.PLLogic.Tree.FirstVisibleNodeOfLine(endRangeNode.Node);
                end = ViewLogic.PLLogic.Tree.LastVisibleNodeOfLine(endRangeNode.Node);
            }

            // Runs from offset 0 of the first node to the full text length of the last node, so
            // only whole lines are covered.
            return new ChangeRange(start, 0, ChangeNodeOrientation.Begin,
                                         end, end.TextLength, ChangeNodeOrientation.Begin,
                                         ChangeNodeGranularity.Sentence);
        }

        /// <summary>
        /// Try to start the OptionList mode.
        /// </summary>
        /// <param name="crTarget">Define the changed range.</param>
        /// <param name="startedByShortCut">Define the listHead start mode. Yes: with autoStart, No: with the shortcut (CTRL + SPACE).</param>
        /// <param name="data">out parameter propagates the <see cref="IntellisenseData"/>.</param>
        /// <returns>A value indicating whether the OptionList mode was activated.</returns>
        internal bool TryStartIntellisenseMode(ChangeRange crTarget, bool startedByShortCut, out IntellisenseData data)
        {
            data = null;
            // If the mode is already active, data stays null, so the mode is ended below and false
            // is returned.
            if (!ViewLogic.PLLogic.IntellisenseMode)
            {
                ViewLogic.PLLogic.StartIntellisenseMode(crTarget, startedByShortCut);
                var plLogic = ViewLogic.PLLogic as SystemTestLogic;
                if (plLogic != null)
                {
                    data = plLogic.GetIntellisenseData(crTarget);
                }
            }

            // Ending the mode here keeps intellisense from staying active with no data to show.
            if (data == null)
            {
                EndIntellisenseMode(null, crTarget);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finish the OptionList mode.
        /// </summary>
        /// <param name="finishText">OutList's selected element text.</param>
        /// <param name="crTarget">Define the changed range.</param>
        internal void EndIntellisenseMode(string finishText, ChangeRange crTarget)
        {
            if (ViewLogic?.PLLogic != null && !ViewLogic.PLLogic.Disposed)
            {
                // A null target falls back to the current selection range.
                if (crTarget == null)
                {
                    crTarget = SelectionHandler.SelectionRange;
                }

                ViewLogic.PLLogic.EndIntellisenseMode(finishText, crTarget);
                ResetSelection();
            }
        }

        /// <summary>
        /// Method removes/detach any event handler attached to the events and also disposes the object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // PreDetach runs on both dispose paths. The rest runs only when disposing is true,
                // and base.Dispose always runs through the finally block.
                PreDetach();
                if (!disposing)
                {
                    return;
                }

                var syslogic = ViewLogic.PLLogic as SystemTestLogic;
                VirtualAreaResizeEvent -= this.InterfaceUiElement_VirtualAreaResizeEvent;

                if (syslogic != null)
                {
                    // The shared logic is taken out of the session only when
                    // SiblingInBusinessLogicContext is set; otherwise it stays registered under
                    // the testcase id.
                    if (WorkingContext.SiblingInBusinessLogicContext != null)
                    {
                        SessionManager.GetSessionMangerInstance.GetSessionInstance(WorkingContext).LogicInstances
                          .Remove(m_TestcaseDomainObject.Id);
                    }

                    syslogic.Dispose();
                    // Cleared so the view no longer refers to the disposed logic.
                    ViewLogic.PLLogic = null;
                }

                m_TestcaseDomainObject.PropertyChanged -= TestcaseDomainObject_PropertyChanged;
                m_TestcaseDomainObject.ScopeChanged -= this.TestcaseDomainObjectOnScopeChanged;
                this.TextualInterfaceViewAction = null;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void TestcaseDomainObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes raised with the default EventContext reload the editor; all others are
            // ignored.
            if(e.Context != default(EventContext))
            {
                return;
            }

            foreach (var propertyName in e.ModifiedAttributes)
            {
                // Each matching attribute triggers a full reparse and publishes the errors again,
                // so a change that touches both attributes reloads twice.
                if (propertyName == "TestcaseData" || propertyName == "FoldingInformation")
                {
                    this.m_TestcaseDomainObject = ((ISystemTestcaseDO)sender);
                    TestLogic = RetrieveLogicInstance();
                    // Set before reloading so the logic treats this content change as an undo or
                    // redo.
                    TestLogic.IsUndoRedoAction = true;
                    this.InitializeEditorContent(PublishContext.PublishInSyntaxView, null, true);
                    base.ResizeTextView();
                }
            }
        }

        private void TestcaseDomainObjectOnScopeChanged(object sender, SystemTestScopeChangedEventArgs e)
        {
            // Revalidates only when at least one execution scope exists.
            if (m_TestcaseDomainObject.ExecutionScope.FirstOrDefault() != null)
            {
                TestLogic.PerformValidation(m_TestcaseDomainObject.TestcaseData);
            }
        }
    }
}
