/*
 * Shared base for the editor rules, adding helpers on top of PLLRulesBase. It builds blank and
 * NewLineNode chains from typed whitespace, counts leading and trailing spaces, classifies text as
 * delimiter, operator, keyword or section name, finds the previous foldable block, and splits a
 * node at an offset. The classification helpers cast PLLogic to ApplicationTestLogic, so the rules
 * expect that logic type. The whitespace helpers treat only ' ' as a blank and '\n' as a line
 * break.
 */
using System.Linq;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;
using System;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Automation.CommonServices.TextEditor;
using System.Globalization;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser.Rules
{
    internal class RulesBase : PLLRulesBase
    {
        /// <summary>
        /// Null when the manager's context is not this project's RuleContext type.
        /// </summary>
        internal RuleContext TestFrameworkRuleContext => RuleManager.RuleContext as RuleContext;

        public RulesBase(PLLRuleManager ruleManager)
            : base(ruleManager)
        {
        }

        /// <summary>
        /// Builds a sibling chain and returns its first node, or null. Spaces after the last line
        /// break come back as a count and become a final BlankNode unless trailing blanks are
        /// skipped. Example: "a \n  " with no skipping gives 1 blank, NewLineNode, then 2 blanks.
        /// </summary>
        internal PLINode CreateWhiteSpaceNodes(string strText, bool skipLeadingBlanks, bool skipTrailingBlanks)
        {
            PLINode first = null;
            PLINode node = null;
            ushort count = CreateWhiteSpaceNode(strText, ref first, ref node, skipLeadingBlanks);
            if (count > 0)
            {
                // With no line break, the whole space run is both leading and trailing. One
                // BlankNode is created only when neither flag is set; otherwise the result is
                // null.
                if (first == null)
                {
                    if (!skipLeadingBlanks && !skipTrailingBlanks)
                        first = new BlankNode(PLLogic, count);
                }
                else if (!skipTrailingBlanks)
                {
                    node.InsertAfter(new BlankNode(PLLogic, count), true, true);
                }
            }

            return first;
        }
        private ushort CreateWhiteSpaceNode(string strText, ref PLINode retNode, ref PLINode node, bool skipLeadingBlanks)
        {
            ushort count = 0;
            // Only '\n' and ' ' create anything. '\r' and every other character are passed over
            // without a node.
            foreach (char ch in strText)
            {
                switch (ch)
                {
                    case '\n':
                        {
                            // blanks collected before the line break become a blank node
                            if (count > 0)
                            {
                                if (retNode == null)
                                {
                                    // Blanks before the first line break are the leading ones and
                                    // are dropped on request.
                                    if (!skipLeadingBlanks)
                                    {
                                        retNode = new BlankNode(PLLogic, count);
                                        node = retNode;
                                    }
                                }
                                else
                                {
                                    BlankNode newBlank = new BlankNode(PLLogic, count);
                                    node.InsertAfter(newBlank, true, true);
                                    node = newBlank;
                                }
                                count = 0;
                            }

                            //create node for the line break
                            NewLineNode newNewLine = new NewLineNode(PLLogic);
                            if (retNode == null)
                                retNode = newNewLine;
                            else
                                node.InsertAfter(newNewLine, true, true);

                            node = newNewLine;
                            break;
                        }
                    case '\r':
                        break;
                    case ' ':
                        ++count;
                        break;
                }
            }

            // Returns the spaces after the last line break; CreateWhiteSpaceNodes turns them into
            // the trailing node.
            return count;
        }

        /// <summary>
        /// Counts only ' ', not tabs, so "  x " gives 2. Null or empty gives 0.
        /// </summary>
        internal static ushort LeadingBlanks(string strText)
        {
            if (string.IsNullOrEmpty(strText))
                return 0;

            ushort leadingBlanks = 0;
            foreach (char ch in strText)
            {
                if (ch != ' ')
                    break;
                leadingBlanks++;
            }

            return leadingBlanks;
        }

        /// <summary>
        /// Scans from the end, so "  x " gives 1, and an all-space string gives its full length.
        /// </summary>
        internal static ushort TrailingBlanks(string strText)
        {
            if (string.IsNullOrEmpty(strText))
                return 0;

            ushort leadingBlanks = 0;
            char[] chArray = strText.ToCharArray();
            for (int i = chArray.Length - 1; i >= 0; i--)
            {
                if (chArray[i] != ' ')
                    break;
                leadingBlanks++;
            }

            return leadingBlanks;
        }

        internal void SetParserModeAsImmediate()
        {
            TestFrameworkRuleContext.ParserCall = ParserCallMode.Immediate;
        }

        protected bool ModifyLineComment()
        {
            string txt = StartNode.DeepText;
            // The check looks for "VAR" case-sensitively in StartNode's deep text from the caret
            // on, so END_VAR also matches. An immediate reparse is then requested only if a
            // StatementNode or EndVarNode follows among VisNextNode and its Next siblings.
            if (!txt.Substring(StartOffset, txt.Length - StartOffset).Contains("VAR"))
                return false;

            var node = VisNextNode;
            for (; node != null; node = node.Next)
            {
                if (node is StatementNode || node is EndVarNode)
                    break;
            }

            if (node == null)
                return false;

            RuleContext.ParserCall = ParserCallMode.Immediate;
            return true;
        }

        protected bool IsIntellisenseMode()
        {
            return PLLogic.IntellisenseMode;
        }

        #region white space handling

        /// <summary>
        /// Unlike LeadingBlanks, this returns int, and null or empty input gives 0.
        /// </summary>
        internal static int GetLeadingBlanksCount(string whitespaceText)
        {
            if (whitespaceText == null)
                return 0;
            return whitespaceText.TakeWhile(IsWhiteSpace).Count();
        }

        internal static int GetTrailingBlanksCount(string whitespaceText)
        {
            if (whitespaceText == null)
                return 0;
            // Reverse is the LINQ sequence reversal, so the string itself is not changed.
            return whitespaceText.Reverse().TakeWhile(IsWhiteSpace).Count();
        }

        private static bool IsWhiteSpace(char characterToEvaluate)
        {
            if (characterToEvaluate == ' ')
                return true;
            return false;
        }

        protected internal static int GetOccuranceCountOfGivenCharacterInGivenString(string textToBeEvaluated, char characterToFind)
        {
            // The LINQ Count throws ArgumentNullException on null text.
            return textToBeEvaluated.Count(characterInGivenText => characterInGivenText == characterToFind);
        }
        #endregion


        #region logic to find operator/keyword/delimiter/sectionName
        protected internal bool IsDelimiter(string textToBeEvaluated)
        {
            return ((ApplicationTestLogic)PLLogic).IsDelimiter(textToBeEvaluated);
        }

        protected internal bool IsOperator(PLINode node)
        {
            return ((ApplicationTestLogic)PLLogic).IsOperator(node.Text);
        }

        protected internal bool IsOperator(string textToBeEvaluated)
        {
            return ((ApplicationTestLogic)PLLogic).IsOperator(textToBeEvaluated);
        }

        protected internal static bool IsCombinedOperator(PLINode nodeOperator)
        {
            // Only the exact text ":=" counts as combined; ":" or "=" alone do not.
            return nodeOperator.Text == ":=";
        }

        protected internal bool IsFinishKeyword(string text)
        {
            return ((ApplicationTestLogic)PLLogic).IsFinishKeyword(text);
        }

        protected internal static bool IsKeyword(PLINode node)
        {
            return node is KeywordNode;
        }

        protected internal static bool IsSectionKeyword(string text)
        {
            // The comparison is in upper case with the invariant culture, so "var" and "End_Step"
            // match too.
            return text.ToUpper(CultureInfo.InvariantCulture) == "VAR" ||
                   text.ToUpper(CultureInfo.InvariantCulture) == "END_VAR" ||
                   text.ToUpper(CultureInfo.InvariantCulture) == "STEP" ||
                   text.ToUpper(CultureInfo.InvariantCulture) == "END_STEP";
        }
        #endregion


        /// <summary>
        /// Tries to find the previous collapsible node i.e. a entire VAR or STEP block node from the
        /// current node in context
        /// </summary>
        /// <param name="node">Node from where seek should be started</param>
        /// <returns>Foldable node previous to node node if any, else null</returns>
        protected internal static PLINode FindPreviousFoldNode(PLINode node)
        {
            // Walks back through Previous until it reaches EditPrevious or the start of the list,
            // and returns the first foldable node it passes, EditPrevious itself included.
            PLINode firstNode = node.EditPrevious;
            var nodeForCompare = node;
            while (nodeForCompare != firstNode)
            {
                nodeForCompare = nodeForCompare.Previous;
                if (nodeForCompare == null)
                    break;
                if (nodeForCompare.IsFoldable)
                    return nodeForCompare;
            }

            return null;
        }


        /// <summary>
        /// Splits a node into two based on a certain split offset.
        /// </summary>
        /// <param name="splitNode">Node to be split into two parts</param>
        /// <param name="splitOffset">Offset based where the node should be split</param>
        /// <param name="leftNode">Left part of the split node returned as out param</param>
        /// <param name="rightNode">Right part of the split node returned as out param</param>
        /// <returns>True if the split is successful, else false</returns>
        protected internal bool SplitNode(PLINode splitNode, int splitOffset, out PLINode leftNode, out PLINode rightNode)
        {
            if (splitNode == null)
                throw new ArgumentNullException("splitNode");

            // Value initialization
            leftNode = null;
            rightNode = null;

            string textToSplit = splitNode.Text;
            int numberOfChars = splitNode.TextLength;
            //invalid split on single character node
            if (numberOfChars < 2)
                return false;

            //split atthe beginning or end of node results in no change. Hence returning
            if (splitOffset == 0 || splitOffset == numberOfChars)
                return false;

            // Split splitNode at splitOffset
            if (splitNode.IsBlank)
            {
                // Blank nodes are split by count: 5 blanks at offset 2 give 2 and 3. Neither part
                // is put into the tree here; the caller places them.
                leftNode = new BlankNode(PLLogic, (ushort)splitOffset);
                rightNode = new BlankNode(PLLogic, (ushort)(splitNode.NumBlanks - splitOffset));
                return true;
            }

            if (string.IsNullOrEmpty(textToSplit))
                return false;

            //break the entire string into sub string of the text based on the split offset
            string leftTextToSplit = textToSplit.Substring(0, splitOffset);
            string rightTextToSplit = textToSplit.Substring(splitOffset);

            //create the appropriate nodes for text based on the new derived text value
            leftNode = CreateNodeOfType(leftTextToSplit);
            rightNode = CreateNodeOfType(rightTextToSplit);

            if (rightNode != null)
                return true;
            return false;
        }
    }
}
