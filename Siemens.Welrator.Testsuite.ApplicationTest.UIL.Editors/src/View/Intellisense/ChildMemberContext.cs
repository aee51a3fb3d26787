/*
 * Narrows the member context to a dot preceded by an identifier. After the base finds the dot, a
 * second search starting from the dot stores that identifier as AssociatedOpdAccessNode, which
 * then supplies the prefix of the completion text.
 */
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal class ChildMemberContext : BaseMemberContext
    {
        internal ChildMemberContext(ApplicationTestLogic editorLogic, ChangeRange crRange, ITargetDataProvider targetDataProvider, bool byTimer) : 
            base(editorLogic, crRange, targetDataProvider, byTimer)
        { }

		protected override CompLstCxtCondition InitializeMatchCondition()
		{
            bool isAssociatedOpdAccessNode = false;
			// The base call must run first because it sets DotNode, where the identifier search
			// starts.
			if (base.InitializeMatchCondition().Matches)
			{
                var conditionAssociatedOpdAccessNode = CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<IdentifierNode>>(DotNode);
                AssociatedOpdAccessNode = conditionAssociatedOpdAccessNode.MatchingNode;
                isAssociatedOpdAccessNode = AssociatedOpdAccessNode is not null;
			}
			// Matches only when both the dot and the identifier were found.
			return CompLstCxtCondition.Combined(isAssociatedOpdAccessNode);
		}
	}
}
