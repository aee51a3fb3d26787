using System;
using System.Collections.Generic;

namespace Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer
{
    /// <summary>
    /// Signature that needs to be implemented by the control
    /// to display the difference tree.
    /// </summary>
    public interface IDifferenceTreeControl
    {
        /// <summary>
        /// DifferenceViewer implements its functionality through events
        /// with the SelectionChanged Signature
        /// </summary>
        event EventHandler<TreeNodeSelectionEventArgs> SelectionChanged;

        /// <summary>
        /// The handler reports a node's children by setting ChildAttrs on the event arguments.
        /// </summary>
        event EventHandler<TreeNodeExpandInfoEventArgs> RequestExpandInfo;

        /// <summary>
        /// The control itself.
        /// </summary>
        System.Windows.Forms.Control Control { get;  }

        /// <summary>
        /// Return the tree node representing the current node
        /// </summary>
        /// <returns>selected Tree Node</returns>
        DifferenceTreeItem GetSelection();

        /// <summary>
        /// Insert a new tree node as root node
        /// </summary>
        AITreeNode InsertRootNode(DifferenceTreeNodeAttributes diffAttr);

        /// <summary>
        /// Expand the tree node following the informations provided in the argument "path" including scroll.
        /// </summary>
        void ShowNode(IList<DifferenceTreeItem> path);

        /// <summary>
        /// expands the node with additional information
        /// </summary>
        void ExpandNode(AITreeNode node);

        /// <summary>
        /// Stores this control's own settings.
        /// </summary>
        void SaveSettings();
    }
}
