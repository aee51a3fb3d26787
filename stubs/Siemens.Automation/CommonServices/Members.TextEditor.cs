// Stand-in for the engineering platform's text editor framework (outside host): the node tree the languages build
// (PLINode with children, siblings, document order, text and error classes), change nodes and ranges over it, the
// logic, rule, change-action, folding and configurator base classes the add-ins derive from, and a plain text view.
// Parsing, rendering and caret handling are the editor engine's and are not rebuilt: the bases keep state only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;

namespace Siemens.Automation.CommonServices.TextEditor
{
    public partial interface IPLINode
    {
        string Text { get; }
        string DeepText { get; }
        int TextLength { get; }
        int UId { get; }
        int LineNumber { get; }
        int GapLines { get; }
        bool IsRoot { get; }
        bool IsEoT { get; }
        bool IsPlaceHolder { get; }
        bool IsWhitespace { get; }
        IPLINode FirstChild { get; }
        IPLINode NextSib { get; }
        IPLINode Next { get; }
        IPLINode PrevEditNode();
        IPLINode GetNextSibOf(System.Type nodeType);
        bool HasErrorClass(PLIErrorClass errorClass);
    }

    public partial interface IPLLogic
    {
        Tree.Tree Tree { get; }
        PLINode LogicalRoot { get; }
        bool IntellisenseMode { get; }
        bool Disposed { get; }
        IFeedbackContext FeedbackContext { get; set; }
        IPLIFoldingManager FoldingManager { get; }
        PLLChangeAction ChangeAction { get; }
        PLLCodeFormattingParams CodeFormattingParams { get; }
        IPLLRuleManager PLLRuleManager { get; }
        event EventHandler<PLICommandSentEventArgs> PLIChangeActionCommandSent;
        IPLINode GetRelevantNode(ChangeNode changeNode);
        void StartIntellisenseMode(ChangeRange crTarget, bool startedByShortCut);
        void EndIntellisenseMode(string finishText, ChangeRange crTarget);
        IntellisenseRange GetIntellisenseRange(ChangeRange crTarget, bool startedByShortCut);
        void FillDataObject(System.Windows.Forms.IDataObject dataObject, ChangeRange range);
    }

    public partial interface IPLICaretHandler
    {
        Point CaretPositionRC { get; set; }
        ChangeNode CaretRangeNode { get; }
        event EventHandler<PLICaretEventArgs> CaretMoved;
        Point VirtualRCToPX(Point pointRC);
        void MoveVisibleAreaToCaret(bool center = false, object reserved = null);
    }

    public partial interface IPLISelectionHandler
    {
        bool HasSelection { get; set; }
        ChangeRange SelectionRange { get; }
        ChangeNode StartSelectionRangeNode { get; set; }
        ChangeNode EndSelectionRangeNode { get; set; }
        ChangeNode StartRangeNode { get; }
        ChangeNode EndRangeNode { get; }
        Point EndSelectionPositionRC { get; set; }
    }

    public partial interface IPLITextView
    {
        IPLICaretHandler CaretHandler { get; }
        IPLISelectionHandler SelectionHandler { get; }
    }

    public partial interface IPLIDrawSettings
    {
        FontFamily FontFamily { get; set; }
        float FontSize { get; set; }
        IList<PLIDrawStyle> DrawStyleList { get; }
    }

    public partial class PLIDrawStyle
    {
        public Color ForeColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.White;
    }

    public partial interface IPLIFoldingManager
    {
        event EventHandler<PLIPersistedFoldingEventArgs> PersistedFoldingUpdated;
        void ReadXml(string foldingXml, bool isCompareNeeded);
        string WriteXml();
    }

    public partial interface IPLLRuleManager
    {
        void TryEdit(PLLRuleContext rContext);
    }

    public partial interface IChangeNodeRC
    {
        ChangeNodeGranularity Granularity { get; }
    }

    /// <summary>A position in the tree: a node, an offset in its text, how it leans and how fine it counts.</summary>
    public partial class ChangeNode : IChangeNodeRC, IComparable<ChangeNode>
    {
        public ChangeNode(IPLINode node, ChangeNodeOrientation orientation, ChangeNodeGranularity granularity)
            : this(node, 0, orientation, granularity) { }

        public ChangeNode(IPLINode node, int nodeOffset, ChangeNodeOrientation orientation, ChangeNodeGranularity granularity)
        {
            Node = node;
            NodeOffset = nodeOffset;
            Orientation = orientation;
            Granularity = granularity;
        }

        public ChangeNode(ChangeNode other, ChangeNodeOrientation orientation, ChangeNodeGranularity granularity)
            : this(other == null ? null : other.Node, other == null ? 0 : other.NodeOffset, orientation, granularity) { }

        public IPLINode Node { get; private set; }
        public int NodeOffset { get; private set; }
        public ChangeNodeOrientation Orientation { get; private set; }
        public ChangeNodeGranularity Granularity { get; private set; }

        public IChangeNodeRC GetChangeNodeRC() { return this; }

        /// <summary>Document order: the character position of the node start plus the offset.</summary>
        public int CompareTo(ChangeNode other)
        {
            return other == null ? 1 : Position.CompareTo(other.Position);
        }

        internal int Position
        {
            get { return (Node as PLINode)?.DocumentOffset + NodeOffset ?? NodeOffset; }
        }
    }

    /// <summary>A range between two change nodes.</summary>
    public partial class ChangeRange
    {
        public ChangeRange(ChangeNode start, ChangeNode end)
            : this(start, end, start == null ? ChangeNodeGranularity.Node : start.Granularity) { }

        public ChangeRange(ChangeNode start, ChangeNode end, ChangeNodeGranularity granularity)
        {
            Start = start;
            End = end;
            Granularity = granularity;
        }

        public ChangeRange(IPLINode startNode, IPLINode endNode)
            : this(new ChangeNode(startNode, 0, ChangeNodeOrientation.Left, ChangeNodeGranularity.Node), new ChangeNode(endNode, endNode == null ? 0 : endNode.TextLength, ChangeNodeOrientation.Right, ChangeNodeGranularity.Node)) { }

        public ChangeRange(IPLINode startNode, IPLINode endNode, ChangeNodeGranularity granularity)
            : this(new ChangeNode(startNode, 0, ChangeNodeOrientation.Left, granularity), new ChangeNode(endNode, endNode == null ? 0 : endNode.TextLength, ChangeNodeOrientation.Right, granularity), granularity) { }

        public ChangeRange(IPLINode startNode, int startOffset, ChangeNodeOrientation startOrientation, IPLINode endNode, int endOffset, ChangeNodeOrientation endOrientation, ChangeNodeGranularity granularity)
            : this(new ChangeNode(startNode, startOffset, startOrientation, granularity), new ChangeNode(endNode, endOffset, endOrientation, granularity), granularity) { }

        public ChangeRange(ChangeRange range, bool normalizeStart, bool normalizeEnd, ChangeNodeOrientation startOrientation, ChangeNodeOrientation endOrientation, ChangeNodeGranularity granularity)
            : this(new ChangeNode(range.Start, startOrientation, granularity), new ChangeNode(range.End, endOrientation, granularity), granularity)
        {
            IsNormalized = normalizeStart || normalizeEnd;
        }

        public ChangeNode Start { get; private set; }
        public ChangeNode End { get; private set; }
        public ChangeNodeGranularity Granularity { get; private set; }
        public bool IsNormalized { get; private set; }
        public bool IsDisturbed { get; set; }

        public PLINode StartNode { get { return Start?.Node as PLINode; } }
        public PLINode EndNode { get { return End?.Node as PLINode; } }
        public int StartOffset { get { return Start == null ? 0 : Start.NodeOffset; } }
        public int EndOffset { get { return End == null ? 0 : End.NodeOffset; } }

        /// <summary>The text from the start position to the end position.</summary>
        public string Text
        {
            get
            {
                var start = StartNode;
                var end = EndNode;
                if (start == null)
                {
                    return string.Empty;
                }
                var text = new StringBuilder();
                for (var node = start.IsLeaf ? start : start.EditNext; node != null; node = node.EditNext)
                {
                    string nodeText = node.Text ?? string.Empty;
                    int from = node == start ? Math.Min(StartOffset, nodeText.Length) : 0;
                    int to = node == end ? Math.Min(EndOffset, nodeText.Length) : nodeText.Length;
                    text.Append(nodeText, from, Math.Max(0, to - from));
                    if (node == end || end == null)
                    {
                        break;
                    }
                }
                return text.ToString();
            }
        }

        public string VisibleText { get { return Text; } }

