/*
 * Handles a deletion in the editor's node tree, either by editing nodes directly or by setting
 * immediate parser mode. TryExecuteRule sorts the deletion into three cases: the whole editor
 * text, a range of nodes, or text inside one node. Each case tries a fixed chain of handlers
 * (quote, whitespace, comment, and for one node also operator, keyword and token), and the first
 * that applies wins. The handlers read shared base state: StartNode/EndNode, their offsets, the
 * visible neighbours VisPrevNode/VisNextNode, and RuleContext. Edits inside one node rebuild the
 * node's text and swap in a TokenNode made by CreateNodeOfType.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser.Rules
{
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.CommonServices.TextEditor;
    using Siemens.Automation.CommonServices.TextEditor.PLLogic;
    using Siemens.Automation.CommonServices.TextEditor.Tree;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes.CommentNodes;

    internal class RuleDelete : RulesBase
    {
        #region ---------- Constructors and Destructor ----------

        internal RuleDelete(Siemens.Automation.CommonServices.TextEditor.PLLogic.PLLRuleManager ruleManager)
            : base(ruleManager)
        {
        }

        #endregion

        #region ---------- Public Methods ----------
        
        /// <summary>
        /// Runs one of the three deletion paths, then a final check. The check applies only in
        /// CheckSemantics mode: if the next edit node after the root is end-of-text, immediate mode
        /// is set.
        /// </summary>
        public override void TryExecuteRule()
        {
            if (this.IsCompleteEditorText())
            {
                this.SetParserModeAsImmediate();
            }
            else if (this.IsRangeOfNodes())
            {
                this.TryDeleteRange();
            }
            else
            {
                this.TryDeleteInSingleNode();
            }

            if (this.RuleContext.ParserCall != ParserCallMode.CheckSemantics)
            {
                return;
            }

            if (this.PLLogic.Tree.Root.NextEditNode().IsEoT)
            {
                this.SetParserModeAsImmediate();
            }
        }

        /// <summary>
        /// Always builds a TokenNode from the text, whatever the replaced node was. A shortened
        /// keyword therefore comes back as a plain token. A null text throws ArgumentNullException.
        /// </summary>
        protected override PLINode CreateNodeOfType(string nodeText)
        {
            if (nodeText == null)
            {
                throw new ArgumentNullException("nodeText");
            }

            return new TokenNode(this.PLLogic, nodeText);
        }

        /// <summary>
        /// The Contains test makes this true whenever the deleted text has any double quote, even
        /// count or odd. For example, a deleted text of two quotes gives count 2 (even), but
        /// Contains still returns true.
        /// </summary>
        private bool IsQuote()
        {
            return (GetOccuranceCountOfGivenCharacterInGivenString(this.RuleContext.DeleteText, '"') % 2 == 1) || this.RuleContext.DeleteText.Contains("\"");
        }

        /// <summary>
        /// A quote in the range sets immediate mode. A whitespace-only range handled by
        /// TryWhitespaces ends here. If the comment helper handles the deletion, nothing more is
        /// done. Anything else sets immediate mode.
        /// </summary>
        private void TryDeleteRange()
        {
            if (this.IsQuote())
            {
                this.SetParserModeAsImmediate();
            }
            else if (this.TryWhitespaces())
            {
                return;
            }
            else if (new RuleCommentHelper(this.RuleManager).TryDeleteComment())
            {
            }
            else
            {
                this.SetParserModeAsImmediate();
            }
        }

        /// <summary>
        /// Returns false only when the range has non-whitespace, spans two parents, or a
        /// complete-node handler declines; callers then try their next handler. Every other
        /// whitespace case returns true, even the fallback that only sets immediate mode.
        /// </summary>
        private bool TryWhitespaces()
        {
            if (!PLLogicHelper.HasOnlyWhitespaces(this.StartNode, this.EndNode))
            {
                return false;
            }

            if (this.StartNode.Parent != this.EndNode.Parent)
            {
                return false;
            }

            if (this.IsCompleteNode())
            {
                if (this.VisPrevNode is LineCommentNode)
                {
                    return new RuleCommentHelper(this.RuleManager).TryDeleteAtLineComment();
                }

                return this.DeleteWhitespacesInCompleteNodes();
            }

            // The deletion starts inside a blank node and ends inside a blank node, so text is
            // left on both sides. For example, StartOffset 2 and EndOffset 3 in blanks of length
            // 5.
            if (this.StartNode.IsBlank && this.StartOffset > 0 && this.EndNode.IsBlank && this.EndOffset < this.EndNode.TextLength)
            {
                this.DeleteWhitespaceBetweenBlanks();
                return true;
            }

            // Starts inside a blank node and runs to the very end of EndNode.
            if (this.StartOffset > 0 && this.StartNode.IsBlank && this.EndOffset == this.EndNode.TextLength)
            {
                this.DeleteWhiteSpaceAfterBlank();
                return true;
            }

            // Starts at offset 0 and stops inside a blank EndNode.
            if (this.StartOffset == 0 && this.EndOffset < this.EndNode.TextLength && this.EndNode.IsBlank)
            {
                this.DeleteWhitespaceBeforeBlank();
                return true;
            }

            this.SetParserModeAsImmediate();
            return true;
        }

        /// <summary>
        /// Handles deletion of whole whitespace nodes. The result depends on the visible neighbours
        /// that would touch once the nodes are gone.
        /// </summary>
        private bool DeleteWhitespacesInCompleteNodes()
        {
            if (this.VisPrevNode.IsBlank && this.VisNextNode.IsBlank)
            {
                // The borders are only tried for a merge in two cases: the neighbours differ in
                // being placeholders, or neither is a placeholder but the node after VisPrevNode
                // is one. Otherwise they are merged outright.
                if (this.VisPrevNode.IsPlaceHolder != this.VisNextNode.IsPlaceHolder || (!this.VisPrevNode.IsPlaceHolder && !this.VisNextNode.IsPlaceHolder && this.VisPrevNode.Next.IsPlaceHolder))
                {
                    this.DoDeleteNodesAndTryToMergeBorders(ParserCallMode.OnEditNodeChanged, ChangeNodeOrientation.AffectedBlockAndChildNodes);
                }
                else
                {
                    this.DoDeleteNodesAndMergeBorders(ParserCallMode.OnEditNodeChanged, ChangeNodeOrientation.AffectedBlockVisually);
                }

                return true;
            }

            // Neither neighbour is blank or a line end, and the previous one is not the root.
            // Removing the whitespace would join two real tokens, so the method declines.
            if (!this.VisPrevNode.IsLineEnd && !this.VisPrevNode.IsRoot && !this.VisNextNode.IsLineEnd && !this.VisPrevNode.IsBlank && !this.VisNextNode.IsBlank)
            {
                return false;
            }

            this.DoDeleteNodesAndTryToMergeBorders(ParserCallMode.OnEditNodeChanged, ChangeNodeOrientation.AffectedBlockAndChildNodes);
            return true;
        }

        private void DeleteWhitespaceBetweenBlanks()
        {
            if (this.IsRangeOfNodes())
            {
                this.DoDeleteNodesAndMergeBorders(ParserCallMode.OnEditNodeChanged, ChangeNodeOrientation.AffectedBlockVisually);
            }
            else
            {
                this.DoExchangeText(ParserCallMode.OnEditNodeChanged, ChangeNodeOrientation.AffectedBlockAndChildNodes);
            }
        }

        private void DeleteWhiteSpaceAfterBlank()
        {
            // Merges when the following visible node is also blank and matches StartNode in being
            // a placeholder or not. Otherwise the method edits only this node, or exchanges the
            // text if the deletion stays inside one node.
            if (this.VisNextNode.IsBlank && this.StartNode.IsPlaceHolder == this.VisNextNode.IsPlaceHolder)
            {
                this.DoDeleteNodesAndMergeBorders(ParserCallMode.OnEditNodeChanged, ChangeNodeOrientation.AffectedBlockAndChildNodes);
            }
            else if (this.IsRangeOfNodes())
            {
                this.DoDeleteNodesAndMergeBorders(ParserCallMode.OnEditNodeChanged, ChangeNodeOrientation.Self);
            }
            else
            {
                this.DoExchangeText(ParserCallMode.OnEditNodeChanged, ChangeNodeOrientation.AffectedBlockAndChildNodes);
            }
        }

        private void DeleteWhitespaceBeforeBlank()
        {
            // Mirrors DeleteWhiteSpaceAfterBlank, but compares StartNode with the preceding
            // visible node.
            if (this.VisPrevNode.IsBlank && this.StartNode.IsPlaceHolder == this.VisPrevNode.IsPlaceHolder)
            {
                this.DoDeleteNodesAndMergeBorders(ParserCallMode.OnEditNodeChanged, ChangeNodeOrientation.AffectedBlockVisually);
            }
            else if (this.IsRangeOfNodes())
            {
                this.DoDeleteNodesAndMergeBorders(ParserCallMode.OnEditNodeChanged, ChangeNodeOrientation.Self);
            }
            else
            {
                this.DoExchangeText(ParserCallMode.OnEditNodeChanged, ChangeNodeOrientation.AffectedBlockAndChildNodes);
            }
        }

        /// <summary>
        /// Tries the handlers in order: quote, whitespace, operator, comment, keyword, token,
        /// other. Because keywords are checked before TokenNode, a keyword node gets the keyword
        /// handling even if it is also a token.
        /// </summary>
        private void TryDeleteInSingleNode()
        {
            if (this.IsQuote())
            {
                this.SetParserModeAsImmediate();
            }
            else if (this.TryWhitespaces())
            {
                return;
            }
            else if (IsOperator(this.StartNode))
            {
                this.SetParserModeAsImmediate();
            }
            else if (new RuleCommentHelper(this.RuleManager).TryDeleteComment())
            {
            }
            else if (this.IsKeywordInSingleNode())
            {
                this.ExecuteKeywordInSingleNodeRules();
            }
            else if (this.IsTokenInSingleNode())
            {
                this.ExecuteTokenInSingleNodeRules();
            }
            else if (this.TryOtherInSingleNode())
            {
            }
            else
            {
                this.SetParserModeAsImmediate();
            }
        }

        private bool IsKeywordInSingleNode()
        {
            return IsKeyword(this.StartNode) || IsSectionKeyword(this.StartNode.Text);
        }

        private void ExecuteKeywordInSingleNodeRules()
        {
            // A keyword with child nodes, or one deleted completely, is not edited in place.
            if (this.StartNode.FirstChild != null)
            {
                this.SetParserModeAsImmediate();
            }
            else if (this.IsCompleteNode())
            {
                this.SetParserModeAsImmediate();
            }
            else
            {
                // Rebuilds the text without the deleted span. For example, "abcde" with offsets
                // 1..3 gives Remove(1, 2) = "ade". The callback then swaps the new node in and
                // puts the caret at offset 1.
                this.InsertedNodes = this.CreateNodeOfType(this.StartNode.Text.Remove(this.StartOffset, this.EndOffset - this.StartOffset));
                this.DoExchangeNodes(ParserCallMode.CheckSemantics, ChangeNodeOrientation.AffectedBlockAndChildNodes, () => { this.ExchangeNodes(this.StartNode, this.InsertedNodes); this.SetTargetAndCaret(this.InsertedNodes, this.StartOffset); });
            }
        }

        private bool IsTokenInSingleNode()
        {
            return this.StartNode is TokenNode;
        }

        private void ExecuteTokenInSingleNodeRules()
        {
            // Same checks as for keywords, in the opposite order; both lead to immediate mode.
            if (this.IsCompleteNode())
            {
                this.SetParserModeAsImmediate();
            }
            else if (this.StartNode.FirstChild != null)
            {
                this.SetParserModeAsImmediate();
            }
            else
            {
                this.InsertedNodes = this.CreateNodeOfType(this.StartNode.Text.Remove(this.StartOffset, this.EndOffset - this.StartOffset));
                this.DoExchangeNodes(ParserCallMode.CheckSemantics, ChangeNodeOrientation.AffectedBlockAndChildNodes, () => { this.ExchangeNodes(this.StartNode, this.InsertedNodes); this.SetTargetAndCaret(this.InsertedNodes, this.StartOffset); });
            }
        }

        /// <summary>
        /// Always reports the deletion as handled, whether it set immediate mode or exchanged the
        /// node.
        /// </summary>
        private bool TryOtherInSingleNode()
        {
            if (this.IsCompleteNode())
            {
                this.SetParserModeAsImmediate();
            }
            else
            {
                // Rebuilds the node text without the deleted span and exchanges the node, as in
                // the keyword and token cases.
                this.InsertedNodes = this.CreateNodeOfType(this.StartNode.Text.Remove(this.StartOffset, this.EndOffset - this.StartOffset));
                this.DoExchangeNodes(ParserCallMode.CheckSemantics, ChangeNodeOrientation.AffectedBlockAndChildNodes, () => { this.ExchangeNodes(this.StartNode, this.InsertedNodes); this.SetTargetAndCaret(this.InsertedNodes, this.StartOffset); });
            }

            return true;
        }
        #endregion
    }
}
