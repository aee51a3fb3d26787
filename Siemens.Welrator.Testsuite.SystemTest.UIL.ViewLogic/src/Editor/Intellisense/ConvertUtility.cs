/*
 * Turns a node's display name, access level and type information into the short text labels shown
 * for completion list entries, as the DataAccess constructor that takes an INode does. Each Map
 * method switches on an enum and returns a constant, a localized string, or the result of a
 * private helper that casts the node type to a narrower interface. Values the switches do not
 * cover yield an empty string.
 */
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using StringResources = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense
{
  class ConvertUtility
  {
    private const string c_RD = "RD";

    private const string c_WR = "WR";

    private const string c_RDWR = "RD/WR";

    private const string c_ArrayOf = "Array of";

    internal string MapDisplayName(string readerName)
    {
      // Wraps the name in double quotes, so Motor becomes "Motor"; a null name concatenates as
      // empty and gives just the two quotes.
      return "\"" + readerName + "\"";
    }

    /// <summary>
    /// Only Read, CurrentReadWrite and CurrentWrite get a label; every other access level maps to
    /// an empty string.
    /// </summary>
    internal string MapAccessLevel(AccessLevel accessLevel)
    {
      switch (accessLevel)
      {
        case AccessLevel.Read:
          return c_RD;
        case AccessLevel.CurrentReadWrite:
          return c_RDWR;
        case AccessLevel.CurrentWrite:
          return c_WR;
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Containers get fixed labels, instance DBs and their variables name the DB they belong to,
    /// and block variables and tag kinds describe their value type through GetDataType.
    /// </summary>
    internal string MapDataType(INodeType nodeType)
    {
      switch (nodeType.ObjectType)
      {
        case ObjectType.ServerInterface:
          return StringResources.Editor.Intellisense_ServerInterface;
        case ObjectType.GlobalDb:
          return StringResources.Editor.Intellisense_GlobalDB;
        case ObjectType.InstanceDb:
          return GetInstanseDBDataType(nodeType);
        case ObjectType.InstanceDbVariable:
          return GetInstanceDbVariable(nodeType);
        case ObjectType.Object:
        case ObjectType.Folder:
          return StringResources.Editor.Intellisense_Composite;
        case ObjectType.Section:
          return StringResources.Editor.Intellisense_Section;
        case ObjectType.BlockVariable:
        case ObjectType.TagInputs:
        case ObjectType.TagOutputs:
        case ObjectType.TagMemory:
          return GetDataType(nodeType);
        default:
          return string.Empty;
      }
    }

    private string GetInstanceDbVariable(INodeType nodeType)
    {
      // If the node type is not an IInstanceDbType the cast yields null, and the label ends in an
      // empty pair of quotes.
      var dbVar = nodeType as IInstanceDbType;
      return StringResources.Editor.Intellisense_InstanceOf + " \"" + dbVar?.InstanceDbName + "\"";
    }

    internal string MapTagType(INodeType nodeType)
    {
      switch (nodeType.ObjectType)
      {
        case ObjectType.TagInputs:
          return StringResources.Editor.Intellisense_Input;
        case ObjectType.TagOutputs:
          return StringResources.Editor.Intellisense_Output;
        case ObjectType.TagMemory:
          return StringResources.Editor.Intellisense_Memory;
        default:
          return string.Empty;
      }
    }

    private string GetDataType(INodeType nodeType)
    {
      // Arrays of structures are labelled composite; other arrays quote the element type, which is
      // empty when the cast to ISimpleArrayType fails.
      if (nodeType.DataType == Siemens.Welrator.Testsuite.Common.Resources.DataType.DataType.Array)
      {
        var arrayTypeDefinition = nodeType as ISimpleArrayType;
        if (arrayTypeDefinition != null && arrayTypeDefinition.ArrayDataType == Siemens.Welrator.Testsuite.Common.Resources.DataType.DataType.Structure)
        {
          return c_ArrayOf + " \"" + StringResources.Editor.Intellisense_Composite + "\"";
        }

        return c_ArrayOf + " \"" + arrayTypeDefinition?.ArrayDataType + "\"";
      }

      if (nodeType.DataType == Siemens.Welrator.Testsuite.Common.Resources.DataType.DataType.Structure)
      {
        return StringResources.Editor.Intellisense_Composite;
      }

      // Any other data type is shown as its enum member name.
      return nodeType.DataType.ToString();
    }

    private string GetInstanseDBDataType(INodeType nodeType)
    {
      // A node type that is not an IInstanceDb leaves the name empty between the quotes.
      var instanceDb = nodeType as IInstanceDb;

      return StringResources.Editor.Intellisense_InstanceDBOf + " \"" + instanceDb?.InstanceDbName + "\"";
    }
  }
}