        public bool HasVisibleText { get { return !string.IsNullOrEmpty(VisibleText); } }
    }

    public partial class ConfirmedFinishResult
    {
        public ChangeRange ReplaceRange { get; set; }
        public string FinishingText { get; set; }
        public IntellisenseRange.CompletionListFinishMode FinishingMode { get; set; }
    }

    public partial class PLICaretEventArgs
    {
        public PLICaretEventArgs(ChangeRange caretRange) { CaretRange = caretRange; }

        public ChangeRange CaretRange { get; private set; }
    }

    public partial class PLIChangedEventArgs
    {
        public PLIChangedEventArgs(ChangeRange changedRange) { ChangedRange = changedRange; }

        public ChangeRange ChangedRange { get; private set; }
    }

    public partial class PLICommandSentEventArgs
    {
        public PLICommandSentEventArgs(ICommand command) { Command = command; }

        public ICommand Command { get; private set; }
    }

    public partial class PLIPersistedFoldingEventArgs
    {
        public PLIPersistedFoldingEventArgs(PLINode foldNode, string undoRedoText)
        {
            FoldNode = foldNode;
            UndoRedoText = undoRedoText;
        }

        public PLINode FoldNode { get; private set; }
        public string UndoRedoText { get; private set; }
    }

    public partial class PLISelectionEventArgs
    {
        public PLISelectionEventArgs(ChangeRange selectionRange, bool hasSelection)
        {
            SelectionRange = selectionRange;
            HasSelection = hasSelection;
        }

        public ChangeRange SelectionRange { get; private set; }
        public bool HasSelection { get; private set; }
    }

    public partial class PLIDrawSettings : IPLIDrawSettings
    {
        // one style per style slot of the languages (the system test editor colours slots up to 30)
        private readonly List<PLIDrawStyle> m_DrawStyleList = Enumerable.Range(0, 32).Select(i => new PLIDrawStyle()).ToList();

        public FontFamily FontFamily { get; set; } = FontFamily.GenericMonospace;
        public float FontSize { get; set; } = 10;
        public IList<PLIDrawStyle> DrawStyleList { get { return m_DrawStyleList; } }
    }

    public partial class PLLCodeFormattingParams
    {
        public bool LineIndentation { get; set; }
    }

    /// <summary>The caret of a text view: a row/column position and the change node it stands on.</summary>
    public partial class PLICaretHandler : IPLICaretHandler
    {
        private Point m_CaretPositionRC;

        public event EventHandler<PLICaretEventArgs> CaretMoved;

        public Point CaretPositionRC
        {
            get { return m_CaretPositionRC; }
            set
            {
                m_CaretPositionRC = value;
                CaretMoved?.Invoke(this, new PLICaretEventArgs(CaretRangeNode == null ? null : new ChangeRange(CaretRangeNode, CaretRangeNode)));
            }
        }

        public ChangeNode CaretRangeNode { get; set; }
        public Size CharacterSizePX { get; set; } = new Size(8, 16);

        public Point VirtualRCToPX(Point pointRC) { return new Point(pointRC.X * CharacterSizePX.Width, pointRC.Y * CharacterSizePX.Height); }

        public void MoveVisibleAreaToCaret(bool center = false, object reserved = null) { }
    }

    public partial class PLISelectionHandler : IPLISelectionHandler
    {
        private ChangeNode m_Start, m_End;
        private int m_StartPosition, m_EndPosition;

        public bool HasSelection { get; set; }
        public ChangeNode StartSelectionRangeNode { get { return AtPosition(m_Start, m_StartPosition); } set { m_Start = value; m_StartPosition = value?.Position ?? 0; } }
        public ChangeNode EndSelectionRangeNode { get { return AtPosition(m_End, m_EndPosition); } set { m_End = value; m_EndPosition = value?.Position ?? 0; } }
        public ChangeNode StartRangeNode { get { return StartSelectionRangeNode; } }
        public ChangeNode EndRangeNode { get { return EndSelectionRangeNode; } }
        public Point EndSelectionPositionRC { get; set; }

        public ChangeRange SelectionRange
        {
            get { return StartSelectionRangeNode == null ? null : new ChangeRange(StartSelectionRangeNode, EndSelectionRangeNode ?? StartSelectionRangeNode); }
        }
    }

    /// <summary>The command containers of a text view: commands before and after the view's own handling.</summary>
    public partial class PLICommandDispatcher
    {
        private readonly Dictionary<string, ICommandHandler> m_PreCmdContainer = new Dictionary<string, ICommandHandler>();
        private readonly Dictionary<string, ICommandHandler> m_MainCmdContainer = new Dictionary<string, ICommandHandler>();

        public PLICommandDispatcher(ICommandTarget commandTarget) { CommandTarget = commandTarget; }

        public ICommandTarget CommandTarget { get; private set; }
        public IDictionary<string, ICommandHandler> PreCmdContainer { get { return m_PreCmdContainer; } }
        public IDictionary<string, ICommandHandler> MainCmdContainer { get { return m_MainCmdContainer; } }

        public ICommandTarget GetHandler(ICommand command)
        {
            ICommandHandler handler;
            if (command.CommandID != null && (m_PreCmdContainer.TryGetValue(command.CommandID, out handler) || m_MainCmdContainer.TryGetValue(command.CommandID, out handler)))
            {
                return handler;
            }
            return null;
        }
    }

    /// <summary>What the view shows: the logic and its tree.</summary>
    public partial class PLIViewLogic
    {
        public IPLLogic PLLogic { get; set; }
        public Tree.Tree PLTree { get { return PLLogic?.Tree; } }

        /// <summary>Removes the text of the range from the tree.</summary>
        public void CutRange(ChangeRange range)
        {
            var start = range?.StartNode;
            var end = range?.EndNode;
            if (start == null)
            {
                return;
            }
            for (var node = start; node != null;)
            {
                var next = node == end ? null : node.EditNext;
                string text = node.Text ?? string.Empty;
                int from = node == start ? Math.Min(range.StartOffset, text.Length) : 0;
                int to = node == end ? Math.Min(range.EndOffset, text.Length) : text.Length;
                node.TEBase = text.Substring(0, from) + text.Substring(to);
                node = next;
            }
        }
    }

    /// <summary>A text view over a logic: caret, selection, command containers and the view's own command handling.</summary>
    public partial class PLITextView : IPLITextView, ICommandTarget, IDlc
    {
        public PLITextView()
        {
            CaretHandler = new PLICaretHandler();
            SelectionHandler = new PLISelectionHandler();
            CmdDispatcher = new PLICommandDispatcher(this);
            ViewLogic = new PLIViewLogic();
            LocalSelectionProvider = new LocalSelectionProvider();
        }

        public IPLICaretHandler CaretHandler { get; protected set; }
        public IPLISelectionHandler SelectionHandler { get; protected set; }
        public PLICommandDispatcher CmdDispatcher { get; private set; }
        public PLIViewLogic ViewLogic { get; private set; }
        public LocalSelectionProvider LocalSelectionProvider { get; private set; }
        public ICommandProcessor CommandProcessor { get; set; }
        public IPLIContextMenuProvider ContextMenuProvider { get; set; }
        public IPLIIntellisenseProvider IntellisenseProvider { get; set; }
        public bool CaretLeavesCurrentNodeMode { get; set; }
        public Point CaretPositionRC { get { return CaretHandler.CaretPositionRC; } set { CaretHandler.CaretPositionRC = value; } }
        public Size ContentSize { get; set; }
        public int LineHeightTotalPX { get; set; } = 16;
        public Point LocationOffset { get; set; }
        // The control the view is shown in: its host element (else the view itself) unless one is set.
        public System.Windows.Forms.Control HostSite { get { return m_HostSite ?? (System.Windows.Forms.Control)FindHostElement() ?? this; } set { m_HostSite = value; } }
        private System.Windows.Forms.Control m_HostSite;
        public OverlayManager OverlayManager { get; set; } = new OverlayManager();
        public IPLIDrawSettings DrawSettings { get; set; } = new PLIDrawSettings();
        public bool ReadOnly { get; set; }
        public float ScaleFactor { get; set; } = 1f;
        public bool ShowIntellisense { get; set; } = true;
        public bool ShowLinenumbers { get; set; } = true;
        public IWorkingContext WorkingContext { get; private set; }
        public virtual string ClassName { get { return GetType().FullName; } }
        public virtual PreDetachResults CanUnload { get { return PreDetachResults.Allow; } }

        public event EventHandler VirtualAreaResizeEvent;
        public event EventHandler<PLISelectionEventArgs> SelectionChanged;
        public event EventHandler<PLIChangedEventArgs> TreeChanged;

