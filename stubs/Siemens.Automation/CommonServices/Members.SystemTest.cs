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
