using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser.Rules
{
  /// <summary>
  /// Holds information related to changed range, caret position etc.
  /// </summary>
  internal class RuleContext : PLLRuleContext
  {
    /// <summary>
    /// Gets the add as child.
    /// </summary>
    /// <value>The add as child.</value>
    public PLINode AddAsChild { get; private set; } = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="RuleContext"/> class.
    ///</summary>
    /// <param name="insertText">The insert text.</param>
    /// <param name="crTarget">The change range to be target.</param>
    /// <param name="crCaret">The change range to be caret positioned.</param>
    /// <param name="isPlaceHolder">Is the platziholder.</param>
    public RuleContext(string insertText, ChangeRange crTarget,
        ChangeRange crCaret, bool isPlaceHolder = false)
        : base(insertText, crTarget, crCaret, isPlaceHolder)
    {
      InitAddAsChild();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RuleContext"/> class.
    /// </summary>
    /// <param name="crTarget">The target change range.</param>
    /// <param name="crMoveTarget">The caret change range.</param>
    /// <param name="isPlaceHolder">Is platzhalter.</param>
    public RuleContext(ChangeRange crTarget,
        ChangeRange crMoveTarget, bool isPlaceHolder = false)
        : base(crTarget, crMoveTarget, isPlaceHolder)
    {
      InitAddAsChild();
    }

    /// <summary>
    /// Initializes the add as child.
    /// </summary>
    private void InitAddAsChild()
    {
      // Without a target, AddAsChild stays null.
      if (Target == null) return;

      AddAsChild = (GetContextNodeOf(base.Target.StartNode, null));
      // When the context's first child is foldable, that child becomes the insertion parent
      // instead of the context itself.
      if (AddAsChild?.FirstChild != null && AddAsChild.FirstChild.IsFoldable)
      {
        AddAsChild = AddAsChild.FirstChild;
      }
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    protected override void Clear()
    {
      base.Clear();
      AddAsChild = null;
    }

    /// <summary>
    /// Clears the call.
    /// </summary>
    internal void ClearCall()
    {
      Clear();
    }

    /// <summary>
    /// Get context node  of a given node.
    /// </summary>
    /// <param name="startNode">The node of which context node is required.</param>
    /// <param name="endNode">If  context node is 
    /// required of a given range then this marks the end of range</param>
    /// <returns> Context node  of provided node , if it is not present then it returns null. </returns>
    protected override PLINode GetContextNodeOf(PLINode startNode, PLINode endNode)
    {
      if (startNode == null)
      {
        return null;
      }

      BaseNode startBaseNode = GetContextBaseNode(startNode);
      if (startBaseNode == null)
      {
        return null;
      }

      BaseNode NodeContext = startBaseNode.Context;

      // A single node, or no end node, needs no common-ancestor search.
      if (endNode == null || startNode == endNode)
      {
        return NodeContext;
      }

      BaseNode endBaseNode = GetContextBaseNode(endNode);
      if (endBaseNode == null)
      {
        return null;
      }
      BaseNode EndNodeContext = endBaseNode.Context;

      // The context on the deeper side climbs to its parent's context until both match. When
      // levels are equal and above 1, both sides climb together.
      int startNodeLevel = ((PLINode)NodeContext).GetLevelOfNode();
      int endNodeLevel = ((PLINode)EndNodeContext).GetLevelOfNode();


      // If a parent is not a BaseNode, that side does not move on that pass.
      while (EndNodeContext != NodeContext)
      {
        BaseNode previousNodeContext = NodeContext;
        BaseNode previousEndNodeContext = EndNodeContext;
        if (startNodeLevel < endNodeLevel)
        {
          endBaseNode = (((PLINode)EndNodeContext).Parent as BaseNode);
          if (endBaseNode != null)
          {
            EndNodeContext = endBaseNode.Context;
            endNodeLevel = ((PLINode)EndNodeContext).GetLevelOfNode();
          }
        }
        else if (startNodeLevel > endNodeLevel)
        {
          startBaseNode = ((PLINode)NodeContext).Parent as BaseNode;
          if (startBaseNode != null)
          {
            NodeContext = startBaseNode.Context;
            startNodeLevel = ((PLINode)NodeContext).GetLevelOfNode();
          }
        }
        else if (startNodeLevel > 1 || endNodeLevel > 1)
        {
          startBaseNode = ((PLINode)NodeContext).Parent as BaseNode;
          if (startBaseNode != null)
          {
            NodeContext = startBaseNode.Context;
            startNodeLevel = ((PLINode)NodeContext).GetLevelOfNode();
          }

          endBaseNode = ((PLINode)EndNodeContext).Parent as BaseNode;
          if (endBaseNode != null)
          {
            EndNodeContext = endBaseNode.Context;
            endNodeLevel = ((PLINode)EndNodeContext).GetLevelOfNode();
          }
        }

        // Neither side can climb any further, so there is no common context.
        if (previousNodeContext == NodeContext && previousEndNodeContext == EndNodeContext)
        {
          return null;
        }
      }

      return NodeContext;
    }

    /// <summary>
    /// Gets the context base node of node.
    /// </summary>
    /// <param name="referredNode">The referred node.</param>
    /// <returns>Base node which is context node</returns>
    private BaseNode GetContextBaseNode(PLINode referredNode)
    {
      if (referredNode == null)
      {
        return null;
      }

      // The end-of-text marker has no context of its own, so the node before it is used instead.
      if (referredNode.IsEoT)
      {
        referredNode = referredNode.Previous;
      }

      if (referredNode.IsRoot)
      {
        // The root maps to its first child, so a caret at the root still resolves to a block.
        return referredNode.FirstChild as BaseNode;
      }

      return referredNode as BaseNode;
    }

  }
}