        public virtual void InitLogic(IPLLogic plLogic) { ViewLogic.PLLogic = plLogic; }

        public virtual void InitView() { ResizeTextView(); }

        public virtual void ResizeTextView() { VirtualAreaResizeEvent?.Invoke(this, EventArgs.Empty); }

        public virtual void InvalidateRectangleRC(Point startPointRC, Point endPointRC) { }

        public Point DetermineCombinedAutoScrollPositions() { return Point.Empty; }

        public virtual bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            CommandProcessor = workingContext?.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
            return true;
        }

        public virtual void PostAttach() { }

        public virtual void PreDetach() { }

        public virtual void Detach() { WorkingContext = null; }

        public virtual IDlc Clone(IWorkingContext workingContext)
        {
            var clone = (PLITextView)Activator.CreateInstance(GetType(), true);
            clone.Attach(workingContext);
            return clone;
        }

        /// <summary>Measures the characters again after a font change (the engine's renderer does the measuring).</summary>
        public void ReinitMeasurer() { InvalidateRectangleRC(Point.Empty, new Point(int.MaxValue, int.MaxValue)); }


        protected virtual void OnTreeChanged(object sender, PLIChangedEventArgs e) { TreeChanged?.Invoke(sender, e); }

        protected virtual void OnSelectionChanged(object sender, PLISelectionEventArgs eventArguments) { SelectionChanged?.Invoke(sender, eventArguments); }

        public virtual bool IsResponsible(ICommand command) { return CmdDispatcher.GetHandler(command)?.IsResponsible(command) ?? s_OwnCommands.Contains(command.CommandID); }

