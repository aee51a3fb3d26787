using System;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer
{
  /// <summary>
  /// Attribute Information describing the status and the properties of an object in detail.
  /// </summary>
  public struct DifferenceAttributes
  {
    /// <summary>
    /// Name of Attribute, e.g. Type, Runtime, ...
    /// </summary>
    public String AttrName;

    /// <summary>
    /// Value of this attribute in the first object.
    /// </summary>
    public String ValueA;

    /// <summary>
    /// Value of this attribute in the second object.
    /// </summary>
    public String ValueB;

    /// <summary>
    /// Icon of uncertain usage.
    /// </summary>
    public AIIcon Icon;

    /// <summary>
    /// Status of Attribute, see enum.
    /// </summary>
    public DifferenceStatus Status;
  }

  /// <summary>
  /// Attribute Information to be displayed in the difference checker tree.
  /// </summary>
  public struct DifferenceTreeNodeAttributes
  {
    /// <summary>
    /// Name of a Node in the difference tree.
    /// </summary>
    public String ObjectName;

    /// <summary>
    /// Type of an Object the Node represents.
    /// </summary>
    public String ObjectTypeName;

    /// <summary>
    /// Icon representing the object type.
    /// </summary>
    public AIIcon Icon;

    /// <summary>
    /// Status of Object, see enum.
    /// </summary>
    public DifferenceStatus Status;

    /// <summary>
    /// Index of Object in Automation
    /// </summary>
    public Int32 Index;

    /// <summary>
    /// State of Checkbox on this Object.
    /// </summary>
    public CheckBoxState CheckBoxState;

    /// <summary>
    /// True if the element has subnodes (aka ">" sign), thus expandable in the tree.
    /// </summary>
    public bool HasSubnodes;
  }
}
