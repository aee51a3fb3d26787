using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
    /// <summary>
    /// Concrete type of CompLstCxtCondition to check whether a node is directly right of another node.
    /// </summary>
    internal class CompLstCxtMatch_IsDirectlyRightOf<T> : CompLstCxtCondition<T> where T : PLINode
    {
        protected override void InitializeSearch()
        {
            this.SearchStart = EnSearchStart.WithCurrent;
            this.SearchStep = EnSearchStep.One;
            // Checks the node itself, then steps once to the previous non-whitespace node, so
            // whitespace between the two is allowed.
            this.SearchStepNextNode = () => this.NodeToCheck.PrevNonWhitespaceEdit;
        }
    }
}