        public virtual bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            var handler = CmdDispatcher.GetHandler(command);
            return handler != null && handler.UpdateCommandUI(command, updateUi);
        }

        public virtual CommandResult Execute(ICommand command)
        {
            var handler = CmdDispatcher.GetHandler(command);
            return handler != null ? handler.Execute(command) : ExecuteOwnCommand(command);
        }

        public virtual TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return CmdDispatcher.GetHandler(command)?.GetUndoBehavior(command) ?? TargetUndoBehavior.NotUndoable;
        }

        public virtual string CreateMacro(ICommand command) { return CmdDispatcher.GetHandler(command)?.CreateMacro(command) ?? string.Empty; }

        public virtual void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;
            CmdDispatcher.GetHandler(command)?.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }
    }

    /// <summary>One change of the document: the add-ins override the Execute steps.</summary>
    public partial class PLLChangeAction
    {
        public PLLChangeAction(IPLLogic plLogic, PLLChangeActionType changeAction, PLLCaretMode caretMode, bool hidden = false, bool sendImmediately = true)
        {
            PLLogic = plLogic;
            ChangeActionType = changeAction;
            CaretMode = caretMode;
            Hidden = hidden;
            SendImmediately = sendImmediately;
        }

        public IPLLogic PLLogic { get; private set; }
        public PLLChangeActionType ChangeActionType { get; private set; }
        public PLLCaretMode CaretMode { get; private set; }
        public bool Hidden { get; private set; }
        public bool SendImmediately { get; private set; }
        public ChangeRange CaretSpecialPos { get; private set; }

        public virtual void ExecuteChange(string strText, ChangeRange crTarget, PLLAction action, bool avoidPendingAction = false) { }
        public virtual void ExecuteReadXML(XmlReader xmlReader) { }
        public virtual void ExecuteParsePending(ChangeRange crTarget, PLLAction action, bool onLostFocus = false) { }
        public virtual void ExecuteComment(bool commentIn, ChangeRange crTarget) { }
        public virtual void ExecutePerformFolding() { }

        public virtual void ExecutePerformFolding(IPLINode foldNode, bool collapse, bool recursive, bool undoable) { }

        public ChangeRange ResultRange { get; private set; }
        public ChangeRange ResultCaret { get; private set; }

        public void SetCaretSpecialPos(ChangeRange caretPosition) { CaretSpecialPos = caretPosition; }

        /// <summary>Keeps the changed range and the caret after the change.</summary>
        protected void SaveResult(ChangeRange result, ChangeRange caret, bool keepSelection = false, int visibleLines = 0)
        {
            ResultRange = result;
            ResultCaret = caret;
        }
    }

    public partial class PLLConfigurator
    {
        public PLLConfigurator(IPLLogic plLogic) { PLLogic = plLogic; }

        public IPLLogic PLLogic { get; private set; }

        public virtual IPLLNodeInformation CreateNodeInformationManager() { return new PLLNodeInformation(PLLogic); }
        public virtual IPLLRuleManager CreateRuleManager() { return new PLLRuleManager(PLLogic); }
        public virtual IPLLStubbing CreateStubbing() { return new PLLStubbing(PLLogic); }
        public virtual IPLLRestoreNodes CreateRestoreNodesManager() { return new PLLRestoreNodes(PLLogic); }
        public virtual IPLLObserveNodes CreateObserveNodes() { return new PLLObserveNodes(PLLogic); }
        public virtual IPLIBookmarkManager CreateBookmarkManager() { return new PLLBookmarkManager(PLLogic); }
        public virtual IPLISuggestionManager CreateSuggestionManager() { return new PLLSuggestionsManager(PLLogic); }
        public virtual IPLIFoldingManager CreateFoldingManager() { return new PLLFoldingManager(PLLogic); }
        public virtual IPLICodeFormatting CreateCodeFormatting() { return new PLLCodeFormatting(PLLogic); }

        public virtual PLLChangeAction CreateChangeAction(PLLChangeActionType changeAction, PLLCaretMode caretMode, bool hidden = false, bool sendImmediately = true)
        {
            return new PLLChangeAction(PLLogic, changeAction, caretMode, hidden, sendImmediately);
        }
    }

    /// <summary>Managers the configurator creates; each knows its logic.</summary>
    public abstract partial class PLLLogicPart
    {
        protected PLLLogicPart(IPLLogic plLogic) { PLLogic = plLogic; }

        public IPLLogic PLLogic { get; private set; }
    }

    /// <summary>Keeps the context and target ranges of a change until they are restored.</summary>
    public partial class PLLNodeInformation : PLLLogicPart, IPLLNodeInformation
    {
        public PLLNodeInformation(IPLLogic plLogic) : base(plLogic) { }

        public ChangeRange StoredContext { get; private set; }
        public ChangeRange StoredTarget { get; private set; }

        public void Store(ChangeRange contextRange, ChangeRange target)
        {
            StoredContext = contextRange;
            StoredTarget = target;
        }

        public void Restore(ChangeRange contextRange) { StoredContext = contextRange ?? StoredContext; }

        public void Reset()
        {
            StoredContext = null;
            StoredTarget = null;
        }
    }

    /// <summary>Compares a rule context's ranges before and after the context node was exchanged.</summary>
    public partial class PLLRestoreNodes : PLLLogicPart, IPLLRestoreNodes
    {
        public PLLRestoreNodes(IPLLogic plLogic) : base(plLogic) { }

        public bool ContextChanged { get; private set; }

        public void CompareContext(PLLRuleContext rContext, ChangeRange newContextRange)
        {
            ContextChanged = rContext?.ContextRange?.Text != newContextRange?.Text;
        }
    }

    /// <summary>The rule contexts whose nodes are observed while a change runs.</summary>
    public partial class PLLObserveNodes : PLLLogicPart, IPLLObserveNodes
    {
        private readonly List<PLLRuleContext> m_Observed = new List<PLLRuleContext>();

        public PLLObserveNodes(IPLLogic plLogic) : base(plLogic) { }

        public IList<PLLRuleContext> Observed { get { return m_Observed; } }

        public void InitLists() { m_Observed.Clear(); }

        public void Observe(PLLRuleContext rContext) { m_Observed.Add(rContext); }

        public void Release(PLLRuleContext rContext) { m_Observed.Remove(rContext); }

        /// <summary>Drops the contexts whose target node left the tree.</summary>
        public void RemoveObservedDeleted()
        {
            m_Observed.RemoveAll(c => c.Target?.StartNode != null && c.Target.StartNode.Parent == null && !c.Target.StartNode.IsRoot);
        }
    }
    public partial class PLLBookmarkManager : PLLLogicPart, IPLIBookmarkManager { public PLLBookmarkManager(IPLLogic plLogic) : base(plLogic) { } }
    public partial class PLLSuggestionsManager : PLLLogicPart, IPLISuggestionManager { public PLLSuggestionsManager(IPLLogic plLogic) : base(plLogic) { } }
    public partial class PLLCodeFormatting : PLLLogicPart, IPLICodeFormatting { public PLLCodeFormatting(IPLLogic plLogic) : base(plLogic) { } }

    public partial class PLLStubbing : PLLLogicPart, IPLLStubbing
    {
        public PLLStubbing(IPLLogic plLogic) : base(plLogic) { }

        public virtual void SetStatementStubs(PLLRuleContext rContext) { }

        /// <summary>Puts the new context node in place of the rule context's context node; returns the new node's range.</summary>
        public ChangeRange ExchangeContext(PLLRuleContext rContext, PLINode newContextNode)
        {
            var oldContext = rContext?.ContextNode;
            if (oldContext != null && newContextNode != null && oldContext != newContextNode)
            {
                oldContext.InsertBefore(newContextNode, true, true);
                oldContext.Cut(true, true);
            }
            return newContextNode == null ? null : new ChangeRange(newContextNode.IsLeaf ? newContextNode : newContextNode.EditNext, newContextNode.LastLeaf);
        }

        public string GetContextString(PLLRuleContext rContext) { return rContext?.ContextNode?.DeepText ?? string.Empty; }

        protected virtual PLINode CreateStubNode(int id = 0, PLINode firstNode = null, PLINode lastNode = null) { return null; }
    }

    /// <summary>Folding: the collapsed lines, kept as a list of line numbers and persisted as XML.</summary>
    public partial class PLLFoldingManager : PLLLogicPart, IPLIFoldingManager, IDisposable
    {
        private readonly List<int> m_CollapsedList = new List<int>();

        public PLLFoldingManager(IPLLogic plLogic) : base(plLogic) { }

        public event EventHandler<PLIPersistedFoldingEventArgs> PersistedFoldingUpdated;

        public IList<int> CollapsedList { get { return m_CollapsedList; } }

        public virtual void ReadXml(string foldingXml, bool isCompareNeeded)
        {
            var lines = new List<int>();
            if (!string.IsNullOrEmpty(foldingXml))
            {
                var document = new XmlDocument();
                document.LoadXml(foldingXml);
                foreach (XmlNode fold in document.SelectNodes("//Fold"))
                {
                    int line;
                    if (int.TryParse(fold.Attributes?["Line"]?.Value, out line))
                    {
                        lines.Add(line);
                    }
                }
            }
            RecreateCollapsedListAndFoldNodes(lines, isCompareNeeded);
        }

        public virtual string WriteXml()
        {
            return "<Folding>" + string.Concat(m_CollapsedList.Select(line => "<Fold Line=\"" + line + "\"/>")) + "</Folding>";
        }

        protected void RecreateCollapsedListAndFoldNodes(List<int> collapsedLines, bool isCompareNeeded)
        {
            m_CollapsedList.Clear();
            m_CollapsedList.AddRange(collapsedLines ?? new List<int>());
        }

        protected void OnPersistedFoldingUpdated(PLINode foldNode, string undoRedoText)
        {
            PersistedFoldingUpdated?.Invoke(this, new PLIPersistedFoldingEventArgs(foldNode, undoRedoText));
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            PersistedFoldingUpdated = null;
        }
    }

    /// <summary>A rule of the rule manager; the add-ins override TryExecuteRule and CreateNodeOfType.</summary>
    public partial class PLLRulesBase
    {
        public PLLRulesBase(PLLRuleManager ruleManager) { RuleManager = ruleManager; }

        public PLLRuleManager RuleManager { get; private set; }
        public IPLLogic PLLogic { get { return RuleManager.PLLogic; } }
        public PLLRuleContext RuleContext { get { return RuleManager.RuleContext; } }
        public PLINode StartNode { get { return RuleContext?.Target?.StartNode; } }
        public PLINode EndNode { get { return RuleContext?.Target?.EndNode; } }
        public int StartOffset { get { return RuleContext?.Target?.StartOffset ?? 0; } }
        public int EndOffset { get { return RuleContext?.Target?.EndOffset ?? 0; } }
        public string InsertText { get { return RuleContext?.InsertText; } }
        public PLINode VisPrevNode { get { return StartNode?.VisiblePrevious; } }
        public PLINode VisNextNode { get { return EndNode?.VisibleNext; } }
        public PLINode InsertedNodes { get; set; }
        public PLIConstTypes ConstTypes { get; } = new PLIConstTypes();

        public virtual void TryExecuteRule() { }

        // The edit primitives: the action does the edit; the engine records the parse mode for the parser run after it.
        public void DoExchangeText(ParserCallMode mode, PLINode node, Action action) { Run(mode, action); }
        public void DoExchangeText(ParserCallMode mode, ChangeNodeOrientation orientation, Action action = null) { Run(mode, action ?? ReplaceTargetText); }
        public void DoExchangeNodes(ParserCallMode mode, ChangeNodeOrientation orientation, Action action) { Run(mode, action); }
        public void DoExchangeNodeAndText(ParserCallMode mode, PLINode startNode, PLINode endNode, Action action) { Run(mode, action); }
        public void DoDeleteNodes(ParserCallMode mode, PLINode startNode, PLINode endNode, Action action) { Run(mode, action); }
        public void DoDeleteNodesAndMergeBorders(ParserCallMode mode, ChangeNodeOrientation orientation) { Run(mode, ReplaceTargetText); }
        public void DoDeleteNodesAndTryToMergeBorders(ParserCallMode mode, ChangeNodeOrientation orientation) { Run(mode, ReplaceTargetText); }
        public void DoCommentAction(ParserCallMode mode, PLINode startNode, PLINode endNode, Action action) { Run(mode, action); }
        public void DoInsertNodes(ParserCallMode mode, Action action) { Run(mode, action); }
        public void DoInsertNodes_N(ParserCallMode mode, Action action) { Run(mode, action); }
        public void DoInsertNodesAndMergeBorders_N(ParserCallMode mode, ChangeNodeOrientation orientation, Action action) { Run(mode, action); }

        /// <summary>The target (and caret) after the edit: an empty range at a position, or explicit ranges.</summary>
        public void SetTargetAndCaret(PLINode node, int offset) { SetTargetAndCaret(node, offset, node, offset); }

        public void SetTargetAndCaret(PLINode startNode, int startOffset, PLINode endNode, int endOffset)
        {
            SetTargetAndCaret(startNode, startOffset, endNode, endOffset, endNode, endOffset, endNode, endOffset);
        }

        public void SetTargetAndCaret(PLINode startNode, int startOffset, PLINode endNode, int endOffset, PLINode caretStartNode, int caretStartOffset, PLINode caretEndNode, int caretEndOffset)
        {
            if (RuleContext == null)
            {
                return;
            }
            RuleContext.SetTarget(startNode, startOffset, endNode, endOffset);
            RuleContext.SetCaret(new ChangeRange(caretStartNode, caretStartOffset, ChangeNodeOrientation.Left, caretEndNode, caretEndOffset, ChangeNodeOrientation.Right, ChangeNodeGranularity.Node));
        }

        /// <summary>Cuts the nodes from the start node to the end node (document order); ancestors of the end node stay.</summary>
        public void CutNodes(PLINode startNode, PLINode endNode)
        {
            var node = startNode;
            while (node != null)
            {
                if (node != endNode && endNode != null && endNode.IsDescendantOf(node))
                {
                    node = node.FirstChild;
                    continue;
                }
                var next = node == endNode ? null : NextAfterSubtree(node);
                node.Cut(true, true);
                node = next;
            }
        }

        private static PLINode NextAfterSubtree(PLINode node)
        {
            for (var current = node; current != null; current = current.Parent)
            {
                if (current.NextSib != null)
                {
                    return current.NextSib;
                }
            }
            return null;
        }

        public bool IsCompleteEditorText()
        {
            var first = PLLogic?.Tree?.Root?.EditNext;
            return StartNode != null && StartNode == first && StartOffset == 0 && EndNode != null && EndNode.EditNext == null && EndOffset == EndNode.TextLength;
        }

        private void Run(ParserCallMode mode, Action action)
        {
            if (RuleContext != null)
            {
                RuleContext.ParserCall = mode;
            }
            action?.Invoke();
        }

        /// <summary>Replaces the target range's text with the inserted text (in the start node; the rest of the range is emptied).</summary>
        private void ReplaceTargetText()
        {
            var start = StartNode;
            if (start == null)
            {
                return;
            }
            var end = EndNode ?? start;
            if (start == end)
            {
                start.TEBase = BuildNewNodeText(start, StartOffset, InsertText ?? string.Empty, end, EndOffset);
                return;
            }
            string endText = end.Text ?? string.Empty;
            start.TEBase = start.Text.Substring(0, Math.Min(StartOffset, start.TextLength)) + (InsertText ?? string.Empty);
            for (var node = start.EditNext; node != null && node != end; node = node.EditNext)
            {
                node.TEBase = string.Empty;
            }
            end.TEBase = endText.Substring(Math.Min(EndOffset, endText.Length));
        }

        protected virtual PLINode CreateNodeOfType(string nodeText) { return null; }

        public bool IsRangeOfNodes() { return StartNode != null && EndNode != null && StartNode != EndNode; }

        public bool IsCompleteNode() { return StartNode != null && StartNode == EndNode && StartOffset == 0 && EndOffset == EndNode.TextLength; }

        /// <summary>Puts the new node in place of the old one.</summary>
        public void ExchangeNodes(PLINode oldNode, PLINode newNode)
        {
            oldNode.InsertBefore(newNode, true, true);
            oldNode.Cut(true, true);
        }

        /// <summary>The text of the start node up to the start offset, the inserted text, and the end node's text after the end offset.</summary>
        public static string BuildNewNodeText(PLINode startNode, int startOffset, string insertText, PLINode endNode, int endOffset)
        {
            string startText = startNode?.Text ?? string.Empty;
            string endText = endNode?.Text ?? string.Empty;
            return startText.Substring(0, Math.Min(startOffset, startText.Length)) + insertText + endText.Substring(Math.Min(endOffset, endText.Length));
        }
    }
}

