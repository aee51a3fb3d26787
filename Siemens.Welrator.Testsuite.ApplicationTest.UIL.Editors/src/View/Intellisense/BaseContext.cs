using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using ConstTypes = Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.ConstTypes;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// Class for determining the context used for listing. 
    /// </summary>
    /// <seealso cref="Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense.CompLstCxtCondition" />
    internal abstract class BaseContext
    {   
        #region Fields
        /// <summary>
        /// Cached once non-null; a null result is replaced by the section keyword list.
        /// </summary>
        private IntellisenseData m_IntellisenseData;
        private IntellisenseRange m_IntellisenseRange;
        /// <summary>
        /// Separate flag because the range is cached only after it has been built once.
        /// </summary>
        private bool m_RangeIsInitialized;
        #endregion Fields
       
        #region Protected Methods

        /// <summary>
        /// Initializes the intellisense match.
        /// </summary>
        /// <returns>The narrowed down match.</returns>
        protected abstract CompLstCxtCondition InitializeMatchCondition();

        /// <summary>
        /// Initializes the intellisense data.
        /// </summary>
        /// <returns>The intellisense data.</returns>
        protected abstract IntellisenseData InitializeIntellisenseData();

        #endregion Protected Methods

        #region Public properties

        /// <summary>
        /// Gets the editor logic.
        /// </summary>
        /// <value>
        /// The editor logic.
        /// </value>
        public ApplicationTestLogic EditorLogic
        {
            get;
        }
        /// <summary>
        /// Gets the node left of the edit caret
        /// </summary>
        /// <value>
        /// The node left of caret.
        /// </value>
        public PLINode NodeLeftOfCaret
        {
            get;
        }

        /// <summary>
        /// Gets the node right of caret.
        /// </summary>
        /// <value>
        /// The node right of caret.
        /// </value>
        protected PLINode NodeRightOfCaret
        {
            get;
        }

        /// <summary>
        /// True if the intellisense was started with shortcut, false otherwise.
        /// </summary>
        public bool StartedByShortCut
        {
            get;
            
        }

        /// <summary>
        /// Provides the parser node corresponding to the edit node left of caret.
        /// </summary>
        /// <remarks>For some nodes in the edit tree the parser tree is smaller, so find the responsible node for a
        /// given node in the edit tree, by resolving it towards the root... until found. There is no way to get to
        /// the responsible parser node from an edit node node. </remarks>
        protected PLINode NodeLeftOfCaretParserNode
        {
            get
            {
                // Both checks test NodeLeftOfCaret itself, so the TokenNode rule wins for a node
                // that is both.
                PLINode leftNode = NodeLeftOfCaret;
                if (NodeLeftOfCaret is BlankNode)
                {
                    leftNode = NodeLeftOfCaret.EditPrevious;
                }
                if (NodeLeftOfCaret is TokenNode)
                {
                    leftNode = NodeLeftOfCaret.PrevNonWhitespaceEdit;
                }
                return leftNode;
            }
        }

        /// <summary>
        /// Gets the narrowed down match.
        /// </summary>
        /// <value>The narrowed down match.</value>
        public CompLstCxtCondition MatchCondition
        {
            // Subclasses store nodes (bracket, dot, identifier) as a side effect here, so this
            // must be read before IntellisenseRange or IntellisenseText.
            get { return NodeLeftOfCaret == null ? CompLstCxtCondition.FalseCondition : InitializeMatchCondition(); }
        }

        /// <summary>
        /// Gets the intellisense range.
        /// </summary>
        /// <value>The intellisense range.</value>
        public IntellisenseRange IntellisenseRange
        {
            get
            {
                // With no caret node, null is returned without setting the flag, so a later read
                // tries again.
                if (m_RangeIsInitialized || NodeLeftOfCaret == null)
                {
                    return m_IntellisenseRange;
                }
                m_IntellisenseRange = InitializeIntellisenseRange();
                m_RangeIsInitialized = true;

                return m_IntellisenseRange;
            }
        }

        /// <summary>
        /// Gets the intellisense data, i.e. the entries to display in the intellisense list.
        /// </summary>
        /// <value>The intellisense data.</value>
        public IntellisenseData IntellisenseData
        {
            get
            {
                if (m_IntellisenseData != null)
                {
                    return m_IntellisenseData;
                }
                // With no caret node, or when the subclass returns null, the section keywords
                // become the list and are cached.
                if (NodeLeftOfCaret != null)
                {
                    m_IntellisenseData = InitializeIntellisenseData();
                }
                return m_IntellisenseData ?? (m_IntellisenseData = FullIntellisenseData);
            }
        }

        /// <summary>
        /// Gets a collection of keywords of the corresponding type.
        /// </summary>
        /// <value>
        /// The keyword collection.
        /// </value>
        protected IntellisenseData FullIntellisenseData
        {
            get
            {
                var resultList = new List<IDataAccess>();
                resultList.AddRange(DataProvider.GetSectionKeywordCollection());
                return new IntellisenseData(SearchKind.Keywords, resultList);
            }
        }

        /// <summary>
        /// Gets the intellisense DataProvider.
        /// </summary>
        /// <value>
        /// The intellisense DataProvider.
        /// </value>
        protected IntellisenseDataProvider DataProvider
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the caret is on node.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the caret is on node; otherwise, <c>false</c>.
        /// </value>
        protected bool CaretOnNode
        {
            get
            {
                bool onNode = false;
                if (NodeLeftOfCaret != null && NodeLeftOfCaret.Text != null)
                {
                    var text = NodeLeftOfCaret.Text;
                    // A closing quote is excluded, e.g. "\"abc\"" has length 5 but counts 4.
                    // Offset 0 and the end offset count as not on the node.
                    var textLength = IntellisenseRange.IsQuoteEmbracedIntellisenseText(text) ? text.Length - 1 : text.Length;
                    onNode = (CaretOffset > 0 && CaretOffset < textLength);
                }
                return onNode;
            }
        }

        /// <summary>
        /// Gets the caret offset.
        /// </summary>
        /// <value>
        /// The caret offset.
        /// </value>
        protected int CaretOffset
        {
            get;
        }

        /// <summary>
        /// Gets the selected text.
        /// </summary>
        /// <value>
        /// The selected text.
        /// </value>
        protected string SelectedText
        {
            get;
        }

        /// <summary>
        /// The offset, at which the next filter character has to be displayed in order it starts at text position 0
        /// </summary>
        protected int FilterOffset
        {
            get;
            set;
        }
        #endregion Common Properties
        
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseContext" /> class.
        /// </summary>
        /// <param name="editorLogic">The editor logic, where the modification occurs.</param>
        /// <param name="crTarget">The range, containing the last modification.</param>
        /// <param name="targetDataProvider">The target data provider, which provides instructions and configuration.</param>
        /// <param name="startedByShortCut">if set to <c>true</c> the intellisense was started by shortcut, not automatically or by a key press.</param>
        protected BaseContext(ApplicationTestLogic editorLogic, ChangeRange crTarget, ITargetDataProvider targetDataProvider,  bool startedByShortCut)
        {
            if (targetDataProvider == null)
            {
                throw new ArgumentNullException("Target configuration not available");
            }
            EditorLogic = editorLogic;
            StartedByShortCut = startedByShortCut;
            m_RangeIsInitialized = false;

            DataProvider = new IntellisenseDataProvider(editorLogic,targetDataProvider);

            // Defaults for a range that cannot be resolved; getters then fall back to empty text
            // or the section keyword list.
            NodeLeftOfCaret = null;
            SelectedText = string.Empty;
            FilterOffset = 0;
            ChangeNode startChangeRange = GetStartNodeOfRange(crTarget);
            if (startChangeRange == null)
            {
                return;
            }
            PLINode global = startChangeRange.Node as PLINode;
            int nodeOffset = startChangeRange.NodeOffset;
            // Root nodes are never taken as the caret node.
            if(global != null && !global.IsRoot && !global.IsLogicalRoot)
            {
                // Offset 0 means the caret is at the end of the previous visible node, e.g.
                // previous "abc" gives CaretOffset 3. Without text there, NodeLeftOfCaret stays
                // null.
                if (nodeOffset == 0)
                {
                    PLINode visiblePrevNode = global.VisiblePrevious;
                    if (visiblePrevNode != null && visiblePrevNode.Text != null)
                    {                        
                        NodeLeftOfCaret = visiblePrevNode;
                        CaretOffset = visiblePrevNode.TextLength;
                    }
                }
                else
                {
                    NodeLeftOfCaret = global;
                    CaretOffset = nodeOffset;
                }
            }
            // crTarget is not null here, since a null range returns earlier.
            NodeRightOfCaret = crTarget.EndNode;
            if (crTarget.HasVisibleText)
            {
                // A selection is used instead of the node text right of the caret for the filter.
                SelectedText = crTarget.VisibleText;
            }
        }
        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Gets the intellisense range
        /// </summary>
        /// <returns>An object of type IntellisenseRange containing the neccesary information for the list.</returns>
        /// <exception cref="System.InvalidOperationException">LeftNode is not available</exception>
        protected virtual IntellisenseRange InitializeIntellisenseRange()
        {
            PLINode leftNode = GetLeftNode();
            if (leftNode == null)
            {
                throw new InvalidOperationException("LeftNode is not available");
            }

            // IntellisenseText is evaluated before FilterOffset in this argument list, and
            // building it updates FilterOffset, so the two must keep this order.
            return new IntellisenseRange(IntellisenseText, FilterOffset, SelectedText.Length > 0,
                StartedByShortCut, leftNode, GetRightNode(), 0, GetRightNode().TextLength);
        }

        /// <summary>
        /// Gets the left node.
        /// </summary>
        /// <returns></returns>
        protected virtual PLINode GetLeftNode()
        {
            var prevNode = NodeLeftOfCaret.EditPrevious;
            // After a delimiter, or after whitespace with the caret not inside it, replacement
            // starts at the next node so the delimiter or blank is kept.
            if (EditorLogic.IsDelimiter(NodeLeftOfCaret.Text))
            {
                return NodeLeftOfCaret.EditNext;
            }
            if (NodeLeftOfCaret.IsWhitespace && !CaretOnNode)
            {
                return NodeLeftOfCaret.EditNext;
            }
            
            // After an opening quote, replacement starts at the quote so the whole quoted name is
            // replaced.
            if (IsBeginningOfQuotedName(prevNode))
            {
                return prevNode;
            }

            return NodeLeftOfCaret;
        }

        /// <summary>
        /// Gets the node right of caret.
        /// </summary>
        /// <returns></returns>
        protected PLINode GetRightNode()
        {
            // NodeRightOfCaret is dereferenced without a null check below; when the caret is
            // between nodes, the node before it closes the range.
            if (NodeLeftOfCaret == NodeRightOfCaret || CaretOnNode)
            {
                return NodeRightOfCaret;
            }
            return NodeRightOfCaret.EditPrevious;

        }

        /// <summary>
        /// Determines whether [is beginning of quoted name] [the specified node].
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>
        ///   <c>true</c> if [is beginning of quoted name] [the specified node]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsBeginningOfQuotedName(PLINode node)
        {
            return node != null && IsQuotingText(node.Text);
        }
        private static bool IsQuotingText(string text)
        {
            // Only an exact " or #" counts as an opening quote.
            return string.IsNullOrEmpty(text) ? false : text.Equals("\"") || text.Equals("#\"");
        }
        /// <summary>
        /// Gets the intellisense text.
        /// </summary>
        /// <returns>
        /// The intellisense test.
        /// </returns>
        protected virtual string IntellisenseText
        {
            get
            {
                // The filter is the text left of the caret plus the text right of it; empty
                // without a caret node.
                var textBuilder = new StringBuilder();
                if(NodeLeftOfCaret != null)
                {
                    textBuilder.Append(GetTextLeftOfCaret());
                    textBuilder.Append(GetTextRightOfCaret());
                }

                return textBuilder.ToString();
            }

        }

        /// <summary>
        /// Gets a value indicating whether the caret is at end.
        /// </summary>   
        /// <value>
        /// True if the caret is at end, false otherwise.
        /// </value>
        protected bool CaretAtEnd
        {
            get
            {
                bool atEnd = false;
                if (NodeLeftOfCaret != null && NodeLeftOfCaret.Text != null)
                {
                    atEnd = CaretOffset == NodeLeftOfCaret.TextLength;
                }

                return atEnd;
            }
         
        }      
        /// <summary>
        /// Gets a new condition instance.
        /// </summary>
        /// <typeparam name="TCond">The type of the condition.</typeparam>
        /// <param name="nodeToCheck">The node to check.</param>
        /// <returns>The condition.</returns>
        protected TCond CreateCondition<TCond>(PLINode nodeToCheck) where TCond : CompLstCxtCondition, new()
        {
            return CompLstCxtCondition.CreateInstance<TCond>(nodeToCheck, EditorLogic);
        }

        /// <summary>
        /// Gets the text right of the caret from the selection or the edit
        /// node
        /// </summary>
        /// <returns>The text as usable as filter.</returns>
        protected string GetTextRightOfCaret()
        {
            var rightText = string.Empty;
            if (SelectedText.Length > 0)
            {
                rightText = SelectedText;
            } 
            else
            {
                // Without a selection this is the rest of the caret node, e.g. "Motor" at offset 2
                // gives "tor".
                rightText = NodeLeftOfCaret != null ? NodeLeftOfCaret.Text.Substring(CaretOffset) : string.Empty;
            }
            return rightText;            
        }

        /// <summary>
        /// Gets the text left of the caret from the edit
        /// node
        /// </summary>
        /// <returns>The text as usable as filter.</returns>
        protected string GetTextLeftOfCaret()
        {
            var leftText = string.Empty;
            var leftNodeText = string.Empty;
            // If GetLeftNode moved to a neighbour, that neighbour's text decides whether a quote
            // opens the name.
            var nodeLeftOfCaretLeft = GetLeftNode();
            if (nodeLeftOfCaretLeft != NodeLeftOfCaret)
            {
                leftNodeText = nodeLeftOfCaretLeft.Text;
            }
            string textBeforeCaret = NodeLeftOfCaret.Text.Substring(0, CaretOffset);
            // Kept after an opening quote or when the prefix is a valid filter; FilterOffset then
            // becomes its length, e.g. "Mo" gives 2. Otherwise the prefix is dropped and
            // FilterOffset is left unchanged.
            if (IsQuotingText(leftNodeText) || IsValidFilter(textBeforeCaret))
            {
                leftText = textBeforeCaret;
                FilterOffset = leftText.Length;
            }
            return leftText;
        }

        /// <summary>
        /// Determines if the text is a valid filter.
        /// </summary>
        /// <param name="txt">The text to judge.</param>   
        /// <returns>
        /// True if the text can be used as a filter for the intellisense list, false otherwise.
        /// </returns>
        protected static bool IsValidFilter(string txt)
        {
            // An empty text counts as valid; only whitespace, a lone quote, ":=" or a delimiter
            // are rejected.
            if (txt.Length > 0)
            {
                if (PLLogicHelper.TrimWhitespaces(txt).Length == 0)
                {
                    return false;
                }
                if (txt.Equals("\""))
                {
                    return false;
                }
                if (IsComposedOperator(txt) || ConstTypes.IsDelimiter(txt))
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Checks if the given node belongs to the requested parent.
        /// </summary>
        /// <param name="currentNode">The node to check.</param>
        /// <param name="parentNodeType">The parent type, the node has to belong to.</param>
        /// <returns>
        /// True if the current node belongs to its parent, false otherwise.
        /// </returns>
        protected bool NodeBelongToParent(PLINode currentNode, NodeType parentNodeType)
        {
            return GetParent(currentNode, parentNodeType) != null;
        }

        /// <summary>
        /// Gets the parent corresponding to the node type.
        /// </summary>
        /// <param name="currentNode">The node to check.</param>
        /// <param name="parentNodeType">The parent type, the node has to belong to.</param>
        /// <returns>
        /// Returns the parent node to the current node. 
        /// Null is returned if parent node was not found.
        /// </returns>
        protected PLINode GetParent(PLINode currentNode, NodeType parentNodeType)
        {
            if (currentNode == null)
            {
                return null;
            }
            // The search starts at the parent, so the node itself never matches; the nearest
            // ancestor of the type wins and ancestors that are not BaseNode are skipped.
            for (PLINode pliParent = currentNode.Parent; pliParent != null; pliParent = pliParent.Parent)
            {
                if (pliParent is BaseNode && (pliParent as BaseNode).ClassType == parentNodeType)
                {
                    return pliParent;
                }
            }

            return null;
        }

        /// <summary>
        /// Determines if the current node is the first child of its parents.
        /// </summary>
        /// <param name="selectedNode">The node to check.</param>
        /// <param name="parentNodeType">Type of the parent node.</param>
        /// <returns>
        /// True if current node is first child of its parent node, false otherwise.
        /// </returns>
        protected bool IsFirstChildOfParent(PLINode selectedNode, NodeType parentNodeType)
        {
            var parentNode = GetParent(selectedNode, parentNodeType);
            if (parentNode == null)
            {
                return false;
            }
            // Compares against the nearest ancestor of that type by reference.
            return parentNode.FirstChild == selectedNode;
        }
        
        /// <summary>
        /// Gets the first relevant node (node with text) of the given change range.
        /// </summary>
        /// <param name="crTarget">The change range, where the node is located.</param>
        /// <returns>The corresponding node.</returns>
        private static ChangeNode GetStartNodeOfRange(ChangeRange crTarget)
        {
            ChangeRange normalizedRange = null;
            if (crTarget != null )
            {
                // The start node is always read from a normalized range; a null range yields null.
                if ( crTarget.IsNormalized)
                {
                    normalizedRange = crTarget;
                }
                else
                {
                    normalizedRange = new ChangeRange (crTarget, true, false, default(ChangeNodeOrientation),
                        default(ChangeNodeOrientation), default(ChangeNodeGranularity));
                }
            }

            if (normalizedRange == null)
            {
                return null;
            }
            return normalizedRange.Start;
        }

        /// <summary>
        /// Gets if the given string represents a composed operator.
        /// </summary>
        /// <param name="str">the string to check</param>
        /// <returns>true if the string is a composed operator</returns>
        private static bool IsComposedOperator(string str)
        {
            // ":=" is the only composed operator checked here.
            if (str == ":=")
            {
                return true;
            }
            return false;
        }
        #endregion Private Methods
    }
}
