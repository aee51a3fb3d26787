using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using System;
using System.Collections.Generic;
using System.Text;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    /// <summary>
    /// Base context from which other contexts are derived.
    /// It provides data access and context handling.
    /// </summary>
    internal abstract class BaseContext
    {
        #region Member variables

        /// <summary>
        /// Intellisense data used depending on context.
        /// </summary>
        private IntellisenseData m_IntellisenseData;

        /// <summary>
        /// Range to be used for a CompletionList:
        /// Which part of the line has to be considered in Intellisense related activities  
        /// </summary>
        private IntellisenseRange m_IntellisenseRange;

        /// <summary>
        /// Determines whether the intellisense range has been initialized.
        /// </summary>
        private bool m_RangeIsInitialized;

        #endregion

        #region BaseContext implementation

        /// <summary>
        /// Implement <see cref="CompLstCxtCondition"/> corresponding to the current editor context.
        /// </summary>
        protected abstract CompLstCxtCondition InitializeMatchCondition();

		/// <summary>
		/// Return itellisense data for for specific context
		/// </summary>
		/// <returns>The intellisense data of the context.</returns>
		protected abstract IntellisenseData InitializeIntellisenseData();

		#endregion

		#region Properties
		/// <summary>
		/// Gets logic of editor.
		/// </summary>
		public SystemTestLogic EditorLogic { get; }

        /// <summary>
        /// Gets the node on the left side of the caret.
        /// </summary>
        public PLINode NodeLeftOfCaret { get; }

        /// <summary>
        /// Gets the node on the right side of the caret.
        /// </summary>
        protected PLINode NodeRightOfCaret { get; }

        /// <summary>
        /// Gets active parser node which left of caret.
        /// </summary>
        protected PLINode NodeLeftOfCaretParserNode
        {
            get
            {
                // When the caret follows a blank, the parser node is taken from the node before
                // it.
                PLINode parserNode = NodeLeftOfCaret;
                if (parserNode is BlankNode)
                {
                    parserNode = NodeLeftOfCaret.EditPrevious;
                }

                // This tests NodeLeftOfCaret again, not the value picked above. So for a TokenNode
                // the nearest previous non-whitespace node replaces any earlier choice.
                if (NodeLeftOfCaret is TokenNode)
                {
                    parserNode = NodeLeftOfCaret.PrevNonWhitespaceEdit;
                }

                return parserNode;
            }
        }

        /// <summary>
        /// Gets match condition for every node.
        /// </summary>
        public CompLstCxtCondition MatchCondition
        {
            // With no node left of the caret every context reports no match, DefaultContext
            // included. The condition is rebuilt on every read, and member contexts set fields
            // during that call, so read it before IntellisenseRange.
            get => NodeLeftOfCaret == null
                    ? CompLstCxtCondition.FalseCondition
                    : this.InitializeMatchCondition();
        }

        /// <summary>
        /// Gets the range being used for Intellisense related activities.
        /// </summary>
        public IntellisenseRange IntellisenseRange
        {
            get
            {
                // Computed once and cached, and a null result is cached too. Only a missing
                // NodeLeftOfCaret leaves it uncomputed, so the getter then returns null.
                if (!this.m_RangeIsInitialized && NodeLeftOfCaret != null)
                {
                    this.m_IntellisenseRange = InitializeIntellisenseRange();
                    this.m_RangeIsInitialized = true;
                }

                return this.m_IntellisenseRange;
            }
        }

		/// <summary>
		/// True when completion was requested by the shortcut rather than by typing.
		/// </summary>
		public bool StartedByShortCut { get; }

		#endregion

		#region Shared properties

		/// <summary>
		/// Gets the object which stores the data used in the CompletionList for current context depending on the node to the left of the caret.
		/// </summary>
		public IntellisenseData IntellisenseData
		{
			get
			{
				// Cached after the first successful build.
				if (this.m_IntellisenseData != null)
				{
					return this.m_IntellisenseData;
				}

				// If the context yields no data, or no node is left of the caret, the section
				// keyword list is used and cached instead.
				if (NodeLeftOfCaret != null)
				{
					this.m_IntellisenseData = InitializeIntellisenseData();
				}

				// if this is invalid try to create the whole completion list
				// is useful if this->NodeLeftOfCarret is invalid
				return this.m_IntellisenseData ?? (this.m_IntellisenseData = FullIntellisenseData);
			}
		}


		/// <summary>
		/// Gets IntellisenseData object including all section keywords.
		/// </summary>
		protected IntellisenseData FullIntellisenseData
		{
			get
			{
                // Builds a new list and IntellisenseData on every read; to reuse one instance, go
                // through IntellisenseData.
                var data = new List<IDataAccess>();

                data.AddRange(this.DataProvider.GetSectionKeywordCollection());

                return new IntellisenseData(SearchKind.Keywords, data);
			}
		}

		/// <summary>
		/// Gets instance of IntellisenseDataProvider class.
		/// </summary>
		protected IntellisenseDataProvider DataProvider { get; }

		/// <summary>
		/// Gets a value which indicates if Offset refers to the position within NodeLeftOfCaret.
		/// </summary>
		protected bool CaretOnNode
        {
            get
            {
                bool caretOnNode = false;
                if (this.NodeLeftOfCaret != null)
                {
                    if (this.NodeLeftOfCaret.Text != null)
                    {
                        var text = this.NodeLeftOfCaret.Text;
                        // When the text counts as quote-embraced, its last character is left out.
                        // For a five-character text the caret is then on the node only at offsets
                        // 1 to 3. Offset 0 and the end are borders, not inside.
                        var intelliSenseTextLength = IntellisenseRange.IsQuoteEmbracedIntellisenseText(text)
                                                        ? text.Length - 1
                                                        : text.Length;
                        caretOnNode = (this.CaretOffset > 0 &&
                                        this.CaretOffset < intelliSenseTextLength);
                    }
                }

                return caretOnNode;
            }
        }

        /// <summary>
        /// Gets the caret offset.
        /// </summary>
        protected int CaretOffset { get; }

        /// <summary>
        /// Gets the selected text.
        /// </summary>
        /// <value>A string containing the text of the selection.</value>
        protected string SelectedText { get; }

		/// <summary>
		/// Gets or sets the filter offset.
		/// </summary>
		protected int FilterOffset { get; set; }

		#endregion

		#region Constructor / Destructor

		/// <summary>
		/// Initializes a new instance of the BaseContext class.
		/// </summary>
		/// <param name="editorLogic">Instance of editor logic</param>
		/// <param name="crTarget">Range where to right change.</param>
		/// <param name="targetDataProvider">Semantic data provider of the target.</param>
		/// <param name="startedByShortCut">Intellisense initialized by shortcut ctrl + space or not by itypping the series of letters</param>
		/// <exception cref="System.ArgumentNullException">Target configuration not available</exception>
		protected BaseContext(SystemTestLogic editorLogic, ChangeRange crTarget, ISemanticDataProvider targetDataProvider, bool startedByShortCut)
        {
			if (targetDataProvider == null)
            {
				throw new ArgumentNullException("Target configuration not available");
            }

			this.EditorLogic = editorLogic;
			this.StartedByShortCut = startedByShortCut;
            this.m_RangeIsInitialized = false;
            this.DataProvider = new IntellisenseDataProvider(editorLogic);
            this.NodeLeftOfCaret = null;
            this.SelectedText = string.Empty;
            this.FilterOffset = 0;

            // Without a start node, NodeLeftOfCaret stays null and NodeRightOfCaret is never set,
            // so this context can never match.
            ChangeNode startNodeOfRange = GetStartNodeOfRange(crTarget);
            if (startNodeOfRange == null)
            {
                return;
            }

            PLINode closestChild = startNodeOfRange.Node as PLINode;
            int parserOffset = startNodeOfRange.NodeOffset;

            // Root and logical root nodes are ignored, which leaves NodeLeftOfCaret null.
            if (closestChild != null && !closestChild.IsRoot && !closestChild.IsLogicalRoot)
            {
                // Offset 0 is the left border of closestChild, so the caret moves to the end of
                // the visible previous node. For example, a previous node "Motor" gives
                // CaretOffset 5.
                if (parserOffset == 0)
                {
                    // Change is on left border of a node, then access node on left side:
                    PLINode prev = closestChild.VisiblePrevious;
                    // Without a previous node that has text, NodeLeftOfCaret stays null.
                    if (prev != null && prev.Text != null)
                    {
                        this.NodeLeftOfCaret = prev;
                        this.CaretOffset = prev.TextLength;
                    }
                }
                else
                {
                    this.NodeLeftOfCaret = closestChild;
                    this.CaretOffset = parserOffset;
                }
            }

            // Set even when no left node was found.
            this.NodeRightOfCaret = crTarget.EndNode;

			if (crTarget.HasVisibleText)
			{
				// A selection is used as the text right of the caret in place of the node's tail,
				// see GetTextRightOfCaret.
				this.SelectedText = crTarget.VisibleText;
			}
        }


		/// <summary>
		/// Return <see cref="IntellisenseRange"/> corresponding to current intellisense text.
		/// </summary>
		protected virtual IntellisenseRange InitializeIntellisenseRange()
		{
			// Throws when no left node can be determined, for example a delimiter or whitespace
			// with nothing after it.
			PLINode leftNode = this.GetLeftNode();
			if (leftNode == null)
			{
				throw new InvalidOperationException("LeftNode is not available");
			}

            var right = this.GetRightNode();
            // Reading IntellisenseText sets FilterOffset, and arguments are evaluated left to
            // right. Swapping these two arguments would pass a stale offset. The range covers the
            // whole right node, from 0 to its TextLength.
            return new IntellisenseRange(this.IntellisenseText, this.FilterOffset, this.SelectedText.Length > 0, StartedByShortCut, leftNode,
                                                right, 0, right.TextLength);
        }

        /// <summary>
        /// Gets the left node depending on current condition.
        /// </summary>
        /// <returns>The left parser node for creating <see cref="IntellisenseRange"/>.</returns>
        protected virtual PLINode GetLeftNode()
        {
            // A delimiter is not part of the word being completed, so the range starts at the node
            // after it.
            if (this.EditorLogic.IsDelimiter(this.NodeLeftOfCaret.Text))
            {
                return this.NodeLeftOfCaret.EditNext;
            }

            // Whitespace with the caret on its border rather than inside it is skipped the same
            // way.
            if (this.NodeLeftOfCaret.IsWhitespace && !this.CaretOnNode)
            {
                return this.NodeLeftOfCaret.EditNext;
            }

            // An opening quote ("\"" or "#\"") just before the node is included, so the chosen
            // entry replaces it too.
            PLINode counterPart = this.NodeLeftOfCaret.EditPrevious;
            return IsBeginningOfQuotedName(counterPart) ? counterPart : this.NodeLeftOfCaret;
        }

        /// <summary>
        /// Gets the right node depending on current condition.
        /// </summary>
        /// <returns>The right parser node for creating <see cref="IntellisenseRange"/>.</returns>
        protected PLINode GetRightNode()
        {
            // If the caret is inside its node, or left and right are the same node, the range ends
            // at the right node. Otherwise the caret sits between nodes and the range ends one
            // node earlier.
            return this.NodeLeftOfCaret == this.NodeRightOfCaret || this.CaretOnNode
                        ? this.NodeRightOfCaret
                        : this.NodeRightOfCaret.EditPrevious;
        }

        /// <summary>
        /// Determines whether the specified node is a beginning of a quoted string.
        /// </summary>
        /// <param name="node">Node.</param>
        /// <returns>True if node is a beginning of a quoted string, otherwise falkse.</returns>
        private static bool IsBeginningOfQuotedName(PLINode node)
        {
            return node != null && IsQuotingText(node.Text);
        }

        /// <summary>
        /// Determines whether the specified text is a beginning of a quoted string.
        /// </summary>
        /// <param name="text">Some text.</param>
        /// <returns>True if text is a beginning of a quoted string, otherwise false.</returns>
        private static bool IsQuotingText(string text)
        {
            return !string.IsNullOrEmpty(text) && (text.Equals("\"") || text.Equals("#\""));
        }
        #endregion

        /// <summary>
        /// Gets current intellisense text.
        /// </summary>
        /// <value>The string containing the text which has to be used for Intellisense related activities.</value>
        protected virtual string IntellisenseText
        {
            get
            {
                var sbSB = new StringBuilder();

				// The left part must come first, because GetTextLeftOfCaret sets FilterOffset to
				// its length. For example, "Mo" + "tor" gives "Motor" with FilterOffset 2.
				if (this.NodeLeftOfCaret != null)
                {
                    // Append the text to the left of the caret
                    sbSB.Append(GetTextLeftOfCaret());

                    // Append the text to the right of the caret
                    sbSB.Append(this.GetTextRightOfCaret());
                }

                return sbSB.ToString();
            }
        }

        /// <summary>
        /// Gets a value indicating if the caret is at the end of the node to the left of it.
        /// </summary>
        protected bool CaretAtEnd
        {
            get
            {
                var retValue = false;
                if (this.NodeLeftOfCaret != null)
                {
                    if (this.NodeLeftOfCaret.Text != null)
                    {
                        retValue = (this.CaretOffset == this.NodeLeftOfCaret.TextLength);
                    }
                }

                return retValue;
            }
        }

        /// <summary>
        /// Determines whether the selected node is the first child of a parent node of the given type.
        /// </summary>
        /// <param name="selectedNode"> Node to check.</param>
        /// <param name="parentNodeType">Parent node type.</param>
        /// <returns>True if the selected node is the first child of a parent parser node of the given nodetype.</returns>
        protected bool IsFirstChildOfParent(PLINode selectedNode, NodeType parentNodeType)
        {
            PLINode typedParent = this.GetParent(selectedNode, parentNodeType);
            if (typedParent == null)
            {
                return false;
            }

            // Compared with the node itself, so a node nested deeper under that ancestor yields
            // false.
            return typedParent.FirstChild == selectedNode;
        }

        /// <summary>
        /// Creates a CompLstCxtCondition instance with the given condition.
        /// </summary>
        /// <typeparam name="TCond"><see cref="CompLstCxtCondition"/>.</typeparam>
        /// <param name="nodeToCheck">The syntax tree node that is to be checked.</param>
        /// <returns>The context <paramref name="TCond"/></returns>
        protected TCond CreateCondition<TCond>(PLINode nodeToCheck) where TCond : CompLstCxtCondition, new()
        {
            return CompLstCxtCondition.CreateInstance<TCond>(nodeToCheck, this.EditorLogic);
        }

        /// <summary>
        /// Gets the text to the right of the caret.
        /// </summary>
        /// <returns>A string containing the text to the right of the caret.</returns>
        protected string GetTextRightOfCaret()
        {
            var sRight = string.Empty;

            // A selection is taken in full. Otherwise this is the rest of the node after the
            // caret, which is empty when the caret is at its end.
            if (SelectedText.Length > 0)
            {
                sRight = this.SelectedText;
            }
            else
            {
                sRight = this.NodeLeftOfCaret != null ? this.NodeLeftOfCaret.Text.Substring(this.CaretOffset) : string.Empty;
            }

            return sRight;
        }

        /// <summary>
        /// Gets the text to the left of the caret.
        /// </summary>
        /// <returns>A string containing the text to the left of the caret.</returns>
        protected string GetTextLeftOfCaret()
        {
            var sLeft = string.Empty;
            var sBeforeNodeLeft = string.Empty;

            if (this.NodeLeftOfCaret == null)
            {
                return sLeft;
            }

            PLINode nodeLeft = this.GetLeftNode();
            if (nodeLeft == null)
            {
                return sLeft;
            }

            // Only a range starting at another node (a quote, or the node after a delimiter or
            // whitespace) has that node's text examined.
            if (nodeLeft != this.NodeLeftOfCaret)
            {
                sBeforeNodeLeft = nodeLeft.Text;
            }

            var txt = this.NodeLeftOfCaret.Text.Substring(0, this.CaretOffset);
            // After an opening quote any text is used as filter; otherwise only a valid filter is
            // kept. FilterOffset changes only here, so rejected text leaves the previous value.
            if (IsQuotingText(sBeforeNodeLeft) || IsValidFilter(txt))
            {
                sLeft = txt;
                this.FilterOffset = sLeft.Length;
            }

            return sLeft;
        }

		/// <summary>
		/// Determines whether the specified text is an acceptable filter.
		/// </summary>
		/// <param name="txt">The text to examine.</param>
		/// <returns>True if the specified text is a valid filter, otherwise false.</returns>
		protected static bool IsValidFilter(string txt)
        {
            // Empty text is a valid, empty filter. Whitespace only, a lone quote, ":=" and
            // delimiters are rejected.
            if (txt.Length <= 0)
            {
                return true;
            }

            string processed = PLLogicHelper.TrimWhitespaces(txt);
            if (processed.Length == 0)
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

            return true;
        }

        /// <summary>
        /// Checks whether a given node belongs to a parent node.
        /// </summary>
        /// <param name="currentNode">The node to search from (only the node's parent are taken into account).</param>
        /// <param name="parentNodeType">The type of the parent node to search.</param>
        /// <returns>True if the found node belongs to parent.</returns>
        protected bool NodeBelongToParent(PLINode currentNode, NodeType parentNodeType)
        {
            return this.GetParent(currentNode, parentNodeType) != null;
        }

        /// <summary>
        /// Gets parent node of given type.
        /// </summary>
        /// <param name="currentNode">The node to search from (only the node's parent are taken into account).</param>
        /// <param name="parentNodeType">The type of the parent node to search.</param>
        /// <returns>Found parser node of given type else null-reference</returns>
        protected PLINode GetParent(PLINode currentNode, NodeType parentNodeType)
        {
            if (currentNode == null)
            {
                return null;
            }

            // The search starts at the parent, so the node itself never matches; the nearest
            // ancestor of the type wins.
            for (PLINode curr = currentNode.Parent; curr != null; curr = curr.Parent)
            {
                if (curr is BaseNode parserNode && parserNode.ClassType == parentNodeType)
                {
                    return curr;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets start node of range.
        /// </summary>
        /// <param name="crTarget">Range where to get start node</param>
        /// <returns>Start node of range</returns>
        private static ChangeNode GetStartNodeOfRange(ChangeRange crTarget)
        {
            ChangeRange normRange = null;
            if (crTarget != null)
            {
                // get normalized range of target in order to get the newly typed character (because it isn't part of crTarget)
                if (crTarget.IsNormalized)
                {
                    normRange = crTarget;
                }
                else
                {
                    // Other ranges are normalized through a new ChangeRange.
                    normRange = new ChangeRange(crTarget, true, false, default(ChangeNodeOrientation), default(ChangeNodeOrientation), default(ChangeNodeGranularity));
                }
            }

            if (normRange == null)
            {
                return null;
            }

            return normRange.Start;
        }

        private static bool IsComposedOperator(string str)
        {
			// Only ":=" counts as a composed operator here.
			if (str == ":=")
			{
				return true;
			}

			return false;
		}
    }
}