namespace Siemens.Automation.CommonServices.TextEditor.PLLogic
{
    /// <summary>When and how far the language parser runs after a change.</summary>
    public enum ParserCallMode
    {
        NoCall, Immediate, Pending, Parsed, CallParser, CallParserInit, DeferredAnalysis, OnEditNodeChanged, OnLostFocus, OnLineIndent,
        RegExFull, RegExPartial, AlwaysFull, Michel, CheckSemantics, Comment, FromPaste, CtrlS, Intellisense, Syntax, SyntaxAndSemantic,
        AODrawRest, AOHighlightingA, AOParserPending
    }

    /// <summary>What a rule works on: the text to insert, the target range, the caret and an optional move target.</summary>
    public partial class PLLRuleContext
    {
        public PLLRuleContext(string insertText, ChangeRange crTarget, ChangeRange crCaret, bool isPlaceHolder = false)
        {
            InsertText = insertText;
            Target = crTarget;
            Caret = crCaret;
            IsPlaceHolder = isPlaceHolder;
        }

        public PLLRuleContext(ChangeRange crTarget, ChangeRange crMoveTarget, bool isPlaceHolder = false)
        {
            Target = crTarget;
            MoveTarget = crMoveTarget;
            IsPlaceHolder = isPlaceHolder;
        }

        public string InsertText { get; set; }
        public ParserCallMode ParserCall { get; set; }
        public string DeleteText { get { return Target?.Text; } }
        public ChangeRange Target { get; private set; }
        public ChangeRange Caret { get; private set; }
        public ChangeRange MoveTarget { get; private set; }
        public ChangeRange ContextRange { get; private set; }
        public bool IsPlaceHolder { get; private set; }
        public bool IsParsed { get; private set; }
        public PLINode ContextNode { get { return GetContextNodeOf(Target?.StartNode, Target?.EndNode); } }

        public void SetTarget(PLINode startNode, int startOffset, PLINode endNode, int endOffset)
        {
            Target = new ChangeRange(startNode, startOffset, ChangeNodeOrientation.Left, endNode, endOffset, ChangeNodeOrientation.Right, ChangeNodeGranularity.Node);
        }

        public void SetContextRange(ChangeRange contextRange) { ContextRange = contextRange; }

        public void SetContextRange(PLINode contextNode)
        {
            ContextRange = contextNode == null ? null : new ChangeRange(contextNode.IsLeaf ? contextNode : contextNode.EditNext, contextNode.IsLeaf ? contextNode : contextNode.LastLeaf);
        }

        public void SetParsed() { IsParsed = true; }

        public ChangeRange Result { get { return ContextRange ?? Target; } }

        public ChangeRange Range { get { return Target; } }

        public void SetCaret(ChangeRange caret) { Caret = caret; }

        /// <summary>Sets the context the parser works on for a call: the range of the target's context node (the rules' parser call stays).</summary>
        public void SetContext(ParserCallMode mode) { SetContextRange(ContextNode); }

        public void SetContextRange(PLINode startNode, PLINode endNode)
        {
            ContextRange = startNode == null ? null : new ChangeRange(startNode, endNode ?? startNode);
        }

        /// <summary>Takes over a pending context that covers the same target: its text goes after this one's.</summary>
        public bool MergeContext(PLLRuleContext pendingContext)
        {
            if (pendingContext == null || pendingContext.Target == null || Target == null || pendingContext.Target.StartNode != Target.StartNode)
            {
                return false;
            }
            InsertText = (InsertText ?? string.Empty) + pendingContext.InsertText;
            return true;
        }

        public void AddObservedNodes(IPLLObserveNodes observeNodes) { (observeNodes as PLLObserveNodes)?.Observe(this); }

        public void ReleaseObservedNodes(IPLLObserveNodes observeNodes) { (observeNodes as PLLObserveNodes)?.Release(this); }

        protected virtual void Clear()
        {
            Target = null;
            Caret = null;
            MoveTarget = null;
            ContextRange = null;
            InsertText = null;
        }

        /// <summary>The innermost node that holds both ends.</summary>
        protected virtual PLINode GetContextNodeOf(PLINode startNode, PLINode endNode)
        {
            if (startNode == null)
            {
                return null;
            }
            for (var node = startNode.Parent; node != null; node = node.Parent)
            {
                if (endNode == null || endNode.GetLevelOfNode() > node.GetLevelOfNode() && endNode.IsDescendantOf(node))
                {
                    return node;
                }
            }
            return null;
        }
    }

    public partial class PLLRuleManager : IPLLRuleManager
    {
        public PLLRuleManager(IPLLogic plLogic) { PLLogic = plLogic; }

        public IPLLogic PLLogic { get; private set; }
        public PLLRuleContext RuleContext { get; private set; }
        public PLLRulesBase RulesInsert { get; private set; }
        public PLLRulesBase RulesDelete { get; private set; }
        public PLLRulesBase RulesReplace { get; private set; }
        public PLLRulesBase RulesMove { get; private set; }

        public virtual PLLRulesBase CreateRule(string rulesType) { return new PLLRulesBase(this); }

        /// <summary>The editor's own edit: the inserted text replaces the target's text, and the parser runs over the change.</summary>
        public virtual void TryEdit(PLLRuleContext rContext) { StoreContext(rContext); new PLLRulesBase(this).DoExchangeText(ParserCallMode.CallParser, ChangeNodeOrientation.Left); }

        protected void CreateRules()
        {
            RulesInsert = CreateRule("Insert");
            RulesDelete = CreateRule("Delete");
            RulesReplace = CreateRule("Replace");
            RulesMove = CreateRule("Move");
        }

        protected void StoreContext(PLLRuleContext rContext) { RuleContext = rContext; }
    }

    /// <summary>The range the completion list works on and how a chosen entry finishes it.</summary>
    public partial class IntellisenseRange
    {
        public enum CompletionListFinishMode
        {
            Normal, Intermediate, NormalIntermediate, IgnoreIntellisenseWindow, OnlySolution, Replace, Select,
            StopCompletionListSelectionExplicitlyAndDoNotMarkText, StopCompletionListSelectionExplicitlyAndMarkText,
            StopCompletionListSelectionImplicitly, InsertWithoutFilterReplace, TextAsMember, TextAsVariable, WholeItemAsStartsWithFilter
        }

        public IntellisenseRange(string intellisenseText, int filterOffset, bool hasSelectedText, bool startedByShortCut, PLINode startNode, PLINode endNode, int startOffset, int endOffset)
            : this(intellisenseText, filterOffset, 0, hasSelectedText, startedByShortCut, startNode, endNode, startOffset, endOffset) { }

        public IntellisenseRange(string intellisenseText, int filterOffset, int memberOffset, bool hasSelectedText, bool startedByShortCut, PLINode startNode, PLINode endNode, int startOffset, int endOffset)
        {
            IntellisenseText = intellisenseText;
            FilterOffset = filterOffset;
            MemberOffset = memberOffset;
            HasSelectedText = hasSelectedText;
            StartedByShortCut = startedByShortCut;
            OuterContainerRange = startNode == null ? null : new ChangeRange(startNode, startOffset, ChangeNodeOrientation.Left, endNode ?? startNode, endOffset, ChangeNodeOrientation.Right, ChangeNodeGranularity.Node);
        }

