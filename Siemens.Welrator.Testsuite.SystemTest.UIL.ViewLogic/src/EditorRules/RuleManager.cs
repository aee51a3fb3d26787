using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.EditorRules
{
    /// <summary>
    /// The rule manager of the system test editor (Configurator creates it). Besides the edits the
    /// platform's rules carry out, it comments lines in and out for ChangeAction.ExecuteComment.
    /// </summary>
    internal class RuleManager : PLLRuleManager
    {
        private const string c_LineComment = "//";

        internal RuleManager(IPLLogic plLogic)
            : base(plLogic)
        {
        }

        /// <summary>
        /// Puts "//" in front of each line the context's target touches (commentIn), or takes the
        /// leading "//" off them; the parser then runs over the changed text.
        /// </summary>
        internal void TryComment(PLLRuleContext context, bool commentIn)
        {
            StoreContext(context);
            var rule = new RulesBase(this);
            rule.DoCommentAction(ParserCallMode.CallParser, rule.StartNode, rule.EndNode, () =>
            {
                PLINode first = rule.StartNode.VisibleLineStart, last = rule.EndNode.LineEnd;
                foreach (PLINode lineStart in LineStarts(first, last))
                {
                    PLINode token = lineStart;
                    while (token != null && token.IsBlank && !token.IsLineEnd)
                    {
                        token = token.EditNext;
                    }

                    if (token == null || token.IsLineEnd)
                    {
                        continue;
                    }

                    if (commentIn)
                    {
                        token.TEBase = c_LineComment + token.Text;
                    }
                    else if (token.Text.StartsWith(c_LineComment))
                    {
                        token.TEBase = token.Text.Substring(c_LineComment.Length);
                    }
                }
            });
        }

        /// <summary>The first leaf of each line from the first line's start to the last line end.</summary>
        private static System.Collections.Generic.IEnumerable<PLINode> LineStarts(PLINode first, PLINode last)
        {
            for (PLINode node = first; node != null; node = node.LineEnd?.EditNext)
            {
                yield return node;
                if (node.LineEnd == null || node.LineEnd == last)
                {
                    yield break;
                }
            }
        }
    }
}
