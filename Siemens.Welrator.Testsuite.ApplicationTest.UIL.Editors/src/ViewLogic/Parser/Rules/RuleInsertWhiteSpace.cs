/*
 * Edit rule for typing whitespace into the test script text tree. TryExecuteRule tries four
 * handlers in order: the comment helper, a pending parse at the start of a node, a value node with
 * the caret inside it, and general insertion. The first handler that returns true ends the rule;
 * if none does, the parser call is set to immediate. The general path does one of three things:
 * merges typed blanks into adjoining BlankNodes, splits a blank node at the caret, or inserts new
 * blank and NewLineNode chains built by CreateWhiteSpaceNodes. In each case it then sets target
 * and caret and requests deferred analysis.
 */
using System;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser.Rules
{
    internal class RuleInsertWhiteSpace : RulesBase
    {
        internal RuleInsertWhiteSpace(PLLRuleManager ruleManager)
            : base(ruleManager)
        {
        }

        public override void TryExecuteRule()
        {
            // A fresh RuleCommentHelper from the manager gets the first chance; if it handles
            // whitespace inside a comment, no other case runs.
            if (((RuleCommentHelper)RuleManager.CreateRule("RuleCommentHelper")).TryInsertWhiteSpaceIntoComment())
                return;
            if (TryPending())
                return;
            if (TryConst())
                return;
            if (TryAnywhere())
                return;

            // No case applied, so the text is reparsed at once.
            RuleContext.ParserCall = ParserCallMode.Immediate;
        }

        private bool TryPending()
        {
            // This case applies only when the caret is at the start of StartNode and a parse is
            // already pending.
            if (StartOffset > 0)
                return false;
            if (TestFrameworkRuleContext.ParserCall != ParserCallMode.Pending)
                return false;

            // Text that starts with a space and follows an unpaired '$' is appended to the
            // previous node's own text, keeping pending mode, with the caret at that node's old
            // length. Any other text still ends the rule, but with immediate parsing.
            if (InsertText.StartsWith(" ") && EndsWithEscapingChar(VisPrevNode.Text))
            {
                DoExchangeText(ParserCallMode.Pending, VisPrevNode, () =>
                {
                    int insertOffset = VisPrevNode.TextLength;
                    VisPrevNode.TEBase += InsertText;
                    SetTargetAndCaret(VisPrevNode, insertOffset, StartNode, 0);
                });
            }
            else
                SetParserModeAsImmediate();

            return true;
        }
        internal static bool EndsWithEscapingChar(string inputString)
        {
            if (string.IsNullOrEmpty(inputString))
                return false;
            // For "ab$$$" the trimmed length is 2 and 5-2=3 is odd, so the result is true. For
            // "ab$$" the difference is 2, so the result is false.
            int endIndex = inputString.TrimEnd(new[] { '$' }).Length;
            return (inputString.Length - endIndex) % 2 == 1;//modulous equal to 1 indicates that number of escape characters are odd
        }
        private bool TryConst()
        {
            // This case applies only to an insertion inside a node, not at its start.
            if (StartOffset == 0)
                return false;

            if (!(StartNode is ValueNode))
                return false;

            // Whitespace typed inside a value node changes that value's text, so the node is
            // reparsed immediately.
            RuleContext.ParserCall = ParserCallMode.Immediate;
            return true;
        }

        private bool TryAnywhere()
        {
            if (StartOffset == 0)
            {
                // The caret is at a node boundary. A blank before the caret takes priority over a
                // blank after it.
                if (VisPrevNode.IsBlank)
                    return InsertWhiteSpacesAfterBlank();
                if (StartNode.IsBlank)
                    return InsertWhiteSpacesBeforeBlank();

                // After an error node, the whitespace is left to an immediate reparse.
                if (StartNode.IsBlank == false && VisPrevNode is ErrorNode)
                {
                    RuleContext.ParserCall = ParserCallMode.Immediate;
                }
                else
                {
                    DoInsertNodes(ParserCallMode.DeferredAnalysis, () =>
                    {
                        // Neither side is blank. All typed blanks are kept in new nodes, which
                        // InsertNodes places relative to the target's start node.
                        PLINode newNodes = CreateWhiteSpaceNodes(InsertText, false, false);
                        InsertNodes(newNodes, RuleContext);

                        SetTargetAndCaret(newNodes, 0, StartNode, 0);
                    });
                }
            }
            else
            {
                // Inside a node only a blank node is handled. Returning false lets TryExecuteRule
                // fall back to immediate parsing.
                return StartNode.IsBlank &&
                       InsertWhiteSpacesIntoBlank();
            }
            return true;
        }

        private bool InsertWhiteSpacesAfterBlank()
        {
            // Leading blanks are merged into VisPrevNode, so CreateWhiteSpaceNodes skips them. For
            // "  \n " two blanks go to VisPrevNode, and the new chain is NewLineNode followed by a
            // one-blank node.
            var numberOfLeadingBlanks = GetLeadingBlanksCount(InsertText);
            InsertedNodes = CreateWhiteSpaceNodes(InsertText, true, false);
            // Null means the text held only blanks, all of them skipped, so the text is exchanged
            // into existing nodes and nothing is inserted.
            if (InsertedNodes == null)
            {
                DoExchangeText(ParserCallMode.DeferredAnalysis, ChangeNodeOrientation.Right, null);
            }
            else if (numberOfLeadingBlanks == 0)
            {
                DoInsertNodes_N(ParserCallMode.DeferredAnalysis, () =>
                {
                    VisPrevNode.InsertAfter(InsertedNodes, true, true);

                    SetTargetAndCaret(InsertedNodes, 0, StartNode, 0);
                });
            }
            else
            {
                DoInsertNodesAndMergeBorders_N(ParserCallMode.DeferredAnalysis, ChangeNodeOrientation.Right, () =>
                {
                    VisPrevNode.NumBlanks = (ushort)(VisPrevNode.NumBlanks + numberOfLeadingBlanks);

                    VisPrevNode.InsertAfter(InsertedNodes, true, true);

                    // The caret offset is VisPrevNode's new length minus the merged blanks, which
                    // is where the typed text begins.
                    SetTargetAndCaret(VisPrevNode, VisPrevNode.TextLength - numberOfLeadingBlanks, StartNode, 0);
                });
            }
            return true;
        }

        private bool InsertWhiteSpacesBeforeBlank()
        {
            if (StartNode.IsBlank == false)
                return false;

            // Mirror of InsertWhiteSpacesAfterBlank: trailing blanks are added to StartNode and
            // left out when building the new nodes.
            int numberOfTrailingBlanks = GetTrailingBlanksCount(InsertText);
            InsertedNodes = CreateWhiteSpaceNodes(InsertText, false, true);
            if (InsertedNodes == null)
            {
                DoExchangeText(ParserCallMode.DeferredAnalysis, ChangeNodeOrientation.Left, null);
            }
            else if (numberOfTrailingBlanks == 0)
            {
                DoInsertNodes_N(ParserCallMode.DeferredAnalysis, () =>
                {
                    StartNode.InsertBefore(InsertedNodes, true, true);

                    SetTargetAndCaret(InsertedNodes, 0, StartNode, 0);
                });
            }
            else
            {
                DoInsertNodesAndMergeBorders_N(ParserCallMode.DeferredAnalysis, ChangeNodeOrientation.Left, () =>
                {
                    StartNode.NumBlanks = (ushort)(StartNode.NumBlanks + numberOfTrailingBlanks);

                    StartNode.InsertBefore(InsertedNodes, true, true);

                    // The end caret sits after the blanks just added to StartNode.
                    SetTargetAndCaret(InsertedNodes, 0, StartNode, numberOfTrailingBlanks);
                });
            }
            return true;
        }
        private bool InsertWhiteSpacesIntoBlank()
        {
            if (StartNode.IsBlank == false)
                return false;

            if (StartOffset == 0)
                return false;

            // Pure blanks inside a blank node only lengthen it, through a text exchange.
            if (PLLogicHelper.HasOnlyBlanks(InsertText))
            {
                DoExchangeText(ParserCallMode.DeferredAnalysis, ChangeNodeOrientation.Left, null);
            }
            else
            {
                DoInsertNodesAndMergeBorders_N(ParserCallMode.DeferredAnalysis, ChangeNodeOrientation.Left, () =>
                {
                    // Splits StartNode at the caret. The new node named rightBlank is placed
                    // before StartNode and takes the StartOffset blanks; StartNode keeps the rest.
                    // Leading typed blanks join rightBlank, trailing ones join StartNode, and line
                    // breaks go between them. Example: a 5-blank node, caret 2, text " \n  " gives
                    // 3 blanks, a NewLineNode, then 5 blanks.
                    BlankNode rightBlank = new BlankNode(PLLogic, (ushort)StartOffset);
                    StartNode.InsertBefore(rightBlank, true, true);
                    StartNode.NumBlanks = (ushort)(StartNode.NumBlanks - StartOffset);

                    int numberOfLeadingBlanks = GetLeadingBlanksCount(InsertText);
                    rightBlank.NumBlanks = (ushort)(rightBlank.NumBlanks + numberOfLeadingBlanks);
                    InsertedNodes = CreateWhiteSpaceNodes(InsertText, true, true);
                    StartNode.InsertBefore(InsertedNodes, true, true);
                    int numberOfTrailingBlanks = GetTrailingBlanksCount(InsertText);
                    StartNode.NumBlanks = (ushort)(StartNode.NumBlanks + numberOfTrailingBlanks);
                    // The target starts in rightBlank at StartOffset, which is the end of its
                    // original blanks.
                    SetTargetAndCaret(rightBlank, StartOffset, StartNode, numberOfTrailingBlanks);
                });
            }
            return true;
        }

        private static void InsertNodes(PLINode newNodes, PLLRuleContext rContext)
        {
            // Null means the text produced no nodes, so nothing is inserted.
            if (newNodes == null)
                return;

            PLINode refNode = rContext.Target.StartNode;
            // At end of text there are three cases. After a LogicalRootNode the nodes become its
            // child. After an ordinary node they follow it. After END_VAR or END_STEP they are
            // added to the nearest LogicalRootNode ancestor, and if there is none, nothing is
            // inserted.
            if (refNode.IsEoT)
            {
                if (refNode.Previous is LogicalRootNode)
                {
                    refNode.Previous.AddChild(newNodes, true, true);
                    return;
                }
                if (!(refNode.Previous is EndVarNode || refNode.Previous is EndStepNode))
                {
                    refNode.Previous.InsertAfter(newNodes, true, true);
                    return;
                }

                PLINode parentNode = refNode.Previous;
                while (parentNode != null && !(parentNode is LogicalRootNode))
                    parentNode = parentNode.Parent;
                if (parentNode != null)
                {
                    parentNode.AddChild(newNodes, true, true);
                    return;
                }
            }
            else
            {
                // The && binds first. Before the first child of a non-root parent, or before a VAR
                // or STEP node, the nodes go before the parent, outside that block.
                if (refNode.Parent.FirstChild == refNode && !refNode.Parent.IsLogicalRoot ||
                    refNode is VarNode || refNode is StepNode)
                {
                    refNode.Parent.InsertBefore(newNodes, true, true);
                    return;
                }

                refNode.InsertBefore(newNodes, true, true);
            }
        }
    }
}