        public string IntellisenseText { get; private set; }
        public int FilterOffset { get; private set; }
        public int MemberOffset { get; private set; }
        public bool HasSelectedText { get; private set; }
        public bool StartedByShortCut { get; private set; }
        public ChangeRange OuterContainerRange { get; private set; }
        public Func<ConfirmedFinishResult, ConfirmedFinishResult> ConfirmFinishingFunction { get; set; }

        /// <summary>The text typed so far: the range's text from its start up to the given position.</summary>
        public string GetActualFilteredText(IPLINode node, int offset)
        {
            var start = OuterContainerRange?.Start;
            if (start == null || node == null)
            {
                return null;
            }
            var range = new ChangeRange(start, new ChangeNode(node, offset, ChangeNodeOrientation.Right, ChangeNodeGranularity.Node));
            return range.End.CompareTo(range.Start) < 0 ? null : range.Text;
        }

        /// <summary>An edit outside the range marks it disturbed.</summary>
        public void HandleOuterNodeDisturbance(IPLINode node, int offset)
        {
            if (OuterContainerRange == null)
            {
                return;
            }
            var position = new ChangeNode(node, offset, ChangeNodeOrientation.Right, ChangeNodeGranularity.Node);
            OuterContainerRange.IsDisturbed = position.CompareTo(OuterContainerRange.Start) < 0 || position.CompareTo(OuterContainerRange.End) > 0;
        }

        public bool IsCharacterUnquotedDelimiter(string text, char character)
        {
            return !IsQuoteEmbracedIntellisenseText(text) && !char.IsLetterOrDigit(character) && character != '_';
        }

        public static bool IsQuoteEmbracedIntellisenseText(string text)
        {
            return !string.IsNullOrEmpty(text) && text[0] == '"' && text.IndexOf('"', 1) < 0;
        }

        public static bool IsLastCharacterDotInAbsoluteAddress(string text)
        {
            return !string.IsNullOrEmpty(text) && text[0] == '%' && text[text.Length - 1] == '.';
        }
    }

    public static partial class PLLogicHelper
    {
        public static bool IsNewline(string text) { return text == "\n" || text == "\r\n" || text == "\r"; }

        public static bool HasNewline(string text) { return text != null && text.IndexOfAny(new[] { '\r', '\n' }) >= 0; }

        public static bool HasOnlyBlanks(string text) { return !string.IsNullOrEmpty(text) && text.All(c => c == ' '); }

        public static bool HasOnlyWhitespaces(string text) { return !string.IsNullOrEmpty(text) && text.All(char.IsWhiteSpace); }

        /// <summary>True when every edit node from the start node to the end node is whitespace.</summary>
        public static bool HasOnlyWhitespaces(PLINode startNode, PLINode endNode)
        {
            for (var node = startNode; node != null; node = node.EditNext)
            {
                if (!node.IsWhitespace && !node.IsBlank && !node.IsLineEnd)
                {
                    return false;
                }
                if (node == endNode)
                {
                    break;
                }
            }
            return startNode != null;
        }

        public static string TrimBlanks(string text) { return text?.Trim(' '); }

        public static string TrimWhitespaces(string text) { return text?.Trim(); }
    }

    /// <summary>
    /// The logic of a textual editor: the tree, the managers its configurator creates, intellisense mode and the
    /// command target that hands commands to the registered text commands.
    /// </summary>
    public partial class PLLogicBase : ICommandTarget, IDisposable
    {
        private PLINode m_LogicalRoot;

        public PLLogicBase()
        {
            Tree = new Tree.Tree(this);
        }

        // The logical root is the tree root's first child from the start, as the views that fill the tree read it.
        public Tree.Tree Tree
        {
            get
            {
                if (m_LogicalRoot == null && !m_CreatingLogicalRoot)
                {
                    m_CreatingLogicalRoot = true;
                    _ = LogicalRoot;
                    m_CreatingLogicalRoot = false;
                }
                return m_Tree;
            }
            private set { m_Tree = value; }
        }

        private Tree.Tree m_Tree;
        private bool m_CreatingLogicalRoot;
        public bool IntellisenseMode { get; private set; }
        public bool Disposed { get; private set; }
        public virtual IFeedbackContext FeedbackContext { get; set; }
        public IPLIFoldingManager FoldingManager { get; protected set; }
        public PLLChangeAction ChangeAction { get; protected set; }
        public PLLCodeFormattingParams CodeFormattingParams { get; protected set; } = new PLLCodeFormattingParams();
        public IPLLRuleManager PLLRuleManager { get; protected set; }
        // Setting the configurator creates the managers through it.
        public PLLConfigurator Configurator { get => m_Configurator; protected set => Configure(value); }
        private PLLConfigurator m_Configurator;
        public ICommandProcessor CommandProcessor { get; set; }
        public IPLLRuleManager RuleManager { get { return PLLRuleManager; } }
        public PLLNodeInformation NodeInformation { get; protected set; }
        public PLLObserveNodes ObserveNodesImpl { get; protected set; }
        public PLLRestoreNodes RestoreNodesManager { get; protected set; }
        public IntellisenseRange IntellisenseRange { get; private set; }
        public PLLKwCasing KwCasing { get; set; }

        public PLINode LogicalRoot
        {
            get
            {
                if (m_LogicalRoot == null)
                {
                    m_LogicalRoot = CreateLogicalRoot() as PLINode;
                    if (m_LogicalRoot != null && m_LogicalRoot.Parent == null)
                    {
                        Tree.Root.AddChild(m_LogicalRoot, true, true);
                    }
                }
                // A parse that exchanges the whole context puts the new logical root in the old one's place.
                return m_LogicalRoot = m_Tree.Root.FirstChild ?? m_LogicalRoot;
            }
        }

        public event EventHandler<PLICommandSentEventArgs> PLIChangeActionCommandSent;

        /// <summary>Creates the managers and the change action through the configurator.</summary>
        public void Configure(PLLConfigurator configurator)
        {
            m_Configurator = configurator;
            FoldingManager = configurator.CreateFoldingManager();
            PLLRuleManager = configurator.CreateRuleManager();
            NodeInformation = configurator.CreateNodeInformationManager() as PLLNodeInformation;
            ObserveNodesImpl = configurator.CreateObserveNodes() as PLLObserveNodes;
            RestoreNodesManager = configurator.CreateRestoreNodesManager() as PLLRestoreNodes;
            ChangeAction = configurator.CreateChangeAction(PLLChangeActionType.None, PLLCaretMode.None);
        }

        public virtual IPLINode CreateLogicalRoot() { return null; }

        public virtual bool IsDelimiter(string strDelimiter) { return string.IsNullOrEmpty(strDelimiter) || strDelimiter.All(c => !char.IsLetterOrDigit(c) && c != '_'); }

        public virtual bool IsParsePendingNeeded(bool onLostFocus = false) { return false; }

        public virtual string RemoveSpecialCharacters(string text) { return text == null ? null : new string(text.Where(c => !char.IsControl(c) || c == '\r' || c == '\n' || c == '\t').ToArray()); }

        public virtual void Reset(bool keepNodeInfo = false)
        {
            ResetLogic();
        }

        protected virtual void ResetLogic()
        {
            m_LogicalRoot?.CutChildren(true, true);
            IntellisenseMode = false;
            IntellisenseRange = null;
        }

        public IPLINode GetRelevantNode(ChangeNode changeNode) { return changeNode?.Node; }

        public void StartIntellisenseMode(ChangeRange crTarget, bool startedByShortCut)
        {
            IntellisenseRange = InternalGetIntellisenseRange(crTarget, startedByShortCut);
            IntellisenseMode = IntellisenseRange != null;
        }

        public virtual void EndIntellisenseMode(string finishText, ChangeRange crTarget)
        {
            IntellisenseMode = false;
            IntellisenseRange = null;
        }

        public IntellisenseRange GetIntellisenseRange(ChangeRange crTarget, bool startedByShortCut) { return InternalGetIntellisenseRange(crTarget, startedByShortCut); }

        protected virtual IntellisenseRange InternalGetIntellisenseRange(ChangeRange crTarget, bool startedByShortCut) { return null; }

        /// <summary>Puts the range's text on the data object as plain text.</summary>
        public void FillDataObject(System.Windows.Forms.IDataObject dataObject, ChangeRange range)
        {
            dataObject?.SetData(System.Windows.Forms.DataFormats.UnicodeText, range?.Text ?? string.Empty);
        }

        protected void OnChangeActionCommandSent(ICommand command)
        {
            PLIChangeActionCommandSent?.Invoke(this, new PLICommandSentEventArgs(command));
        }

