using System.Linq;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
  /// <summary>
  /// Contains all informations for an element in the completion list.
  /// </summary>
  class DataAccess : IDataAccess
  {
    /// <summary>
    /// Returns the name of the completion list item.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Returns the type of the completion list item.
    /// </summary>
    public string DataType { get; }

    /// <summary>
    /// Returns the access level of the completion list item.
    /// </summary>
    public string AccessLevel { get; }

    /// <summary>
    /// Returns the tag type of the completion list item.
    /// </summary>
    public string TagType { get; }

    /// <summary>
    /// Returns the comment of the completion list item.
    /// </summary>
    public string Comment { get; }

    /// <summary>
    /// Returns the display name of the completion list item.
    /// </summary>
    public string DisplayName { get; }

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    /// <param name="name">The name of the Intellisense item.</param>
    /// <param name="type">The data type of the Intellisense item.</param>
    /// <param name="comment">The comment of the Intellisense item.</param>
    internal DataAccess(string name, string type, string comment)
    {
      // These constructors leave AccessLevel empty and TagType null; only the INode constructor
      // sets TagType.
      Name = name;
      DataType = type;
      AccessLevel = string.Empty;
      Comment = comment;
      // Without an explicit display name, the name is shown.
      DisplayName = name;
    }

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    /// <param name="name">The name of the Intellisense item.</param>
    /// <param name="type">The data type of the Intellisense item.</param>
    /// <param name="comment">The comment of the Intellisense item.</param>
    /// <param name="displayName">The displayName for this Intellisense item.</param>
    internal DataAccess(string name, string type, string comment, string displayName)
    {
      Name = name;
      DataType = type;
      AccessLevel = string.Empty;
      Comment = comment;
      DisplayName = displayName;
    }

    /// <summary>
    /// Name is the node id, while DisplayName is the node's display name in double quotes: Motor
    /// becomes "Motor".
    /// </summary>
    internal DataAccess(INode node)
    {
      ConvertUtility convert = new ConvertUtility();
      Name = node.NodeId;
      DisplayName = convert.MapDisplayName(node.DisplayName);
      DataType = convert.MapDataType(node.NodeType);
      AccessLevel = convert.MapAccessLevel(node.AccessLevel);
      // The first description becomes the comment, or null when there is none. Descriptions itself
      // must not be null.
      Comment = node.Descriptions.FirstOrDefault()?.Description;
      TagType = convert.MapTagType(node.NodeType);
    }
  }
}
