using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;

namespace Siemens.Welrator.Testsuite.Common.NodeCreator
{
  /// <summary>
  /// Helper class containing utility functions for the node classes.
  /// </summary>
  public class NodeUtility
  {
    /// <summary>
    /// Get a <see cref="ValueNode"/> adjacent to a given node.
    /// </summary>
    /// <param name="node">base node</param>
    /// <returns>the adjacent <see cref="ValueNode"/></returns>
    public ValueNode GetAssignedValue(IPLINode node)
    {
      if (node == null)
      {
        return null;
      }

      // Types are tried in a fixed order: number, bool, time format, then char, wchar, string,
      // wstring. A match for an earlier type returns before later types are tried, so reordering
      // these checks changes the result when several kinds follow the node.
      IPLINode numberNode = node.GetNextSibOf(typeof(NumberNode));
      if (numberNode != null)
      {
        return numberNode as ValueNode;
      }

      IPLINode boolNode = node.GetNextSibOf(typeof(BoolNode));
      if (boolNode != null)
      {
        return boolNode as ValueNode;
      }

      IPLINode timeFormatNode = node.GetNextSibOf(typeof(TimeFormatNode));
      if (timeFormatNode != null)
      {
        return timeFormatNode as ValueNode;
      }

      // This returns null when none of the seven value types is found.
      return GetAssignedValueForCharAndString(node);
    }

    private ValueNode GetAssignedValueForCharAndString(IPLINode node)
    {
      IPLINode charNode = node.GetNextSibOf(typeof(CharNode));
      if (charNode != null)
      {
        return charNode as ValueNode;
      }

      IPLINode wcharNode = node.GetNextSibOf(typeof(WCharNode));
      if (wcharNode != null)
      {
        return wcharNode as ValueNode;
      }

      IPLINode stringNode = node.GetNextSibOf(typeof(StringNode));
      if (stringNode != null)
      {
        return stringNode as ValueNode;
      }

      IPLINode wstringNode = node.GetNextSibOf(typeof(WStringNode));
      if (wstringNode != null)
      {
        return wstringNode as ValueNode;
      }

      return null;
    }

    /// <summary>
    /// Get the first adjacent <see cref="ValueNode"/> node to a given tree node by skipping any whitespace node in between
    /// </summary>
    /// <param name="node">the base node</param>
    /// <returns>the first <see cref="ValueNode"/></returns>
    public ValueNode GetValueNode(PLINode node)
    {
      ValueNode literalValueNode = null;

      // Unlike GetAssignedValue, this takes the nearest sibling of any ValueNode type and passes
      // over non-value nodes as well as whitespace. A null node, or running out of siblings,
      // yields null.
      PLINode nextSibling = node?.NextNonWhitespaceSib;

      while (nextSibling != null)
      {
        if (nextSibling is ValueNode)
        {
          literalValueNode = nextSibling as ValueNode;
          break;
        }
        else
        {
          nextSibling = nextSibling.NextNonWhitespaceSib;
        }
      }
      return literalValueNode;
    }
  }
}
