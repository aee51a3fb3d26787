// Stand-in for the engineering platform's text editor framework (outside host): members the system test parts call.
namespace Siemens.Automation.CommonServices.TextEditor.Tree
{
    public partial class PLINode
    {
        /// <summary>The nearest ancestor of the given type, or null.</summary>
        public PLINode GetParentOf(System.Type nodeType)
        {
            var node = Parent;
            while (node != null && !nodeType.IsInstanceOfType(node))
            {
                node = node.Parent;
            }

            return node;
        }
    }
}

namespace Siemens.Automation.CommonServices.TextEditor
{
    public partial class ChangeRange
    {
        /// <summary>An empty range at a position: the node and the offset in it.</summary>
        public ChangeRange(IPLINode contextEndNode, int contextEndOffset)
            : this(contextEndNode, contextEndOffset, ChangeNodeOrientation.Left, contextEndNode, contextEndOffset, ChangeNodeOrientation.Right, ChangeNodeGranularity.Node) { }
    }

    public partial class PLISelectionHandler
    {
        /// <summary>
        /// An editor keeps its selection by text position: a selection end whose node a parse took out of the tree is
        /// the edit node at the same position of the text (the end of text past its last character).
        /// </summary>
        private static ChangeNode AtPosition(ChangeNode changeNode, int position)
        {
            var node = changeNode?.Node as Tree.PLINode;
            var top = node;
            while (top?.Parent != null)
            {
                top = top.Parent;
            }

            if (node == null || top.IsRoot || node.IsEoT || node.PLLogic?.Tree == null)
            {
                return changeNode;
            }

            return NodeAt(node.PLLogic, position, changeNode.Orientation, changeNode.Granularity);
        }

        /// <summary>The edit node at a position of the logic's text (the end of text past its last character).</summary>
        internal static ChangeNode NodeAt(IPLLogic logic, int position, ChangeNodeOrientation orientation, ChangeNodeGranularity granularity)
        {
            int offset = 0;
            for (var leaf = logic.Tree.Root.EditNext; leaf != null; leaf = leaf.EditNext)
            {
                if (position < offset + leaf.TextLength)
                {
                    return new ChangeNode(leaf, position - offset, orientation, granularity);
                }

                offset += leaf.TextLength;
            }

            return new ChangeNode(logic.Tree.EoT, 0, orientation, granularity);
        }
    }

    public partial class PLITextView
    {
        private static readonly string[] s_OwnCommands = { "Application.TextEditor.Goto", "Texteditor.CollapseAll", "Texteditor.ExpandAll",
            "Application.TextEditor.ConfirmIntellisenseResult", "Application.TextEditor.Insert" };

        /// <summary>
        /// The view's own commands: goto a line, collapse or expand all folds (the folding manager tells its listeners),
        /// confirm a completion list's result (its handler carries it out within the command) and insert text.
        /// </summary>
        private CommandResult ExecuteOwnCommand(ICommand command)
        {
            if (command.CommandID == s_OwnCommands[0])
            {
                return GotoLine(command);
            }
            if (command.CommandID == s_OwnCommands[3])
            {
                ((Basics.DataBinding.IInterfaceConfirmInterfaceResultCommandHandler)command.Arguments[s_OwnCommands[3]]).ConfirmResult();
                return new CommandResult(CommandReturnCodes.Success);
            }
            if (command.CommandID == s_OwnCommands[4])
            {
                return Insert(command);
            }
            var folding = ViewLogic.PLLogic?.FoldingManager as PLLFoldingManager;
            if (folding == null || System.Array.IndexOf(s_OwnCommands, command.CommandID) < 0)
            {
                return new CommandResult(CommandReturnCodes.NotHandled);
            }
            folding.SetAllFolds(command.CommandID == s_OwnCommands[1]);
            return new CommandResult(CommandReturnCodes.Success);
        }

        /// <summary>
        /// The view's own insert: the text replaces the range the arguments name, else the selection, else goes in at the
        /// caret; the logic's change action takes the change (and parses it); the caret stands after the inserted text.
        /// </summary>
        private CommandResult Insert(ICommand command)
        {
            var logic = ViewLogic.PLLogic;
            bool selection = SelectionHandler.HasSelection;
            var start = command.Arguments["SelectionHandler.StartRangeNode"] as ChangeNode ?? (selection ? SelectionHandler.StartSelectionRangeNode : CaretHandler.CaretRangeNode ?? SelectionHandler.StartSelectionRangeNode);
            var end = command.Arguments["SelectionHandler.EndRangeNode"] as ChangeNode ?? (selection ? SelectionHandler.EndSelectionRangeNode : start);
            string text = command.Arguments[s_OwnCommands[4]] as string;
            if (logic == null || start == null || end == null || text == null)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }

