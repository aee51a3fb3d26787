/*
 * Declares a rule class with no behaviour of its own: its constructor only passes the given rule
 * manager on to the RulesBase constructor.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser.Rules
{
    using Siemens.Automation.CommonServices.TextEditor;
    using Siemens.Automation.CommonServices.TextEditor.Tree;
    using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;

    internal class Rule10_CloseMemberCall : RulesBase
    {
        internal Rule10_CloseMemberCall(Siemens.Automation.CommonServices.TextEditor.PLLogic.PLLRuleManager ruleManager)
            : base(ruleManager)
        {
        }
    }
}