        public virtual bool IsResponsible(ICommand command) { return false; }
        public virtual bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) { return false; }
        public virtual CommandResult Execute(ICommand command) { return new CommandResult(CommandReturnCodes.NotHandled); }
        public virtual TargetUndoBehavior GetUndoBehavior(ICommand command) { return TargetUndoBehavior.NotUndoable; }
        public virtual string CreateMacro(ICommand command) { return string.Empty; }

        public virtual void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            Disposed = true;
        }
    }
}

namespace Siemens.Automation.CommonServices.TextEditor.Tree
{
    public partial interface IPLITree
    {
        IPLINode FirstVisibleNodeOfLine(int lineNumber);
        int GetLogicalLineNo(int visibleLineNumber);
    }

    /// <summary>Character classes of the text languages.</summary>
    public partial class PLIConstTypes
    {
        public bool IsDelimiter(string text) { return !string.IsNullOrEmpty(text) && text.All(c => !char.IsLetterOrDigit(c) && c != '_'); }

        /// <summary>True when the text ends with an odd run of the escape character '$'.</summary>
        public bool EndsWithEscapingChar(string text)
        {
            int count = 0;
            for (int i = (text ?? string.Empty).Length - 1; i >= 0 && text[i] == '$'; i--)
            {
                count++;
            }
            return count % 2 == 1;
        }
    }

    /// <summary>Creates change nodes at the start of a node.</summary>
    public partial class ChangeNodeFactory
    {
        public ChangeNode Create(IPLINode node) { return new ChangeNode(node, 0, ChangeNodeOrientation.Left, ChangeNodeGranularity.Node); }

        public ChangeNode Create(IChangeNodeRC changeNodeRC)
        {
            var changeNode = changeNodeRC as ChangeNode;
            return changeNode == null ? null : new ChangeNode(changeNode.Node, changeNode.NodeOffset, changeNode.Orientation, changeNode.Granularity);
        }
    }

    /// <summary>The tree of a logic: a root, an end-of-text node after the content, lines by line ends.</summary>
    public partial class Tree : IPLITree
    {
        public Tree(IPLLogic plLogic)
        {
            Root = new PLINode(plLogic) { IsRootNode = true };
            EoT = new PLINode(plLogic) { IsEndOfText = true };
            ChangeNodeFactory = new ChangeNodeFactory();
        }

        public PLINode Root { get; private set; }
        public PLINode EoT { get; private set; }
        public ChangeNodeFactory ChangeNodeFactory { get; private set; }

        public int MaxVisibleLines { get { return Root.Descendants().Count(n => n.IsLineEnd) + 1; } }

        public IPLINode FirstVisibleNodeOfLine(int lineNumber)
        {
            return Root.Descendants().FirstOrDefault(n => n.IsLeaf && n.LineNumber == lineNumber);
        }

        public IPLINode FirstVisibleNodeOfLine(IPLINode node) { return node == null ? null : FirstVisibleNodeOfLine(node.LineNumber); }

        public IPLINode LastVisibleNodeOfLine(IPLINode node)
        {
            return node == null ? null : Root.Descendants().LastOrDefault(n => n.IsLeaf && n.LineNumber == node.LineNumber);
        }

        public int GetLogicalLineNo(int visibleLineNumber) { return visibleLineNumber >= 0 && visibleLineNumber < MaxVisibleLines ? visibleLineNumber : -1; }

        public IPLINode GetNodeFromUID(int uId, IPLINode startNode, bool visibleOnly)
        {
            var start = startNode as PLINode ?? Root;
            return start.Descendants().FirstOrDefault(n => n.UId == uId);
        }
    }

    /// <summary>A node of the text tree. Leaves carry text; inner nodes group them. Detached siblings form chains.</summary>
    public partial class PLINode : IDisposable
    {
        private readonly HashSet<PLIErrorClass> m_ErrorClasses = new HashSet<PLIErrorClass>();
        private string m_Text;

        public PLINode(IPLLogic plLogic) { PLLogic = plLogic; }

        public IPLLogic PLLogic { get; private set; }
        internal bool IsRootNode { get; set; }
        internal bool IsEndOfText { get; set; }

        public PLINode Parent { get; private set; }
        public PLINode FirstChild { get; private set; }
        public PLINode LastChild { get; private set; }
        public PLINode NextSib { get; private set; }
        public PLINode PrevSib { get; private set; }

        public int UId { get; set; }
        public virtual bool HasUId { get { return false; } }
        public int NumBlanks { get; set; }
        public int GapLines { get; set; }

        public virtual bool IsBlank { get { return false; } }
        public virtual bool IsComment { get { return false; } }
        public virtual bool IsWhitespace { get { return IsBlank || IsLineEnd; } }
        public virtual bool IsLineEnd { get { return false; } }
        public virtual bool IsFoldable { get { return false; } }
        public virtual bool HasData { get { return !IsWhitespace && TextLength > 0; } }
        public virtual bool IsPlaceHolder { get { return false; } }
        public virtual bool IsLogicalRoot { get { return false; } }
        public bool IsRoot { get { return IsRootNode; } }
        public bool IsEoT { get { return IsEndOfText; } }
        public bool IsLeaf { get { return FirstChild == null; } }

        public virtual int DrawStyleID { get { return 0; } }
        public virtual int DrawSquiggleStyleID { get { return (int)PLIDrawSquiggleStyleID.Undefined; } }
        public virtual string XmlTag { get { return GetType().Name; } }

        /// <summary>The node's own text; a blank node's text is its blanks, a line end's a new line.</summary>
        public string TEBase
        {
            get { return m_Text ?? (IsBlank ? new string(' ', NumBlanks) : IsLineEnd ? "\n" : string.Empty); }
            set { m_Text = value; }
        }

        public string Text { get { return TEBase; } }
        public int TextLength { get { return Text.Length; } }
        public string DeepText { get { return IsLeaf ? Text : string.Concat(Children().Select(c => c.DeepText)); } }

        /// <summary>Document order (pre-order).</summary>
        public PLINode Next
        {
            get
            {
                if (FirstChild != null)
                {
                    return FirstChild;
                }
                for (var node = this; node != null; node = node.Parent)
                {
                    if (node.NextSib != null)
                    {
                        return node.NextSib;
                    }
                }
                return null;
            }
        }

        public PLINode Previous
        {
            get
            {
                if (PrevSib == null)
                {
                    // The end-of-text node stands after the content: its previous node is the tree's last leaf.
                    return IsEndOfText && Parent == null ? PLLogic?.Tree?.Root?.LastLeaf : Parent;
                }
                var node = PrevSib;
                while (node.LastChild != null)
                {
                    node = node.LastChild;
                }
                return node;
            }
        }

        /// <summary>Edit nodes are the leaves, in document order.</summary>
        public PLINode EditNext
        {
            get
            {
                var node = Next;
                while (node != null && !node.IsLeaf)
                {
                    node = node.Next;
                }
                return node;
            }
        }

        public PLINode EditPrevious
        {
            get
            {
                var node = Previous;
                while (node != null && !node.IsLeaf)
                {
                    node = node.Previous;
                }
                return node;
            }
        }

        public PLINode VisibleNext { get { return EditNext; } }
        public PLINode VisiblePrevious { get { return EditPrevious; } }

        public PLINode PrevNonWhitespaceEdit
        {
            get
            {
                var node = EditPrevious;
                while (node != null && (node.IsWhitespace || node.IsComment))
                {
                    node = node.EditPrevious;
                }
                return node;
            }
        }

        public PLINode NextNonWhitespaceSib
        {
            get
            {
                var node = NextSib;
                while (node != null && (node.IsWhitespace || node.IsComment))
                {
                    node = node.NextSib;
                }
                return node;
            }
        }

        public PLINode PrevNonWhitespaceSib
        {
            get
            {
                var node = PrevSib;
                while (node != null && (node.IsWhitespace || node.IsComment))
                {
                    node = node.PrevSib;
                }
                return node;
            }
        }

        /// <summary>The line end that closes this node's line (or the last edit node of the text).</summary>
        public PLINode LineEnd
        {
            get
            {
                var node = IsLeaf ? this : EditNext;
                while (node != null && !node.IsLineEnd && node.EditNext != null)
                {
                    node = node.EditNext;
                }
                return node;
            }
        }

        public PLINode VisibleLineEnd { get { return LineEnd; } }

        public PLINode VisibleLineStart
        {
            get
            {
                var node = IsLeaf ? this : EditNext;
                while (node?.EditPrevious != null && !node.EditPrevious.IsLineEnd && !node.EditPrevious.IsRoot)
                {
                    node = node.EditPrevious;
                }
                return node;
            }
        }

