// Stand-in for the engineering platform's text editor framework (outside host): members the system test parts call.
namespace Siemens.Automation.CommonServices.TextEditor.Tree
{
    public partial class PLINode
    {
        /// <summary>The nearest ancestor of the given type, or null.</summary>
        public PLINode GetParentOf(System.Type nodeType)
        {
            var node = Parent;
            while (node != null && !nodeType.IsInstanceOfType(node))
            {
                node = node.Parent;
            }

            return node;
        }
    }
}

namespace Siemens.Automation.CommonServices.TextEditor
{
    public partial class ChangeRange
    {
        /// <summary>An empty range at a position: the node and the offset in it.</summary>
        public ChangeRange(IPLINode contextEndNode, int contextEndOffset)
            : this(contextEndNode, contextEndOffset, ChangeNodeOrientation.Left, contextEndNode, contextEndOffset, ChangeNodeOrientation.Right, ChangeNodeGranularity.Node) { }
    }
}

namespace Siemens.Automation.CommonServices.TextEditor.PLLogic
{
    using Siemens.Automation.CommonServices.TextEditor.Tree;

    public partial class PLLRuleContext
    {
        /// <summary>The last node of the context range.</summary>
        public PLINode ContextEndNode { get { return ContextRange?.EndNode; } }

        /// <summary>The target becomes an empty range at the start of the node.</summary>
        public void SetTarget(PLINode node) { SetTarget(node, 0, node, 0); }
    }
}
