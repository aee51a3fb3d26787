using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer
{
  /// <summary>
  /// Locates a control class by its assembly, given either by name or as a loaded Assembly,
  /// together with the class name.
  /// </summary>
  public class LaunchInfo
  {
    /// <summary>
    /// Name des Assembly welches die Klasse enthaelt.
    /// </summary>
    public String AssemblyName;

    /// <summary>
    /// Assembly welches die Klasse enthaelt.
    /// </summary>
    public System.Reflection.Assembly Assembly;

    /// <summary>
    /// Name des Klasse
    /// </summary>
    public String ClassName;
  }

  /// <summary>
  /// Describes one viewer: a display name plus the classes for the details control, the tree and
  /// the list. Supplied by IViewerInfoCollection and passed to IDifferenceViewer.Show.
  /// </summary>
  public class ViewerInfo
  {
    /// <summary>
    /// Anzeigename für den Anwender
    /// </summary>
    public String Name;

    /// <summary>
    /// Klasse die von Control abgeleitet ist zur Darstellung bereichsspezieller Details
    /// </summary>
    public LaunchInfo ControlClass;

    /// <summary>
    /// Klasse die von Control abgeleitet ist zur Anzeige des Unterschiede-Baums
    /// </summary>
    public LaunchInfo TreeClass;

    /// <summary>
    /// Klasse die von Control abgeleitet ist zur Anzeige der Objektliste
    /// </summary>
    public LaunchInfo ListClass;
  }

  /// <summary>
  /// Event data for Events in controls inheriting from IDifferenceTreeControl.
  /// </summary>
  public class TreeNodeSelectionEventArgs : EventArgs
  {
    /// <summary>
    /// New selection.
    /// </summary>
    private DifferenceTreeItem m_NewItem;

    /// <summary>
    /// New Selection.
    /// </summary>
    public DifferenceTreeItem NewSelection {
      get { return m_NewItem; }
    }

    /// <summary>
    /// Constructor for TreeNodeSelectionEventArgs.
    /// </summary>
    public TreeNodeSelectionEventArgs(DifferenceTreeItem newSelection)
    {
      m_NewItem = newSelection;
    }
  }

  /// <summary>
  /// Event data requesting additional information to a specified node
  /// </summary>
  public class TreeNodeExpandInfoEventArgs : EventArgs
  {
    /// <summary>
    /// path of items to the child node
    /// </summary>
    private IList<DifferenceTreeNodeAttributes> m_ChildAttrs;

    /// <summary>
    /// Node to request additional information for.
    /// </summary>
    private DifferenceTreeItem m_Node;

    /// <summary>
    /// Node to request additional information for.
    /// </summary>
    public DifferenceTreeItem Node {
      get { return m_Node; }
    }

    /// <summary>
    /// resulting information for the node
    /// </summary>
    public IList<DifferenceTreeNodeAttributes> ChildAttrs
    {
      get { return m_ChildAttrs; }
      set { m_ChildAttrs = value; }
    }

    /// <summary>
    /// ChildAttrs stays null unless a handler of the event sets it, so a null value after raising
    /// means no child information was supplied.
    /// </summary>
    public TreeNodeExpandInfoEventArgs(DifferenceTreeItem node)
    {
      m_ChildAttrs = null;
      m_Node = node;
    }
  }
}
