/*
 * Exposes the properties of a variable-root domain object by mapping each property name to a
 * factory that builds a property adapter on demand. GetNames lists the keys of a static
 * dictionary. CreateAdapter looks the name up there first and falls back to CreateTargetAdapter
 * when that lookup yields null. Factories read from the owner itself, from the statement object
 * linked to it, or from the property container of its linked type object. Several entries wrap
 * their adapter in PropertyAdapterProtectionBridge. Some entries alias another name through the
 * container indexer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  sealed class PropertyContainerVariableRoot: PropertyContainerDomain<IVariable> 
  {
    public PropertyContainerVariableRoot(IVariable varRoot) : base(varRoot) { }

    /// <summary>
    /// Only the dictionary keys are enumerated, so names served solely through CreateTargetAdapter
    /// do not appear in this list.
    /// </summary>
    protected override IEnumerable<string> GetNames ()
    {
      return s_Adapters.Keys ;
    }

    protected override IPropertyAdapter CreateAdapter (string name)
    {
      // The dictionary factory wins when it produces an adapter. A null result, for an unknown
      // name or a factory returning null, falls through to the target adapter.
      return this.CreateAdapter (s_Adapters, name, this) ?? CreateTargetAdapter (name) ;
    }

    #region property adapter creation methods for VariableRoot

    /// <summary>
    /// The statement is the object linked to the owner under link 26501. Location, size, task and
    /// position adapters bind to it rather than to the owner.
    /// </summary>
    private IDomainObject GetStatement ()
    {
      return Owner.GetLinkedObject (26501);
    }

    private IPropertyAdapter GetStatementTypeAdapter (string name)
    {
      string LocStatementType = string.Empty ;
      // Only statement type ids 38 and 39 map to a localized text. Any other id leaves
      // LocStatementType empty, so the constant adapter then reports an empty string.
      switch (GetStatement ().GetObjectType ().Id)
      {
        case 38:
          LocStatementType = PropertyResource.GetString ("StatementTypeFbInvocation").ToString () ;
          break ;
        case 39:
          LocStatementType = PropertyResource.GetString ("StatementTypeFcInvocation").ToString () ;
          break ;
      }
      // The value is computed once, here, and fixed in a constant adapter. A later change of
      // statement type needs a new adapter.
      return new PropertyAdapterConstant (name, Owner, typeof (string), LocStatementType) ;
    }

    private IPropertyAdapter GetNameAdapter (string name, string undoTextId)
    {
      // An adapter from the target container takes precedence. Only without one is a string domain
      // adapter built on attribute 1 of the owner.
      var adapterFromTargetContainer = GetAdapterFromTargetContainer(name) ;

      var adapter = adapterFromTargetContainer ?? new PropertyAdapterDomain(name, Owner
                                                                             , 1, typeof (string)
                                                                             , undoTextId) ;

      // Whichever adapter was chosen is wrapped in a protection bridge tied to the owner's
      // representative. "ControlFlow.ProgramReadOnly" reaches here with a null undo text id.
      return new PropertyAdapterProtectionBridge (name, Owner.GetRepresentative (), "...", adapter) ;
    }

    private IPropertyAdapter GetCommentAdapter (string name)
    {
      // The fallback comment adapter records its changes under the "UndoComment" undo text.
      return GetAdapterFromTargetContainer (name) ?? new PropertyAdapterComment (name, Owner, undoTextId: "UndoComment");
    }

    /// <summary>
    /// This method is static and takes the container explicitly, so the method group matches the
    /// (name, ctr) factory signature used in the dictionary. It returns the property of the same
    /// name from the container of the type object linked under 25502. It returns null when that
    /// object offers no IPropertyContainer.
    /// </summary>
    private static IPropertyAdapter GetTypeAdapter (string name, PropertyContainerVariableRoot container)
    {
      IDomainObject typeOb = container.Owner.GetLinkedObject (25502) ;
      IPropertyContainer typeCtr = Tools.GetService <IPropertyContainer>(typeOb) ;
      if (typeCtr == null)
        return null ;
      // The name passed in need not match the caller's key. For example, "ControlFlow.Statement"
      // and "ControlFlow.ProgramType" both ask the type for "FunctionCharts.Name".
      return typeCtr[name] ;
    }

    #endregion

    #region static fields

    /// <summary>
    /// Each factory runs per lookup with the requested name and this container. Entries that index
    /// ctr with "FunctionCharts.Name" (core Name, VariableOperand, Program) go back through the
    /// container, so all of them share the name adapter. "CommentInstanceOrType" pairs the owner's
    /// comment with the type's "FunctionCharts.BlockTypeComment". "Layout" and "Icon" prefer the
    /// target container. Location and Size use attributes 18 and 19 of the statement, not of the
    /// owner.
    /// </summary>
    private static readonly AdapterDictionary <PropertyContainerVariableRoot> s_Adapters = new AdapterDictionary <PropertyContainerVariableRoot>
    {
      { "Siemens.Automation.ObjectFrame.ICoreAttributes.Name"
        , (name, ctr) => ctr["FunctionCharts.Name"]},

      { "FunctionCharts.Name"
        , (name, ctr) => ctr.GetNameAdapter(name, "UndoName")},

      { "FunctionCharts.LogicalPath"
        , (name, ctr) => new PropertyAdapterLogicalPath(name, ctr.Owner)},

      { "FunctionCharts.Comment"
        , (name, ctr) => new PropertyAdapterProtectionBridge(name, ctr.Owner.GetRepresentative(), string.Empty, ctr.GetCommentAdapter(name))},

      { "FunctionCharts.CommentInstanceOrType"
        , (name, ctr) => new PropertyAdapterProtectionBridge(name, ctr.Owner.GetRepresentative(), string.Empty, 
                                                             new PropertyAdapterInstanceOrType(name, ctr.GetCommentAdapter("FunctionCharts.Comment"), 
                                                                                               GetTypeAdapter("FunctionCharts.BlockTypeComment", ctr)))},

      { "FunctionCharts.Author", GetTypeAdapter},

      { "FunctionCharts.Family", GetTypeAdapter},

      { "FunctionCharts.Type"
        , GetTypeAdapter},

      { "FunctionCharts.BlockTypeComment"
        , GetTypeAdapter},

      { "FunctionCharts.BlockTypeVersion"
        , GetTypeAdapter},

      { "FunctionCharts.CreationTime"
        , GetTypeAdapter},

      { "FunctionCharts.ModifiedTime"
        , GetTypeAdapter},

      { "FunctionCharts.LastModifiedBy"
        , GetTypeAdapter},

      { "FunctionCharts.GeneralHelp"
        , GetTypeAdapter},

      { "FunctionCharts.SpecificHelp"
        , GetTypeAdapter},

      { "FunctionCharts.StatementType"
        , (name, ctr) => ctr.GetStatementTypeAdapter(name) },

      { "FunctionCharts.NumberIOs"
        , (name, ctr) => new PropertyAdapterNumberIOs(name, ctr.Owner)},

      { "FunctionCharts.LabelNumberIOs"
        , (name, ctr) => new PropertyAdapterLabelText(name, ctr.Owner, 0, "ControlTextNumberIOs")},

      { "FunctionCharts.Location"
        , (name, ctr) => new PropertyAdapterDomain(name, ctr.GetStatement(), 18
                                                   , typeof (Point), "UndoLocation")},

      { "FunctionCharts.Size"
        , (name, ctr) => new PropertyAdapterDomain(name, ctr.GetStatement(), 19
                                                   , typeof (Size), "UndoSize")},

      { "FunctionCharts.AutoPos"
        , (name, ctr) => PropertyAdapterAutoPos.Create(name, ctr.Owner) },

      { "FunctionCharts.InvisibleBlockParts"
        , (name, ctr) => new PropertyAdapterInvisibleBlockParts (name, ctr.Owner)},

      { "FunctionCharts.BlockEnabled"
        , (name, ctr) => new PropertyAdapterBlockEnabled (name, ctr.Owner)},

      { "FunctionCharts.Layout"
        , (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterObjectInfo(name, ctr.Owner
                                                                       , 26801
                                                                       , typeof (ObjectLayout), null)},

      { "ControlFlow.Task"
        , (name, ctr) => new PropertyAdapterTask (name, ctr.GetStatement(), typeof (string), true)},

      { "ControlFlow.TaskComment"
        , (name, ctr) => new PropertyAdapterTaskComment (name, ctr.GetStatement())},

      { "ControlFlow.AdditionalTasks"
        , (name, ctr) => new PropertyAdapterAdditionalTasks (name, ctr.GetStatement(), typeof (System.Collections.IList))},

      { "ControlFlow.AdditionalTasksString"
        , (name, ctr) => new PropertyAdapterAdditionalTasks (name, ctr.GetStatement(), typeof (string))},

      { "ControlFlow.VariableOperand"
        , (name, ctr) => ctr["FunctionCharts.Name"]},

      { "ControlFlow.Program"
        , (name, ctr) => ctr["FunctionCharts.Name"]},

      { "ControlFlow.ProgramReadOnly"
        , (name, ctr) => ctr.GetNameAdapter(name, null)},

      { "ControlFlow.Statement"
        , (name, ctr) => GetTypeAdapter("FunctionCharts.Name", ctr)},

      { "ControlFlow.ProgramType"
        , (name, ctr) => GetTypeAdapter("FunctionCharts.Name", ctr)},

      { "ControlFlow.Position"
        , (name, ctr) => new PropertyAdapterStatementPosition (name, ctr.GetStatement())},

      { "Icon"
        , (name, ctr) =>  ctr.GetAdapterFromTargetContainer(name) ?? GetTypeAdapter(name, ctr)},
    } ;
    #endregion
  }
}
