using System;

namespace Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer
{
  /// <summary>
  /// Identifies a difference tree node by its Index alone. Items with equal indices are equal and
  /// hash alike, so they can serve as dictionary or set keys.
  /// </summary>
  public class DifferenceTreeItem
  {
    int m_Index;

    public int Index {
      get { return m_Index; }
    }

    /// <summary>
    /// Create an invalid constructor item.
    /// </summary>
    public DifferenceTreeItem()
    {
      // -1 marks an item that refers to no node.
      m_Index = -1;
    }

    /// <summary>
    /// Create a new Difference Tree Item from index.
    /// </summary>
    /// <param name="index">Valid Index into DifferenceTreeNodeAttributes</param>
    public DifferenceTreeItem(int index)
    {
      m_Index = index;
    }

    /// <summary>
    /// Create a new Difference Tree Item from a DifferenceTreeNodeAttributes value.
    /// </summary>
    /// <param name="attr">a DifferenceTreeNodeAttributes value</param>
    public DifferenceTreeItem(DifferenceTreeNodeAttributes attr)
    {
      // Only Index is taken from the attributes; name, status and the other fields are not kept.
      m_Index = attr.Index;
    }

    /// <summary>
    /// Compare two DifferenceTreeItems (based on Index-Property).
    /// </summary>
    public override bool Equals(object obj)
    {
      DifferenceTreeItem other = obj as DifferenceTreeItem;
      return other != null && Index == other.Index;
    }

    /// <summary>
    /// Get HashCode of DifferenceTreeItem.
    /// </summary>
    public override int GetHashCode()
    {
      return m_Index.GetHashCode();
    }
  }
}
