using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.SymbolNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    /// <summary>
    /// This context checks whether the Cursor is within AccessStructure.
    /// </summary>
    /// <remarks>
    /// A valid AccessStructure begins with an IdentifierNode followed by a DotNode and may contain other nodes.
    /// </remarks>
    internal class ChildMemberContext : BaseMemberContext
    {
        internal ChildMemberContext(SystemTestLogic editorLogic, ChangeRange crRange, ISemanticDataProvider targetDataProvider, bool byTimer)
            : base(editorLogic, crRange, targetDataProvider, byTimer)
        {
        }


        protected override CompLstCxtCondition InitializeMatchCondition()
        {
            bool condition = false;
            // The base call finds DotNode first. Only then is an identifier looked for directly
            // left of the dot, whitespace skipped; it becomes the prefix of IntellisenseText.
            if (base.InitializeMatchCondition().Matches)
            {
                var res = this.CreateCondition<CompLstCxtMatch_IsDirectlyRightOf<IdentifierNode>>(this.DotNode);
                this.AssociatedOpdAccessNode = res.MatchingNode;
                condition = this.AssociatedOpdAccessNode != null;
            }

            return CompLstCxtCondition.Combined(condition);
        }
    }
}
