using System;

namespace Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer
{
  /// <summary>
  /// Wrapper class for TreeNodes, used here to transport user defined
  /// TreeNodes through the AI-Interface.
  /// </summary>
  public class AITreeNode
  {
    /// <summary>
    /// Actual TreeNode.
    /// </summary>
    private Object m_TreeNode;

    /// <summary>
    /// Get or set actual tree node.
    /// </summary>
    public object TreeNode {
      get { return m_TreeNode; }
      set { m_TreeNode = value; }
    }

    /// <summary>
    /// The wrapped node is untyped here. It goes back to the tree control that produced it, for
    /// example through ExpandNode.
    /// </summary>
    public AITreeNode(Object node)
    {
      m_TreeNode = node;
    }
  }
}