        /// <summary>Zero-based: the line ends before this node in the tree.</summary>
        public int LineNumber
        {
            get
            {
                int lines = 0;
                for (var node = EditPrevious; node != null; node = node.EditPrevious)
                {
                    if (node.IsLineEnd)
                    {
                        lines++;
                    }
                }
                return lines;
            }
        }

        internal int DocumentOffset
        {
            get
            {
                int offset = 0;
                for (var node = EditPrevious; node != null; node = node.EditPrevious)
                {
                    offset += node.TextLength;
                }
                return offset;
            }
        }

        public IEnumerable<PLINode> Children()
        {
            for (var child = FirstChild; child != null; child = child.NextSib)
            {
                yield return child;
            }
        }

        public IEnumerable<PLINode> Descendants()
        {
            for (var node = FirstChild; node != null && node.IsDescendantOf(this); node = node.Next)
            {
                yield return node;
            }
        }

        public bool IsDescendantOf(PLINode ancestor)
        {
            for (var node = Parent; node != null; node = node.Parent)
            {
                if (node == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        public int GetLevelOfNode()
        {
            int level = 0;
            for (var node = Parent; node != null; node = node.Parent)
            {
                level++;
            }
            return level;
        }

        public PLINode PrevEditNode() { return EditPrevious; }

        public PLINode NextEditNode() { return EditNext; }

        public PLINode NextEditVisibleNode() { return VisibleNext; }

        public PLINode LastLeaf
        {
            get
            {
                var node = this;
                while (node.LastChild != null)
                {
                    node = node.LastChild;
                }
                return node;
            }
        }

        public T GetNextSibOf<T>() where T : PLINode { return (T)GetNextSibOf(typeof(T)); }

        public PLINode GetNextSibOf(System.Type nodeType)
        {
            var node = NextSib;
            while (node != null && !nodeType.IsInstanceOfType(node))
            {
                node = node.NextSib;
            }
            return node;
        }

        public T GetParentOf<T>() where T : PLINode
        {
            for (var node = Parent; node != null; node = node.Parent)
            {
                if (node is T)
                {
                    return (T)node;
                }
            }
            return null;
        }

        public void AddErrorClass(PLIErrorClass errorClass) { m_ErrorClasses.Add(errorClass); }

        public void RemoveErrorClass(PLIErrorClass errorClass) { m_ErrorClasses.Remove(errorClass); }

        /// <summary>Any matches every class, AnySemantic the semantic and check classes.</summary>
        public bool HasErrorClass(PLIErrorClass errorClass)
        {
            switch (errorClass)
            {
                case PLIErrorClass.Any:
                    return m_ErrorClasses.Count > 0;
                case PLIErrorClass.AnySemantic:
                    return m_ErrorClasses.Contains(PLIErrorClass.Semantic) || m_ErrorClasses.Contains(PLIErrorClass.CheckError);
                default:
                    return m_ErrorClasses.Contains(errorClass);
            }
        }

        public virtual IPLINode GetErrorNode(PLIErrorClass errorClass, out PLIErrorNodeLocation errorNodeLocation)
        {
            errorNodeLocation = HasErrorClass(errorClass) ? PLIErrorNodeLocation.Occurred : PLIErrorNodeLocation.NotFound;
            return errorNodeLocation == PLIErrorNodeLocation.Occurred ? this : null;
        }

        /// <summary>The first following sibling that is an empty node with errors of the class.</summary>
        public PLINode NextEmptyErrorNode(PLIErrorClass errorClass)
        {
            for (var node = NextSib; node != null; node = node.NextSib)
            {
                if (node.TextLength == 0 && node.HasErrorClass(errorClass))
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>Appends the node and the detached siblings chained after it as the last children.</summary>
        public void AddChild(PLINode nodes, bool notify = true, bool undoable = true)
        {
            if (nodes == null)
            {
                return;
            }
            if (LastChild == null)
            {
                InsertChain(nodes, this, null, null);
            }
            else
            {
                InsertChain(nodes, this, LastChild, null);
            }
        }

        public void InsertChild(int index, PLINode nodes, bool notify, bool undoable)
        {
            var before = Children().ElementAtOrDefault(index);
            if (before == null)
            {
                AddChild(nodes, notify, undoable);
            }
            else
            {
                before.InsertBefore(nodes, notify, undoable);
            }
        }

        public void InsertAfter(PLINode nodes, bool notify, bool undoable)
        {
            if (nodes != null)
            {
                InsertChain(nodes, Parent, this, NextSib);
            }
        }

        public void InsertBefore(PLINode nodes, bool notify, bool undoable)
        {
            if (nodes != null)
            {
                InsertChain(nodes, Parent, PrevSib, this);
            }
        }

        /// <summary>Removes this node (with its children) from the tree and returns it.</summary>
        public PLINode Cut(bool notify, bool undoable) { return CutSiblings(this, notify, undoable); }

        /// <summary>Removes this node and its following siblings up to the last one; they stay chained.</summary>
        public PLINode CutSiblings(PLINode lastSibling, bool notify, bool undoable)
        {
            var last = lastSibling ?? this;
            var parent = Parent;
            var before = PrevSib;
            var after = last.NextSib;
            if (before != null) { before.NextSib = after; } else if (parent != null) { parent.FirstChild = after; }
            if (after != null) { after.PrevSib = before; } else if (parent != null) { parent.LastChild = before; }
            PrevSib = null;
            last.NextSib = null;
            for (var node = this; node != null; node = node.NextSib)
            {
                node.Parent = null;
            }
            return this;
        }

        /// <summary>Removes all children and returns the first of them, chained.</summary>
        public PLINode CutChildren(bool notify = true, bool undoable = true)
        {
            return FirstChild?.CutSiblings(LastChild, notify, undoable);
        }

        /// <summary>Removes this node and puts its children in its place.</summary>
        public PLINode CutWithoutChildren()
        {
            var children = CutChildren(true, true);
            if (children != null)
            {
                InsertBefore(children, true, true);
            }
            return Cut(true, true);
        }

        public virtual void XmlWriteAttributes(XmlWriter writer)
        {
            if (HasUId)
            {
                writer.WriteAttributeString("UId", UId.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            if (m_Text != null)
            {
                writer.WriteAttributeString("Text", m_Text);
            }
            if (NumBlanks != 0)
            {
                writer.WriteAttributeString("Blanks", NumBlanks.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        public virtual void XmlReadAttributes(XmlReader reader)
        {
            int value;
            if (int.TryParse(reader.GetAttribute("UId"), out value))
            {
                UId = value;
            }
            if (reader.GetAttribute("Text") != null)
            {
                m_Text = reader.GetAttribute("Text");
            }
            if (int.TryParse(reader.GetAttribute("Blanks"), out value))
            {
                NumBlanks = value;
            }
        }

        /// <summary>Creates the node for an element of the XML form (the languages' nodes know their node types).</summary>
        public virtual PLINode XmlReadNode(XmlReader reader) { return null; }

        /// <summary>Writes this node and its subtree.</summary>
        public void XmlWrite(XmlWriter writer)
        {
            writer.WriteStartElement(XmlTag);
            XmlWriteAttributes(writer);
            foreach (var child in Children())
            {
                child.XmlWrite(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>Reads this node's element: its attributes, then the child elements as nodes XmlReadNode creates.</summary>
        public void XmlRead(XmlReader reader)
        {
            XmlReadAttributes(reader);
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            reader.Read();
            while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Read();
                    continue;
                }
                var child = XmlReadNode(reader);
                if (child == null)
                {
                    reader.Skip();
                    continue;
                }
                AddChild(child, false, false);
                child.XmlRead(reader);
            }
            reader.Read();
        }

        public void Dispose() { }

        IPLINode IPLINode.FirstChild { get { return FirstChild; } }
        IPLINode IPLINode.NextSib { get { return NextSib; } }
        IPLINode IPLINode.Next { get { return Next; } }
        IPLINode IPLINode.PrevEditNode() { return PrevEditNode(); }
        IPLINode IPLINode.GetNextSibOf(System.Type nodeType) { return GetNextSibOf(nodeType); }

        private static void InsertChain(PLINode first, PLINode parent, PLINode before, PLINode after)
        {
            var last = first;
            for (var node = first; node != null; node = node.NextSib)
            {
                node.Parent = parent;
                last = node;
            }
            first.PrevSib = before;
            last.NextSib = after;
            if (before != null) { before.NextSib = first; } else if (parent != null) { parent.FirstChild = first; }
            if (after != null) { after.PrevSib = last; } else if (parent != null) { parent.LastChild = last; }
        }
    }
}
