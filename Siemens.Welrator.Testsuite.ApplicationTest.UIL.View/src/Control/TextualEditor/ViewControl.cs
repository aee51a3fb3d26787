using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Automation.UI.Controls.WindowlessFramework;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.Parser.Public;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.NonUndoAction;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.UndoAction;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.Semantics;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

using PropertyChangedEventArgs = Siemens.Welrator.Testsuite.Common.Entity.PropertyChangedEventArgs;
using ApplicationTestManager = Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement.ApplicationTestManager;
using ISessionInformation = Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement.ISessionInformation;
using SyntaxTabHandler = Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.Syntax.SyntaxTabHandler;
using PublishResult = Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement.PublishResult;
using System;
using System.Collections;
using Siemens.Automation.UI.Controls.WindowlessFramework.Rendering;

using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.TextualEditor
{
    /// <summary>
    ///     This is the application test TVE Control. This provides the application test
    ///     specific handling of the TVE control. It inherits from PLITextView interface
    ///     which is implemented by PLTextView of Automation View Framework.
    /// </summary>
    internal class ViewControl : PLITextView
    {
        /// <summary>
        /// Caret row saved at the start of each tree change. ResetCaretToLastPosition puts the
        /// caret at column 0 of this row.
        /// </summary>
        private int m_CaretPreviousLinePosition;
        private readonly Siemens.Automation.Basics.Browsing.IBrowsable m_TestcaseBrowsable;
        private ITestcaseDO m_TestcaseDomainObject;
        private ITargetDataProvider m_TargetDataProvider;

        #region CONSTRUCTOR

        /// <summary>
        ///     Need to propagate <ApplicationTestLogic> When
        ///     the presentation is initializing from <BrowseableControl>
        ///     so that it can pass the logic to its containing Control
        /// </summary>
        /// <param name="testcaseBroweBrowsable">The browse able from where control is initialized</param>
        /// <param name="targetDataProvider">The target configuration access</param>
        internal ViewControl(Siemens.Automation.Basics.Browsing.IBrowsable testcaseBroweBrowsable, ITargetDataProvider targetDataProvider)
        {
            m_TargetDataProvider = targetDataProvider ?? throw new ArgumentNullException("Target configuration not available");

            m_TestcaseBrowsable = testcaseBroweBrowsable ??
                                  throw new ArgumentNullException("testcaseBroweBrowsable");
            m_TestcaseDomainObject = testcaseBroweBrowsable.GetService<ITestcaseDO>();
            m_TestcaseDomainObject.PropertyChanged += m_TestcaseDomainObject_PropertyChanged;
            
            // Adding the testcase intellisense here
            IntellisenseProvider = new IntellisenseProvider(this, targetDataProvider); 
            VirtualAreaResizeEvent += InterfaceUiElement_VirtualAreaResizeEvent;

            // Caret/Selection related...
            LocalSelectionProvider.SetSelection(testcaseBroweBrowsable, testcaseBroweBrowsable, new[] { testcaseBroweBrowsable });
            
            ContextMenuProvider = new EditorContextMenuProvider(this);
        }

        /// <summary>
        ///     Calling InitLogic by specifying the ApplicationTestLogic. If the TestLogic
        ///     is not null then it assigns the CommandProcessor to ApplicationTestLogic.
        /// </summary>
        internal void CreateLogic()
        {
            var tree = RetrieveLogicInstance();
            InitLogic(tree);

            // TestLogic is only set by InitLogic, so the command processor is assigned after it.
            if (TestLogic != null)
            {
                TestLogic.CommandProcessor = CommandProcessor;
            }
        }

        /// <summary>
        ///     InitLogic will be called when we call Parser function from BrowseableControl
        ///     and specify the ApplicationTestLogic. This function first casts
        ///     PLLogic to ApplicationTestLogic and throws in case it is null. Then
        ///     it initializes the TVE with the content of the testcase
        ///     and by implementing the parsing.
        /// </summary>
        /// <param name="plLogic">
        ///     This is being supplied as PLILogic should be ApplicationTestLogic with Complete Test Suite String Injected
        /// </param>
        public override void InitLogic(IPLLogic plLogic)
        {
            // A null logic is ignored and TestLogic keeps its previous value.
            if (plLogic == null) 
            { 
                return;
            }
          
            TestLogic = plLogic as ApplicationTestLogic;
            if (TestLogic == null) 
            { 
                throw new ArgumentException("TestLogic is not of Type: ApplicationTestLogic");  
            }
            // The stored text is parsed into the logic's tree before the base class receives the
            // logic.
            InitializeEditorContent(PublishContext.RuleErrors, null, true);
            base.InitLogic(plLogic);

            // CaretLeavesCurrentNodeMode should always be true
            CaretLeavesCurrentNodeMode = true;
        }

        /// <summary>
        /// Initializes the view control command processor which defines 
        /// different pre processing as well as main command execution
        /// </summary>
        public override void InitView()
        {
            base.InitView();

            HostElement host = FindHostElement();
            if (host != null) 
            { 
                host.EnableAutoConnectToolTip = true;    
            }
            // Lets the logic move the caret back after a tree reset, using the row saved in
            // OnTreeChanged.
            TestLogic.SetCaretToThePositionBeforeTreeReset = ResetCaretToLastPosition;
            InitializePreProcessCommand();
            InitializeMainCommand(); 
        }

        #endregion

        #region INTERNAL

        internal Point LastParsedPosition { get; set; }

        #endregion INTERNAL

        #region PROPERTIES

        /// <summary>
        /// Gets and sets the Logic of the Application Test TVE control.
        /// This is an exposed property and will be used by other classes
        /// to access the application test logic.
        /// </summary>
        internal ApplicationTestLogic TestLogic { get; set; }

        /// <summary>
        /// Action perfomed to start or end interface intellisense on the view control.
        /// Use for interface intellisense on Description structure and CallContract derived syntax elements.
        /// </summary>
        internal Action<Point, bool> TextualInterfaceViewAction{get; set;}

        #endregion PROPERTIES

        #region PROTECTED

        /// <summary>
        /// Called when tree changed => 1) reinitialization of content with UIL node generation 2) syntax highlighting
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        protected override void OnTreeChanged(object sender, PLIChangedEventArgs e)
        {
            // Handle the caret positioning to adjust it for the actually parsed insert text
            m_CaretPreviousLinePosition = this.CaretPositionRC.Y;

            // Reinitialization of the highlighting...
            base.OnTreeChanged(sender, e);
            // Taken after the base has processed the change, so it is the caret position for the
            // newly parsed tree.
            LastParsedPosition = this.CaretHandler.CaretPositionRC;
        }

        /// <summary>
        /// Invalidates the rectangle. TVE uses standard areas for a logical line (three areas: AreaID) for instance MacroDefinitionLine 
        /// with the areas  0 == "AP.MacroDefinitionLine", 1 == "AP.MacroDefinitionLine2Comment" or 2 == "AP.MacroDefinitionLineComment" (located in the comment).
        /// In our case we need to handle the positioning logic for the rectangle itself
        /// </summary>
        /// <param name="startPointRC"> Invalidate start point</param>
        /// <param name="endPointRC"> Invalidate end point</param>
        public override void InvalidateRectangleRC(Point startPointRC, Point endPointRC)
        {
            // An end point at column 0 resets the horizontal scroll to the left edge and keeps the
            // vertical scroll.
            if (0 == endPointRC.X)
            {
                if (0 != this.FindHostElement().AutoScrollPosition.X) 
                { 
                    this.FindHostElement().AutoScrollPosition = new Point(0, this.FindHostElement().AutoScrollPosition.Y); 
                }   
            }

            IPLITree treeObject = this.ViewLogic.PLTree;

            // HandleRectanglePoints expects the smaller row first. The points are passed by ref in
            // swapped order when needed, so each variable still receives its own adjusted value.
            if (startPointRC.Y <= endPointRC.Y)
            {
                HandleRectanglePoints(treeObject, ref startPointRC, ref endPointRC);
            }
            else
            {
                HandleRectanglePoints(treeObject, ref endPointRC, ref startPointRC);
            }            

            base.InvalidateRectangleRC(startPointRC, endPointRC);
        }
        
        /// <summary>
        /// This method will be called if there is any change in the text selection.
        /// This method updates the internal Browseable Selection to the Node where the
        /// selection is being done. This is handled mainly for the calltestcasenode because
        /// if the calltestcasenode is changed then the right intellisense should be shown.
        /// </summary>
        protected override void OnSelectionChanged(object sender, PLISelectionEventArgs eventArguments)
        {
            if(eventArguments == null)
            {
                throw new ArgumentNullException("eventArguments");
            }

            if (this.ViewLogic?.PLTree == null)
            {
                return;
            }

            IPLINode caretedNode = ViewLogic.PLLogic.GetRelevantNode(eventArguments.SelectionRange.End);
            
            var selection = this.LocalSelectionProvider.GetSelectedComponents();

            // If the single selected element already points at the node under the caret, the
            // selection is left alone. Moving within one node then raises no new selection.
            if (selection.Count == 1)
            {
                SelectionElement selectionElement = null;
                IEnumerator enumerator = selection.GetEnumerator();
                if (enumerator.MoveNext())
                {
                    selectionElement = enumerator.Current as SelectionElement;
                }

                if (selectionElement?.Node != null && selectionElement.Node == caretedNode)
                {
                    return;
                }
            }
            // The selection pairs the testcase browsable with the node under the caret. The
            // browsable set in the constructor is not a SelectionElement, so the first caret move
            // always replaces it.
            var browsableSelection = new SelectionElement(m_TestcaseBrowsable, caretedNode);
            LocalSelectionProvider.SetSelection(m_TestcaseBrowsable, m_TestcaseBrowsable, new[] { browsableSelection });
        }

        /// <summary>
        /// Gets a description for the given command (reason why the command is available or unavailable).
        /// OnGetDescription calls GetCurrentDescription so that the derived classes can specify their command description.
        /// </summary>
        /// <param name="command">A command.</param>
        /// <param name="simpleDescription">The returned simple description.</param>
        /// <param name="detailedDescription">The returned detailed description.</param>
        /// <param name="tooltipText">The returned tooltip text.</param>
        public override void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            switch (command.CommandID)
            {
                case "Common.Paste":
                    // All three out values share one resource string. Every branch must assign
                    // them, and the default branch leaves that to the base class.
                    simpleDescription = detailedDescription = tooltipText =
                        new MultiLanguageString("UndoRedo_InsertText",
                            typeof(Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.Editor));
                    break;
                case "Common.Delete":
                    simpleDescription = detailedDescription = tooltipText =
                        new MultiLanguageString("UndoRedo_DeleteText",
                            typeof(Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.Editor));
                    break;
                default:
                    base.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
                    break;
            }
        }

        /// <summary>
        /// Handles got focus event to retrieve correct testcase/testsuite information
        /// </summary>
        /// <param name="args"> Event args</param>
        protected override void OnGotFocus(EventArgs args)
        {
            ISessionInformation sessionInformation = ApplicationTestManager.GetSessionInstance(m_TestcaseBrowsable.GetService<IWorkingContext>());
            // Errors are published again only when focus comes from a different testcase.
            // Refocusing the same one changes nothing.
            if (Equals(sessionInformation.PreviousTestcase, this.m_TestcaseBrowsable))
            {
                return;
            }

            PublishResult.PushErrorMessages(
                TestLogic,
                PublishContext.RuleErrors,
                null, null);

            // Remembered so the next focus on this testcase skips publishing.
            sessionInformation.PreviousTestcase = this.m_TestcaseBrowsable;
        }

        /// <summary>
        /// Registers the pre processing command handlers at the command dispatcher
        /// </summary>
        private void InitializePreProcessCommand()
        {
            //PreCommandDispatcher Container...
            this.CmdDispatcher.PreCmdContainer["Application.SelectAll"] = new SelectAllCommand(this);
        }

        /// <summary>
        /// Registers the main command handlers at the command dispatcher
        /// </summary>
        private void InitializeMainCommand()
        {
            this.CmdDispatcher.MainCmdContainer["Common.Cut"] = new CutTextCommand(this);
        }

        #endregion

        #region PRIVATE

        /// <summary>
        /// Invalidate points being modified in order to create the rectangles properly
        /// </summary>
        /// <param name="treeObject">View Logic Tree Object</param>
        /// <param name="pointA">This is always the smaller one</param>
        /// <param name="pointB">This is always the bigger one</param>
        private void HandleRectanglePoints(IPLITree treeObject, ref Point pointA, ref Point pointB)
        {
            // Row 0 has nothing above it, so only a start below the first row is walked back.
            if (pointA.Y > 0)
            {
                int logicalLineNo = 1;

                // This is because we need to handle the wrap text issue because
                // it might happen that the character lines in between are the wraped 
                // comment/characters line so we need to consider those lines as well
                // while updating rectangle area
                while (treeObject.GetLogicalLineNo(pointA.Y - logicalLineNo) == -1)
                {
                    logicalLineNo = logicalLineNo + 1;
                }
                pointA.Y = pointA.Y - logicalLineNo;
            }

            // The end row grows by the gap lines of its first visible node, so the blank rows
            // below it are repainted too. For example, Y = 7 with GapLines = 2 gives 9.
            if (treeObject.GetLogicalLineNo(pointB.Y) > -1)
            {
                IPLINode node = treeObject.FirstVisibleNodeOfLine(pointB.Y);
                if (node != null && node.GapLines > 0)
                {
                    pointB.Y = pointB.Y + node.GapLines;
                }
            }
        }

        /// <summary>
        /// Invalided interface general content area of TVE.
        /// </summary>
        private void InterfaceUiElement_VirtualAreaResizeEvent(object sender, EventArgs eventArguments)
        {
            HostElement host = FindHostElement();
            // The host can be missing or already disposed when a resize arrives.
            if (host == null || host.IsDisposed)
            {
                return;
            }
            // The host size is assigned only when it differs, so an unchanged size sets nothing.
            if (host.AutoScrollMinSize.Height != this.ContentSize.Height || host.AutoScrollMinSize.Width != this.ContentSize.Width)
            {
                host.AutoScrollMinSize = this.ContentSize;
            }
        }

        /// <summary>
        /// This will be called when the parsing has to be done with the 
        /// entire solution
        /// </summary>
        /// <param name="inputString">TVE content</param>
        /// <param name="parentMessageCell">show message cell in parent tab</param>
        /// <param name="pushToTab">where we want to display error message</param>
        /// <param name="feedbackContext">Default feedback context to create new feedback context</param>
        /// <param name="wantToPublishErrors">Set message feedback should be pushed to feeback frame</param>
        private bool SetDataToLogic(string inputString,
                                    IMessageCell parentMessageCell,
                                    PublishContext pushToTab = PublishContext.RuleErrors,
                                    IFeedbackContext feedbackContext = null,
                                    bool wantToPublishErrors = true)                                    
        {
            // Generates the result node and returns the error nodes if any
            TestLogic.ParserResult = ParseEngine.GenerateParserResult(inputString, TestLogic);

            // Proceed with semantic validation only if no parser errors exists
            if (TestLogic.ParserResult.ErrorMessages.Count == 0)
            {
                TestLogic.SemanticData = new SemanticData();
                var semanticValidator = new SemanticValidator(TestLogic.SemanticData, TestLogic.ParserResult, m_TargetDataProvider);
                semanticValidator.ValidateSemantics(TestLogic.ParserResult.ResultNode, TestLogic.SelectedScope);
            }

            // The first child of the tree root holds the content. Its old children are cut before
            // the new ones are added, so the content is never doubled.
            var rootNode = (PLINode)this.TestLogic.Tree.Root.FirstChild;
            if (rootNode.FirstChild != null)
            {
                rootNode.CutChildren(true, true);
            }
            // The parsed children are moved out of the parser result into the view tree.
            rootNode.AddChild(TestLogic.ParserResult.ResultNode.CutChildren(true, true), true, true);
            // When false, the tree is still rebuilt but no feedback is pushed.
            if (wantToPublishErrors)
            {
                PublishResult.PushErrorMessages(TestLogic, pushToTab, parentMessageCell, feedbackContext);
            }

            return true;
        }

        /// <summary>
        /// Get/Create instance of business logic for the current source code control
        /// </summary>
        /// <returns> new instance of business logic</returns>
        private ApplicationTestLogic RetrieveLogicInstance()
        {
            ISessionInformation sessionInformation = ApplicationTestManager.GetSessionInstance(m_TestcaseBrowsable.GetService<IWorkingContext>());
            // One logic instance is kept per testcase id in the session, so every control of the
            // same working context shares it.
            if (sessionInformation.LogicInstances.ContainsKey(m_TestcaseDomainObject.Id))
            {
                return sessionInformation.LogicInstances[m_TestcaseDomainObject.Id] as ApplicationTestLogic;
            }            

            var syntaxTabHandler = new SyntaxTabHandler(sessionInformation);
            var feedbackContext = syntaxTabHandler.FeedbackContext;
            var parsePLILogic = new ApplicationTestLogic(m_TestcaseBrowsable, feedbackContext, m_TargetDataProvider);
            // Registered here so later calls reuse it. Dispose removes it again.
            sessionInformation.LogicInstances.Add(m_TestcaseDomainObject.Id, parsePLILogic);
            return parsePLILogic;
        }

        /// <summary>
        /// Initialize source code control and perform parsing operation
        /// </summary>
        internal void InitializeEditorContent(PublishContext pushErrorToTab, IMessageCell parentMessageCell, bool wantToPublishErrors, IFeedbackContext feedbackContext = null)
        {
            string testcaseString = m_TestcaseDomainObject.TestcaseData;
            if (!SetDataToLogic(testcaseString, parentMessageCell, pushErrorToTab, feedbackContext, wantToPublishErrors))
            {
                return;
            }
            TestLogic.HandleFolding();
        }

        /// <summary>
        /// Resets the caret to the line it was on before the tree changed
        /// </summary>
        internal void ResetCaretToLastPosition()
        {
            // Column 0 is used because the previous column may no longer exist after the tree is
            // rebuilt.
            this.CaretHandler.CaretPositionRC = new Point(0, this.m_CaretPreviousLinePosition);
            this.CaretHandler.MoveVisibleAreaToCaret(false);
        }

        /// <summary>
        /// Triggers the start of an intellisense mode if per
        /// definition conditions are met.
        /// </summary>
        /// <param name="crTarget"> The change range </param>
        /// <param name="startedByShortCut"> A value indicating if the current ignition
        /// reason was via short cut.
        /// </param>
        /// <param name="data">Deliver the intellisense data to the caller.</param>
        /// <returns> A value indicating if the intellisense mode was started. </returns>
        internal bool TryStartIntellisenseMode(ChangeRange crTarget, bool startedByShortCut, out IntellisenseData data)
        {
            data = null;
            // If a mode is already running, no data is fetched, and the running mode is ended
            // below with false returned.
            if (!this.ViewLogic.PLLogic.IntellisenseMode)
            {
                this.ViewLogic.PLLogic.StartIntellisenseMode(crTarget, startedByShortCut);
                if (this.ViewLogic.PLLogic is ApplicationTestLogic atLogic)
                {
                    data = atLogic.GetIntellisenseData(crTarget);
                }
            }

            // The mode is closed again when no data came back, including when the logic is not an
            // ApplicationTestLogic. It is never left open without data.
            if (data == null)
            {
                EndIntellisenseMode(null, crTarget);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Triggers the end of an intellisense mode if this one is in an ongoing state.
        /// </summary>
        /// <param name="finishText">The text to insert in the change range or null.</param>
        /// <param name="crTarget">The change range.</param>
        internal void EndIntellisenseMode(string finishText, ChangeRange crTarget)
        {
            if (this.ViewLogic?.PLLogic != null && !this.ViewLogic.PLLogic.Disposed)
            {
                // A null range falls back to the current selection.
                if (crTarget == null)
                {
                    crTarget = this.SelectionHandler.SelectionRange;
                }

                this.ViewLogic.PLLogic.EndIntellisenseMode(finishText, crTarget);
                // Brings the browsable selection back in line with the caret node after the text
                // changed.
                this.ResetSelection();
            }
        }

        /// <summary>
        /// Retaining the intellisense appropriate selection.
        /// </summary>
        internal void ResetSelection()
        {
            // Raises the selection change with the current range, so the selected node is worked
            // out again.
            this.OnSelectionChanged(
                this,
                new PLISelectionEventArgs(this.SelectionHandler.SelectionRange, this.SelectionHandler.HasSelection));
        }

        /// <summary>
        /// Creates a change range to get all lines covered by the given change range
        /// and selected nodes.
        /// </summary>
        /// <param name="startRangeNode"> The start range node. </param>
        /// <param name="endRangeNode"> The end range node. </param>
        /// <param name="hasSelection"> Value indicating whether text is selected. </param>
        /// <returns> The created change range. </returns>
        public ChangeRange CreateChangeRangeOfLines(
            ChangeNode startRangeNode,
            ChangeNode endRangeNode,
            bool hasSelection)
        {
            if (endRangeNode == null)
            {
                throw new ArgumentNullException("endRangeNode");
            }
            IPLINode beginNode;
            IPLINode endNode;
            if (hasSelection)
            {
                if (startRangeNode == null)
                {
                    throw new ArgumentNullException("startRangeNode");
                }
                // CompareTo decides which end comes first in the text, so backward selections
                // cover the same lines as forward ones. When the two ends are equal, the else
                // branch is taken.
                if (endRangeNode.CompareTo(startRangeNode) > 0)
                {
                    beginNode = this.ViewLogic.PLLogic.Tree.FirstVisibleNodeOfLine(startRangeNode.Node);
                    // If selection start or end point is at line start, add last node of previous line...
                    if (endRangeNode.NodeOffset == 0)
                    {
                        endNode = endRangeNode.Node.PrevEditNode();
                    }
                    else
                    {
                        endNode = endRangeNode.Node;
                    }
                    endNode = this.ViewLogic.PLLogic.Tree.LastVisibleNodeOfLine(endNode);
                }
                else
                {
                    beginNode = this.ViewLogic.PLLogic.Tree.FirstVisibleNodeOfLine(endRangeNode.Node);
                    // If selection start or end point is at line start, add last node of previous line...
                    if (startRangeNode.NodeOffset == 0)
                    {
                        endNode = startRangeNode.Node.PrevEditNode();
                    }
                    else
                    {
                        endNode = startRangeNode.Node;
                    }
                    endNode = this.ViewLogic.PLLogic.Tree.LastVisibleNodeOfLine(endNode);
                }
            }
            else
            {
                beginNode = this.ViewLogic.PLLogic.Tree.FirstVisibleNodeOfLine(endRangeNode.Node);
                endNode = this.ViewLogic.PLLogic.Tree.LastVisibleNodeOfLine(endRangeNode.Node);
            }
            // The range runs from offset 0 of the first node to the full text length of the last
            // node, so whole rows are covered.
            ChangeRange lineCoverRange = new ChangeRange(
                beginNode,
                0,
                ChangeNodeOrientation.Right,
                endNode,
                endNode.TextLength,
                ChangeNodeOrientation.Right,
                ChangeNodeGranularity.WholeRow);

            return lineCoverRange;
        }

        /// <summary>
        /// Implicitly pre-detach but independent from object disposal.
        /// </summary>
        /// <param name="disposing">A value indicating whether disposing object or not.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // PreDetach runs whether or not disposing is true. The managed cleanup below runs
                // only when disposing.
                this.PreDetach();

                if (!disposing)
                {
                    return;
                }

                // Make sure the logic is removed...
                ApplicationTestLogic logic = this.ViewLogic.PLLogic as ApplicationTestLogic;

                this.VirtualAreaResizeEvent -= this.InterfaceUiElement_VirtualAreaResizeEvent;

                if (logic != null)
                {
                    if (this.WorkingContext.SiblingInBusinessLogicContext != null)
                    {
                        ISessionInformation sessionInfo = ApplicationTestManager.GetSessionInstance(this.WorkingContext);
                        // The entry is removed so a later RetrieveLogicInstance builds a new logic
                        // instead of returning the disposed one. Removal happens only when
                        // SiblingInBusinessLogicContext is set.
                        sessionInfo.LogicInstances.Remove(this.m_TestcaseDomainObject.Id);
                    }

                    logic.Dispose(); 
                    // Cleared so EndIntellisenseMode sees no logic after disposal.
                    this.ViewLogic.PLLogic = null;
                }

                // The domain object holds this handler, so it must be removed or the domain object
                // keeps the control reachable.
                this.m_TestcaseDomainObject.PropertyChanged -= this.m_TestcaseDomainObject_PropertyChanged;
                this.TextualInterfaceViewAction = null;
            }
            finally
            {
                // Runs even if the cleanup above throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// On undo redo initializing control with the last saved state from the database.
        /// This only occurs, when the testcase or the testsuite has changed.
        /// It is triggered from the UndoRedo-processes, which operated commands in the tve.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event Args</param>
        private void m_TestcaseDomainObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only events without a context are handled, which are the undo and redo reloads.
            if (e.Context != EventContext.None)
            {
                return;
            }
            foreach (string attribute in e.ModifiedAttributes)
            {
                // If both attributes change in one event, the content is reloaded once for each.
                if (attribute == "TestcaseData" ||
                    attribute == "FoldingInformation")
                {
                    // The sender becomes the current domain object before the logic is looked up
                    // by its id.
                    m_TestcaseDomainObject = (ITestcaseDO)sender;
                    this.TestLogic = this.RetrieveLogicInstance();
                    // Marks the coming reload as undo/redo before the text is parsed again.
                    TestLogic.IsUndoRedoAction = true;

                    InitializeEditorContent(PublishContext.RuleErrors, null, true); 
                    // The reloaded text can have a different size, so the view is resized.
                    this.ResizeTextView();
                }
            }
        }
        #endregion
    }
}
