/*
 * Handles pastes and drops onto a row of a function editor's interface grid. If the clipboard
 * carries wiring connections, both CanExecute and Execute pass them to the wiring connector of the
 * target row's variable. Otherwise they map the clipboard entries to expressions and treat the
 * operation as one of three cases: a move within the same interface, a copy that creates new
 * interface variables, or a link that assigns the dropped object to a variable. CanExecute settles
 * which effect applies. Execute takes that effect as its operation argument and follows the same
 * branches, first changing the domain objects and then the grid rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Transaction;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainServices;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using static Siemens.Welrator.FunctionCharts.Logic.Common.UndoText;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  /// <summary>
  /// Clipboard Target for FunctionEditors Interface.
  /// </summary>
  internal sealed class InterfaceClipboardTarget : ClipboardTargetBase {
    #region Constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="workingContext">Working context
    /// (not used, but needed for inherited constructor).</param>
    public InterfaceClipboardTarget (IWorkingContext workingContext) :
      base (workingContext) {
    }
    #endregion

    #region ClipboardTargetBase

    /// <summary>
    /// Returns None for anything it cannot handle. Otherwise it returns the operation after
    /// narrowing it for each clipboard object and checking it against the domain model with the
    /// Can* calls.
    /// </summary>
    protected override DragDropEffects CanExecute (IClipboardUtility utility,
      ICommand command, object targetObject, PasteBehaviour behaviour,
      string viewId, bool isDrop, DragDropEffects operation) {
      var targetItem = targetObject as InterfaceItem;
      if (targetItem == null)
        return DragDropEffects.None;

      // Wiring connections take precedence: when they are present, the clipboard expressions are
      // never looked at.
      var connections = GetConnections (utility);
      if (connections != null) {
        var connector = Tools.GetService<IWiringEditorConnector> (targetItem.IOVariable);
        if (connector == null)
          return DragDropEffects.None;

        foreach (var pair in connections) {
          // The flag passed is false only for Copy, and Execute passes the same flag to Connect.
          if (!connector.CanConnect (pair.Key, pair.Value,
                operation != DragDropEffects.Copy))
            return DragDropEffects.None;
        }

        return (operation != DragDropEffects.Copy) ?
            DragDropEffects.Link : DragDropEffects.Copy;
      }

      var objects = GetSelectedClipboardObjects<IExpression> (utility, null,
        ClipboardConverter);
      foreach (var obj in objects) {
        // The operation is narrowed once per object. Example with one IOVariable: dropped with
        // None from the target's own section type and parent, it becomes Move. From anywhere else,
        // None becomes Link, and Move or Copy becomes Copy.
        switch (obj.GetObjectType ().Id) {
        case DomainObjectIds.IOVariable.Type:
          if (operation == DragDropEffects.None ||
              operation == DragDropEffects.Move) {
            var source = (SectionType)obj.GetAttribute (
              DomainObjectIds.Common.Attributes.SectionType);
            if (source == targetItem.ParentCollection.SectionType &&
                object.Equals (obj.GetParent (),
                  targetItem.ParentCollection.Parent)) {
              operation = DragDropEffects.Move;
              // This break only leaves the switch, which skips the Link/Copy assignment below.
              break;
            }
          }
          operation = (operation == DragDropEffects.None) ?
            DragDropEffects.Link : DragDropEffects.Copy;
          break;
        case DomainObjectIds.Variable.Type:
          operation = (operation == DragDropEffects.None) ?
            DragDropEffects.Link : DragDropEffects.Copy;
          break;
        default:
          // Any other object type rejects the whole drop.
          return DragDropEffects.None;
        }
      }

      // A null source view counts as not "Interface", so a Move from an unnamed source is refused
      // and a Link from it is allowed.
      if ((operation == DragDropEffects.Move &&
          GetSourceView (utility) != "Interface") ||
          (operation == DragDropEffects.Link &&
            GetSourceView (utility) == "Interface")) {
        // move only local, link only remote
        return DragDropEffects.None;
      }

      if (operation == DragDropEffects.Move) {
        var sequenceControl = targetItem.ParentCollection.Parent
          as ISequenceControl;
        // Reordering is delegated to the parent's sequence control over the Members relation;
        // without such a control the move is refused.
        if (sequenceControl == null || !sequenceControl.CanChangeSequence (
            DomainObjectIds.IOVarDeclaration.Relations.Members).IsOK)
          return DragDropEffects.None;
      } else {
        foreach (var obj in objects) {
          // A Link onto a row that already has a variable reuses that variable. A Copy, or any
          // drop onto a row without a variable, needs a new child, which is only probed here with
          // CanCreateChild.
          var source = targetItem.IOVariable;
          if (source == null || operation == DragDropEffects.Copy) {
            var p = DeriveParams (obj, false);
            // The new variable takes the target collection's section type, not the one copied from
            // the dropped object.
            p.SetAttribute (DomainObjectIds.Common.Attributes.SectionType,
              targetItem.ParentCollection.SectionType);
            var result = targetItem.ParentCollection.Parent.CanCreateChild (p);
            if (!result.IsOK)
              return DragDropEffects.None;
            source = result.Object;
          }

          if (operation == DragDropEffects.Link) {
            // A link requires the dropped object and the target section to agree on being a
            // source, and the object must accept assignment of the variable.
            if (ConnectorHelper.IsSource (obj) !=
                ConnectorHelper.IsSource (
                  targetItem.ParentCollection.SectionType) ||
                !obj.CanAssign (source, null, null).IsOK)
              return DragDropEffects.None;
          }
        }
      }

      return operation;
    }

    protected override CommandResult Execute (IClipboardUtility utility,
      ICommand command, object targetObject, PasteBehaviour behaviour,
      string viewId, bool isDrop, DragDropEffects operation) {
      var targetItem = targetObject as InterfaceItem;
      if (targetItem == null)
        return new CommandResult (CommandReturnCodes.Error);

      var connections = GetConnections (utility);
      if (connections != null) {
        var connector = Tools.GetService<IWiringEditorConnector> (targetItem.IOVariable);
        if (connector == null)
          return new CommandResult (CommandReturnCodes.Error);

        foreach (var pair in connections) {
          // Each pair is connected in order; on the first failure the method returns an error, and
          // pairs connected before it are not undone here.
          if (!connector.Connect (pair.Key, pair.Value,
                operation != DragDropEffects.Copy))
            return new CommandResult (CommandReturnCodes.Error);
        }

        SetUndoText (command, UndoText.GetString ("UndoRewiring"));
        return new CommandResult (CommandReturnCodes.Default);
      }

      ICreationResult result;
      var undo = new Collector ();
      var objects = GetSelectedClipboardObjects<IExpression> (utility, null,
        ClipboardConverter);
      // insertRow is the target's grid row and insertIndex the matching position in the domain
      // Members relation; each advances separately as items are added.
      var insertRow = targetItem.ParentCollection.IndexOf (targetItem);
      var insertIndex = targetItem.ParentCollection.GetIOInsertIndex (insertRow);

      if (operation == DragDropEffects.Move) {
        var list = new List<int> (objects.Count);
        var movingItems = new List<InterfaceItem> (objects.Count);
        foreach (var obj in objects) {
          // These domain indices tell ChangeSequence which members to move to insertIndex.
          var index = targetItem.ParentCollection.GetIOIndex (obj);
          list.Add (index);
          var item = targetItem.ParentCollection.FindItem (obj);
          if (item != null)
            movingItems.Add (item);
          // The collector gathers the affected objects so that GetText can be given both the
          // single-object and the multiple-object undo keys.
          undo.Add (obj);
        }

        var section = targetItem.ParentCollection.Parent as ISequenceControl;
        if (section == null || !section.ChangeSequence (
              DomainObjectIds.IOVarDeclaration.Relations.Members, list, insertIndex, false).IsOK)
          return new CommandResult (CommandReturnCodes.Error);

        SetUndoText (command, undo.GetText ("UndoMoveObject",
          "UndoMoveMultiple"));
        // Grid rows are touched only after the domain sequence has changed. Moved items are
        // inserted at the target row in clipboard order, and their old rows are removed only
        // afterwards, so removals cannot shift insertRow while inserting.
        foreach (var item in movingItems) {
          targetItem.ParentCollection.InsertItem (insertRow, item.IOVariable);
          ++insertRow;
        }
        foreach (var item in movingItems)
          targetItem.ParentCollection.Remove (item);
      } else {
        var newObjects = new List<IDomainObject> ();
        foreach (var obj in objects) {
          var source = targetItem.IOVariable;
          // Each new child gets the next domain index, so three copied objects land at
          // insertIndex, insertIndex+1 and insertIndex+2 in clipboard order.
          if (source == null || operation == DragDropEffects.Copy) {
            var p = DeriveParams (obj, false);
            p.SetAttribute (DomainObjectIds.Common.Attributes.SectionType,
              targetItem.ParentCollection.SectionType);
            p.Index = insertIndex;
            result = targetItem.ParentCollection.Parent.CreateChild (p);
            // A failure returns at once; children already created earlier in this loop stay in
            // place.
            if (!result.IsOK)
              return new CommandResult (CommandReturnCodes.Error, result);
            source = result.Object;
            newObjects.Add (source);
            ++insertIndex;
          }

          // For a Link onto an existing row no child is created and the dropped object is assigned
          // to the row's variable. That variable is added to undo but not to newObjects, so no
          // grid row is inserted for it.
          if (operation == DragDropEffects.Link && obj != null) {
            result = obj.Assign (source, null, null);
            if (!result.IsOK)
              return new CommandResult (CommandReturnCodes.Error, result);
          }

          undo.Add (source);
        }

        SetUndoText (command, undo.GetText ("UndoAddInterfaceObject",
          "UndoAddInterfaceMultiple"));
        // Only newly created variables get grid rows, inserted from the target row downwards.
        foreach (var source in newObjects) {
          targetItem.ParentCollection.InsertItem (insertRow, source);
          ++insertRow;
        }
      }

      return new CommandResult (CommandReturnCodes.Default);
    }
    #endregion

    #region Private

    /// <summary>
    /// Converter from clipboard to domain object.
    /// </summary>
    private static IExpression ClipboardConverter (
      ITargetClipboardObject clipObj) {
      // The as-cast yields null for entries whose domain object is not an IExpression.
      return Tools.MapToDomainObject (clipObj.RealObject) as IExpression;
    }

    /// <summary>
    /// Derive parameter from a source object.
    /// </summary>
    /// <param name="source">Source object.</param>
    /// <param name="isArrayMember">True, if the object is an array member.</param>
    /// <returns>Derived parameters.</returns>
    private static IOVariableParams DeriveParams (IDomainObject source,
      bool isArrayMember) {
      // Builds creation parameters by copying attributes from the source object and recursing
      // through its Members relation.
      var result = new IOVariableParams ();
      result.CopyAttribute (DomainObjectIds.Common.Attributes.Name, source);
      result.CopyAttribute (DomainObjectIds.Common.Attributes.Unit, source);
      result.CopyAttribute (DomainObjectIds.Common.Attributes.DataType, source);
      result.CopyAttribute (DomainObjectIds.Common.Attributes.DataTypeDisplayName, source);
      result.CopyAttribute (DomainObjectIds.Common.Attributes.VariableKind, source);

      var dataType = result.GetAttribute (DomainObjectIds.Common.Attributes.DataType);
      // Assignable is copied only for IEC data types that are not structured; other types leave it
      // unset.
      if (dataType is IecDataType &&
          !TypeDef.IsStructured ((IecDataType)dataType)) {
        result.CopyAttribute (DomainObjectIds.Common.Attributes.Assignable, source);
      }

      // Inside an array, at any depth, comments, value and the flag attributes are dropped, and
      // only the type-describing attributes are kept.
      if (!isArrayMember) {
        result.CopyAttribute (DomainObjectIds.Common.Attributes.Comment, source);
        result.CopyAttribute (DomainObjectIds.Common.Attributes.CommentDictionary, source);
        result.CopyAttribute (DomainObjectIds.Common.Attributes.Value, source);
        result.CopyAttribute (DomainObjectIds.Common.Attributes.Invisible, source);
        result.CopyAttribute (DomainObjectIds.Common.Attributes.ForTest, source);
        result.CopyAttribute (DomainObjectIds.Common.Attributes.Parameterizable, source);
      }

      using (var o = source.GetLinkedObjects (DomainObjectIds.IOVarDeclaration.Relations.Members)) {
        // A null linked collection leaves Members unset rather than setting an empty list.
        if (o != null) {
          var list = new List<ObjectParams> (o.Count);
          foreach (var child in o) {
            // Once any ancestor's data type is ARRAY, children are marked as array members. For
            // example, in an ARRAY of a structure, the structure's fields and their own members
            // all skip the comment and value attributes.
            var childParams = DeriveParams (child, isArrayMember ||
              object.Equals (IecDataType.ARRAY, dataType));
            list.Add (childParams);
          }

          result.Members = list;
        }
      }

      return result;
    }

    /// <summary>
    /// Get the connections from the clipboard utility.
    /// </summary>
    private static IList<KeyValuePair<IWiringEditorConnector, 
        IWiringEditorConnection>> GetConnections (IClipboardUtility utility) {
      // Returns null when there is no data object or its entry is not a list of
      // connector/connection pairs, which sends both callers down the expression path.
      return utility.DataObject?.GetData ("FunctionCharts.Connections") as
        IList<KeyValuePair<IWiringEditorConnector, IWiringEditorConnection>>;
    }

    /// <summary>
    /// Get the process type of the drop source from the clipboard utility.
    /// </summary>
    private static string GetSourceView (IClipboardUtility utility) {
      // Yields null when the data holds no string under this key; CanExecute compares the result
      // with "Interface".
      return utility.DataObject?.GetData (
        "FunctionChartsView") as string;
    }
    #endregion
  }
}
