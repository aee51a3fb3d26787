using System;
using System.Collections.Generic;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer
{
  /// <summary>
  /// Interface for the control that is target of the launch info in the
  /// viewer info argument of IDifferenceViewer
  /// </summary>
  public interface IDifferenceViewerControl
  {
    /// <summary>
    /// returns false if difference viewer detected differences
    /// </summary>
    Boolean Identical { get; }

    /// <summary>
    /// Returns a control, that can be seen by the user.
    /// </summary>
    System.Windows.Forms.Control Control { get; }

    /// <summary>
    /// Set info on launched items.
    /// </summary>
    ViewerInfo ViewerInfo
    {
      // Write-only, so this interface cannot read back which tree and list classes the control was
      // given.
      set;
    }

    /// <summary>
    /// event that is called whenever the selection changes in the menu.
    /// </summary>
    event EventHandler<TreeNodeSelectionEventArgs> TreeSelectionChanged;

    /// <summary>
    /// event that is called whenever the user needs additional information about ListControl.
    /// </summary>
    event EventHandler<TreeNodeExpandInfoEventArgs> RequestTreeExpandInfo;

    /// <summary>
    /// Raised when the control closes, with plain EventArgs.
    /// </summary>
    event EventHandler Closing;

    /// <summary>
    /// access to the control for the tree view
    /// </summary>
    System.Windows.Forms.Control TreeControl { get; }

    /// <summary>
    /// access to the control for the list view
    /// </summary>
    System.Windows.Forms.Control ListControl { get; }

    /// <summary>
    /// call for the list control to display the new tree item in the list control
    /// </summary>
    void DisplayNodeInList(IAutomationWorkingContext workingContext, DifferenceTreeItem actItem, IList<DifferenceAttributes> diffAttrs, IList<DifferenceTreeNodeAttributes> diffNodeAttrs);

    /// <summary>
    /// Return the tree node representing the current node
    /// </summary>
    /// <returns>selected Tree Node</returns>
    DifferenceTreeItem GetTreeSelection();

    /// <summary>
    /// Insert a new tree node as root node
    /// </summary>
    /// <returns>inserted Tree Node</returns>
    AITreeNode InsertRootNode(IAutomationWorkingContext workingContext, DifferenceTreeNodeAttributes diffAttr);

    /// <summary>
    /// Expand the tree node following the informations provided in the argument "path" including scroll.
    /// </summary>
    void ShowTreeNode(IList<DifferenceTreeItem> path);

    /// <summary>
    /// Fills in children below a node that this control returned earlier, for example from
    /// InsertRootNode.
    /// </summary>
    void ExpandTreeNode(AITreeNode node);

    /// <summary>
    /// Settings in der Controldatei ablegen
    /// </summary>
    void SaveSettings();
  }
}