            int caret = System.Math.Min(start.Position, end.Position) + text.Length;
            logic.ChangeAction.ExecuteChange(text, start.CompareTo(end) > 0 ? new ChangeRange(end, start) : new ChangeRange(start, end), start.CompareTo(end) == 0 ? PLLAction.Input : PLLAction.Replace);
            var caretNode = PLISelectionHandler.NodeAt(logic, caret, ChangeNodeOrientation.Left, ChangeNodeGranularity.Node);
            SelectionHandler.HasSelection = false;
            SelectionHandler.StartSelectionRangeNode = SelectionHandler.EndSelectionRangeNode = caretNode;
            (CaretHandler as PLICaretHandler).CaretRangeNode = caretNode;
            return new CommandResult(CommandReturnCodes.Success);
        }

        /// <summary>The view's own goto command: the caret to the start of the line the argument names (from 0); no such line fails.</summary>
        private CommandResult GotoLine(ICommand command)
        {
            int line = System.Convert.ToInt32(command.Arguments[(string)command.Arguments["Application.TextEditor.Goto"]]);
            if (ViewLogic.PLTree?.FirstVisibleNodeOfLine(line) == null)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }

            CaretPositionRC = new System.Drawing.Point(0, line);
            return new CommandResult(CommandReturnCodes.Success);
        }
    }

    public partial class PLLFoldingManager
    {
        /// <summary>Collapses every foldable node of the text, or expands them all, and tells the listeners (no fold node: all folds).</summary>
        public void SetAllFolds(bool collapse)
        {
            var folds = new System.Collections.Generic.List<int>();
            foreach (var node in PLLogic.Tree.Root.Descendants())
            {
                if (collapse && node.IsFoldable)
                {
                    folds.Add(node.UId);
                }
            }
            RecreateCollapsedListAndFoldNodes(folds, false);
            OnPersistedFoldingUpdated(null, collapse ? "UndoRedo_AllFoldsCollapsed" : "UndoRedo_AllFoldsExpanded");
        }
    }
}

namespace Siemens.Automation.CommonServices.TextEditor.PLLogic
{
    using Siemens.Automation.CommonServices.TextEditor.Tree;

    public partial class PLLRuleContext
    {
        /// <summary>The last node of the context range.</summary>
        public PLINode ContextEndNode { get { return ContextRange?.EndNode; } }

        /// <summary>The target becomes an empty range at the start of the node.</summary>
        public void SetTarget(PLINode node) { SetTarget(node, 0, node, 0); }
    }
}

namespace Siemens.Automation.CommonServices
{
    /// <summary>The progress window's range and steps, and what the user did while it was shown (nothing here can press Cancel).</summary>
    public partial class ProgressWindow
    {
        public int MinProgressValue { get; set; }
        public int MaxProgressValue { get; set; }
        public int ProgressValue { get; private set; }

        /// <summary>Advances a finite progress by one step; the answer says whether the user cancelled.</summary>
        public ProgressResult ContinueProgress()
        {
            if (IsFinite && ProgressValue < MaxProgressValue)
            {
                ProgressValue++;
            }
            return ProgressResult.Continue;
        }

        public static bool IsCanceled(ProgressResult result) { return result == ProgressResult.Canceled; }
    }

    /// <summary>What the user did while the progress window was shown.</summary>
    public enum ProgressResult { Continue, Canceled }
}

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>What the clipboard's formatter cache answers for a format it doesn't hold.</summary>
    public static class Format
    {
        public static readonly object NotAvailable = null;
    }
}

namespace Siemens.Automation.CommonServices.TextEditor
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using Siemens.Automation.Basics;

    /// <summary>The overlays a text view draws over its text (folding marks and the like), and the view's borders.</summary>
    public partial class OverlayManager
    {
        public int BorderLeftPX { get; set; }

        public int BorderTopPX { get; set; }

        public List<OverlayBase> Overlays { get; } = new List<OverlayBase>();

        /// <summary>The overlay whose bounds hold the location, or null.</summary>
        public OverlayBase GetOverlayByLocation(Point location)
        {
            return Overlays.FirstOrDefault(overlay => overlay.Bounds.Contains(location));
        }
    }
}

namespace Siemens.Automation.Basics
{
    public partial class OverlayBase
    {
        /// <summary>Where the overlay is drawn in the view.</summary>
        public System.Drawing.Rectangle Bounds { get; set; }
    }
}
