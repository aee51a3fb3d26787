/*
 * Pastes or drops clipboard content onto a chart object. It sorts the clipboard items into catalog
 * entries, floating connectors and domain objects, then tries each route in turn and stops at the
 * first that gives a result: catalog creation, the subclass's special paste, assignment to an
 * expression, copy or move into an insert container, and finally creation or a target-system paste
 * extension. The same private Execute serves both the availability check (checkOnly true) and the
 * real paste, so side effects happen only when checkOnly is false. Auto-shift placement is kept on
 * the clipboard data object and advanced after each successful paste, so repeated pastes cascade.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Customization;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Subclasses supply the insert position, the view name and, optionally, a special paste;
  /// everything else is shared.
  /// </summary>
  internal abstract class CfcClipboardTarget : ClipboardTargetBase
  {
    private const string AutoShiftOffsetFormat = "AutoShiftOffset";

    /// <summary>
    /// Absolute comes from a "Location" command argument, Relative from "LocationOffset", and
    /// AutoShift from the data object's stored offset or the default step.
    /// </summary>
    private enum LocationType
    {
      Absolute,
      Relative,
      AutoShift
    }

    protected CfcClipboardTarget(IWorkingContext workingContext)
      : base(workingContext)
    {
    }

    /// <summary>
    /// Returns the container, the insert index and a properties object that is passed on as a
    /// statement attribute. A null container disables copy/move and catalog creation.
    /// </summary>
    protected abstract (DomainObject, int, object) GetInsertPosition(IDomainObject targetObject);

    /// <summary>
    /// Performs a dry run of the paste, which may narrow the ref operation. A null or OK result
    /// keeps that operation; any other result gives None.
    /// </summary>
    protected override DragDropEffects CanExecute(IClipboardUtility utility, ICommand command, object targetObject, PasteBehaviour behaviour, string viewId, bool isDrop, DragDropEffects operation)
    {
      IEsResult esResult = Execute(checkOnly: true, utility, command, targetObject, behaviour, ref operation);
      if (!EsResultHelper.IsNullOrOK(esResult))
        return DragDropEffects.None;
      return operation;
    }

    protected override CommandResult Execute(IClipboardUtility utility, ICommand command, object targetObject, PasteBehaviour behaviour, string viewId, bool isDrop, DragDropEffects operation)
    {
      // Real pastes run inside a write context whose CommitOrAbortCommand decides from the
      // returned result.
      OperationMonitor operationMonitor = OperationMonitor.Load(WorkingContext);
      using (OperationMonitor.WriteContext writeContext = operationMonitor.EnterWriteContext(OperationConstraints.None, "D:\\agent\\_work\\63\\s\\src\\FCP\\FunctionCharts\\Logic\\_src\\Private\\_Editor\\CfcClipboardTarget.cs", "Execute", 87, new object[2]
      {
        targetObject,
        operation
      }))
      {
        IEsResult result = Execute(checkOnly: false, utility, command, targetObject, behaviour, ref operation);
        return writeContext.CommitOrAbortCommand(result);
      }
    }

    /// <summary>
    /// A null return lets Execute continue with interconnection and copy/move. Any non-null result
    /// ends the paste with that result.
    /// </summary>
    protected virtual IEsResult SpecialPaste(bool checkOnly, ICommand command, List<IDomainObject> sourceObjects, IDomainObject destination, ref DragDropEffects operation)
    {
      return null;
    }

    /// <summary>
    /// The order of the routes below is significant: once catalog items are present, they win over
    /// any other selected objects.
    /// </summary>
    private IEsResult Execute(bool checkOnly, IClipboardUtility utility, ICommand command, object targetObject, PasteBehaviour behaviour, ref DragDropEffects operation)
    {
      DomainObject domainObject = Tools.MapToDomainObject(targetObject) as DomainObject;
      if (domainObject == null)
      {
        return EsResult.OperationNotSupported;
      }
      List<object> catalogTypes = new List<object>();
      List<IServiceProvider> connectors = new List<IServiceProvider>();
      List<IDomainObject> sourceObjects = new List<IDomainObject>();
      AnalyzeClipboardObjects(utility, domainObject, catalogTypes, connectors, sourceObjects);
      if (catalogTypes.Count > 0)
      {
        return PasteFromCatalog(checkOnly, utility, command, catalogTypes, domainObject, ref operation);
      }
      IEsResult esResult = SpecialPaste(checkOnly, command, sourceObjects, domainObject, ref operation);
      if (esResult != null)
      {
        return esResult;
      }
      esResult = Interconnect(checkOnly, utility, command, connectors, sourceObjects, domainObject, ref operation);
      if (esResult != null)
      {
        return esResult;
      }
      // Position and location are computed even if a route below ignores them.
      var (insertContainer, index, sourceProperties) = GetInsertPosition(domainObject);
      var (vPoint, locationType) = GetInputLocation(utility, command);
      // Connectors and domain objects together count as sources; zero means the clipboard held
      // none of these.
      int sourceCount = connectors.Count + sourceObjects.Count;
      if (insertContainer != null && sourceCount > 0)
      {
        if (sourceObjects.Count > 0)
        {
          // An explicit Copy or Move from the caller is kept. Otherwise a paste from the same view
          // onto the same target becomes Move, and anything else becomes Copy.
          if (operation != DragDropEffects.Copy && operation != DragDropEffects.Move)
          {
            operation = (IsLocalOperation(utility, sourceObjects, domainObject) ? DragDropEffects.Move : DragDropEffects.Copy);
          }
        }
        else
        {
          // With only floating connectors on the clipboard, the operation is always Move.
          operation = DragDropEffects.Move;
        }
        // Domain objects come first, then connectors; the location list built next follows this
        // same order, index by index.
        IEnumerable<IServiceProvider> sources = sourceObjects.Concat<IServiceProvider>((IEnumerable<IServiceProvider>)connectors);
        List<Point> newGraphicalLocations = GetNewGraphicalLocations(operation, sources, vPoint, locationType);
        CopyMoveCommand copyMoveCommand = new CopyMoveCommand(insertContainer, sources, (operation == DragDropEffects.Move) ? HookCallContext.Move : HookCallContext.Paste, index, sourceProperties, newGraphicalLocations);
        if (checkOnly)
        {
          // The check only asks the command for its UI state and does not run it.
          return copyMoveCommand.UpdateUI();
        }
        IEsResult esResult2 = copyMoveCommand.Execute();
        if (esResult2.IsOK)
        {
          // The auto-shift offset advances only after a successful paste, so a failed paste does
          // not skip a cascade step.
          SetLocationAutoShiftOffset(utility, vPoint, locationType);
          AbstractCommandTargetBase.SetUndoText(command, copyMoveCommand.UndoText);
        }
        return esResult2;
      }
      if (sourceCount == 0)
      {
        // Only an explicit Location argument reaches creation; relative and auto-shift offsets are
        // replaced by (-1, -1).
        if (locationType != LocationType.Absolute)
        {
          vPoint = new Point(-1, -1);
        }
        if (insertContainer != null)
        {
          Siemens.Welrator.FunctionCharts.Logic.Interfaces.StatementParams statementParams = new Siemens.Welrator.FunctionCharts.Logic.Interfaces.StatementParams
          {
            Index = index
          };
          statementParams.SetAttribute(24, sourceProperties);
          statementParams.SetAttribute(18, vPoint);
          // The utility itself is the creation source here, so raw clipboard data can still
          // produce an object.
          IEsResult esResult3 = Invocation.Create(checkOnly, insertContainer, utility, statementParams, tryCreateWithUndefinedType: false, out var createdObject);
          // A null result or one carrying OperationNotSupported falls through to the write check and paste
          // extension instead of being returned.
          if (esResult3 != null && !EsResult.HasCode(esResult3, ResultCode.OperationNotSupported))
          {
            // A successful creation always reports Copy.
            operation = DragDropEffects.Copy;
            if (!checkOnly)
            {
              UndoText.Collector undoCollector = default(UndoText.Collector);
              undoCollector.Add(createdObject);
              ClipboardTargetBase.SetUndoText(command, DragDropEffects.None, undoCollector);
            }
            return esResult3;
          }
        }
        // The target must pass the private-area write check before the paste extension is
        // consulted.
        IEsResult esResult4 = domainObject.WriteCheck(Siemens.Welrator.FunctionCharts.Targets.AccessArea.Private);
        if (!esResult4.IsOK)
        {
          return esResult4;
        }
        TargetProxy targetSystem = domainObject.GetTargetSystem();
        // The extension comes from the target system. If there is none, execution falls through to
        // OperationNotSupported.
        IPasteExtension service = Tools.GetService<IPasteExtension>((IServiceProvider)targetSystem);
        if (service != null)
        {
          if (checkOnly)
          {
            PasteEffects pasteEffects = service.GetPasteEffects(utility, domainObject, behaviour);
            // In check mode the extension's allowed effects are reduced to one operation, taking
            // the caller's preset into account.
            operation = ToOperation(pasteEffects, operation);
            return EsResult.OK;
          }
          return service.Paste(utility, domainObject, behaviour, ToPasteEffect(operation), sourceProperties, vPoint);
        }
      }
      // Also reached when sources exist but GetInsertPosition gave no container.
      return EsResult.OperationNotSupported;
    }

    /// <summary>
    /// Each item is tested in this order: it resolves as catalog data, then it is a
    /// FloatingConnector, then it is sorted by domain object type id. Items that map to no domain
    /// object are skipped. Ids 7 and 8 are kept as catalog items themselves. Ids 38, 39 and 40 are
    /// swapped for a linked object before being added. Id 23 with a Loupe representative counts as
    /// a connector.
    /// </summary>
    private static void AnalyzeClipboardObjects(IClipboardUtility utility, IServiceProvider contextObject, List<object> catalogTypes, List<IServiceProvider> connectors, List<IDomainObject> domainObjects)
    {
      // Only descriptors accepted by IsKnownType are read from the clipboard.
      IList<object> selectedClipboardObjects = ClipboardTargetBase.GetSelectedClipboardObjects<object>(utility, IsKnownType, null);
      foreach (object item in selectedClipboardObjects)
      {
        string text = CatalogItemEntry.TryResolveClipboardData(item, contextObject);
        if (text != null)
        {
          catalogTypes.Add(text);
          continue;
        }
        if (item is FloatingConnector connector)
        {
          connectors.Add(connector);
          continue;
        }
        IDomainObject domainObject = Tools.MapToDomainObject(item);
        if (domainObject == null)
        {
          continue;
        }
        switch (domainObject.GetObjectType().Id)
        {
          case 7:
          case 8:
            catalogTypes.Add(domainObject);
            continue;
          case 38:
          case 39:
            domainObject = domainObject.GetLinkedObject(36501);
            DomainHelper.AddTopLevelObject(domainObjects, domainObject);
            continue;
          case 40:
            domainObject = domainObject.GetLinkedObject(40501);
            DomainHelper.AddTopLevelObject(domainObjects, domainObject);
            continue;
          case 23:
            {
              if (domainObject.GetRepresentative() is Loupe)
              {
                connectors.Add(domainObject);
                continue;
              }
              DomainHelper.AddTopLevelObject(domainObjects, domainObject);
              continue;
            }
        }
        DomainHelper.AddTopLevelObject(domainObjects, domainObject);
      }
    }

    /// <summary>
    /// Creates every catalog item with the same statement parameters, so with an absolute location
    /// all items receive the same point. It stops at the first non-OK result and returns it. On
    /// success it always reports Copy.
    /// </summary>
    private IEsResult PasteFromCatalog(bool checkOnly, IClipboardUtility utility, ICommand command, List<object> catalogTypes, IDomainObject targetObject, ref DragDropEffects operation)
    {
      var (target, index, sourceProperties) = GetInsertPosition(targetObject);
      var (vPoint, locationType) = GetInputLocation(utility, command);
      if (target == null)
      {
        return EsResult.OperationNotSupported;
      }
      // The collector is created with checkOnly, and undo text is set only for a real paste.
      UndoText.Collector collector = new UndoText.Collector(checkOnly);
      Siemens.Welrator.FunctionCharts.Logic.Interfaces.StatementParams statementParams = new Siemens.Welrator.FunctionCharts.Logic.Interfaces.StatementParams
      {
        Index = index
      };
      statementParams.SetAttribute(24, sourceProperties);
      if (locationType == LocationType.Absolute)
      {
        statementParams.SetAttribute(18, vPoint);
      }
      foreach (object item in catalogTypes)
      {
        IEsResult esResult = Invocation.Create(checkOnly, target, item, statementParams, tryCreateWithUndefinedType: false, out var createdObject);
        if (!EsResultHelper.IsNullOrOK(esResult))
        {
          return esResult;
        }
        collector.Add(createdObject);
      }
      if (!checkOnly)
      {
        ClipboardTargetBase.SetUndoText(command, DragDropEffects.None, collector);
      }
      operation = DragDropEffects.Copy;
      return EsResult.OK;
    }

    /// <summary>
    /// Tries to assign the clipboard content to the target expression (object type id other than
    /// 26). Null means "not handled", and copy/move continues.
    /// </summary>
    private IEsResult Interconnect(bool checkOnly, IClipboardUtility utility, ICommand command, List<IServiceProvider> connectors, List<IDomainObject> domainObjects, IDomainObject targetObject, ref DragDropEffects operation)
    {
      if (targetObject is Siemens.Welrator.FunctionCharts.Logic.Interfaces.IExpression expression && ((IDomainObject)expression).GetObjectType().Id != 26)
      {
        int num = connectors.Count + domainObjects.Count;
        object source = null;
        // Exactly one connector is its own source. Exactly one expression object (type id other
        // than 26) is its own source. An empty source set falls back to the utility, that is, raw
        // clipboard data. Any other mix leaves source null.
        if (num == 1 && connectors.Count == 1)
        {
          source = connectors[0];
        }
        else if (num == 1 && domainObjects.Count == 1 && domainObjects[0] is Siemens.Welrator.FunctionCharts.Logic.Interfaces.IExpression && domainObjects[0].GetObjectType().Id != 26)
        {
          // When dragging from the "Interface" view, the source and the target must both be
          // sources or both be non-sources; a mismatch is rejected.
          if (GetSourceView(utility) == "Interface" && ConnectorHelper.IsSource(targetObject) != ConnectorHelper.IsSource(domainObjects[0]))
          {
            return EsResult.OperationNotSupported;
          }
          source = domainObjects[0];
        }
        else if (num == 0)
        {
          source = utility;
        }
        if (source != null)
        {
          IEsResult esResult = (checkOnly ? expression.CanAssign(source) : expression.Assign(source));
          // A result with OperationNotSupported means "not assignable here", so null is returned and the paste
          // continues as copy/move.
          if (!EsResult.HasCode(esResult, ResultCode.OperationNotSupported))
          {
            // Link is reported unless the caller explicitly asked for Copy.
            if (operation != DragDropEffects.Copy)
            {
              operation = DragDropEffects.Link;
            }
            if (!checkOnly)
            {
              AbstractCommandTargetBase.SetUndoText(command, UndoText.GetString("UndoAddAssignment"));
            }
            return esResult;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Accepts only clipboard-data descriptors whose type name starts with the chart namespace,
    /// matched ordinally.
    /// </summary>
    private static bool IsKnownType(IClipboardTypeDescriptor typeDescriptor)
    {
      if ((typeDescriptor.DescriptorUse & ClipboardTypeDescriptorDisposition.ClipboardData) == 0)
      {
        return false;
      }
      return typeDescriptor.Type.StartsWith("Siemens.Welrator.FunctionCharts.", StringComparison.Ordinal);
    }

    /// <summary>
    /// The priority is: explicit Location argument, then LocationOffset argument, then the stored
    /// AutoShiftOffset on the data object, then the default step on both axes. An array whose
    /// length is not 2 is ignored at each level.
    /// </summary>
    private static (Point Location, LocationType Type) GetInputLocation(IClipboardUtility utility, ICommand command)
    {
      if (command?.Arguments?["Location"] is int[] array && array.Length == 2)
      {
        return (Location: new Point(array[0], array[1]), Type: LocationType.Absolute);
      }
      if (command?.Arguments?["LocationOffset"] is int[] array2 && array2.Length == 2)
      {
        return (Location: new Point(array2[0], array2[1]), Type: LocationType.Relative);
      }
      if (utility.DataObject?.GetData("AutoShiftOffset") is int[] array3 && array3.Length == 2)
      {
        return (Location: new Point(array3[0], array3[1]), Type: LocationType.AutoShift);
      }
      return (Location: new Point(EditorHelper.LocationAutoShiftOffset, EditorHelper.LocationAutoShiftOffset), Type: LocationType.AutoShift);
    }

    /// <summary>
    /// Only auto-shift stores anything. With step s, a first paste with nothing stored uses (s, s)
    /// and stores (2s, 2s), and the next paste reads (2s, 2s). Point is a struct, so Offset changes
    /// only the local copy.
    /// </summary>
    private static void SetLocationAutoShiftOffset(IClipboardUtility utility, Point location, LocationType type)
    {
      switch (type)
      {
        case LocationType.AutoShift:
          location.Offset(EditorHelper.LocationAutoShiftOffset, EditorHelper.LocationAutoShiftOffset);
          utility.DataObject?.SetData("AutoShiftOffset", new int[2] { location.X, location.Y });
          break;
      }
    }

    /// <summary>
    /// Returns null for Move with auto-shift, leaving the objects where they are. Otherwise it
    /// returns one point per source, in source order.
    /// </summary>
    private static List<Point> GetNewGraphicalLocations(DragDropEffects operation, IEnumerable<IServiceProvider> sources, Point offset, LocationType type)
    {
      if (operation == DragDropEffects.Move && type == LocationType.AutoShift)
      {
        return null;
      }
      List<Point> list = new List<Point>();
      foreach (IServiceProvider source in sources)
      {
        IPositionable service = Tools.GetService<IPositionable>(source);
        list.Add(PositionHelper.GetEffectiveLocation(service));
      }
      // Absolute placement subtracts the group's minimum, so the group's top-left corner lands on
      // the offset. Relative and auto-shift placement add the offset to each location as it is.
      // Example: Location (100, 50) with sources at (20, 30) and (40, 10) gives minimum (20, 10)
      // and offset (80, 40), so the results are (100, 70) and (120, 50).
      Point point = ((type == LocationType.Absolute) ? FindMinLocation(list) : Point.Empty);
      if (PositionHelper.IsAuto(point))
      {
        // When the reference point is auto, the sources are stacked diagonally from the offset,
        // one step further apart each.
        for (int i = 0; i < list.Count; i++)
        {
          list[i] = offset;
          offset.Offset(EditorHelper.LocationAutoShiftOffset, EditorHelper.LocationAutoShiftOffset);
        }
      }
      else
      {
        offset.Offset(-point.X, -point.Y);
        int num = 0;
        // Sources are enumerated again, and num keeps each source aligned with its entry in list.
        foreach (IServiceProvider source2 in sources)
        {
          IPositionable service2 = Tools.GetService<IPositionable>(source2);
          Point point2 = list[num];
          // A source without a concrete location, or one whose own location is auto in auto-shift
          // mode, gets (-1, -1) instead of an offset position.
          if (PositionHelper.IsAuto(point2) || (type == LocationType.AutoShift && PositionHelper.IsAuto(PositionHelper.GetLocation(service2))))
          {
            point2 = new Point(-1, -1);
          }
          else
          {
            point2.Offset(offset);
          }
          list[num] = point2;
          num++;
        }
      }
      return list;
    }

    /// <summary>
    /// Returns the first auto location as soon as it is found. Otherwise it returns the
    /// component-wise minimum, for which an empty list gives (int.MaxValue, int.MaxValue).
    /// </summary>
    private static Point FindMinLocation(List<Point> locations)
    {
      Point point = new Point(int.MaxValue, int.MaxValue);
      foreach (Point location in locations)
      {
        if (PositionHelper.IsAuto(location))
        {
          return location;
        }
        point.X = Math.Min(point.X, location.X);
        point.Y = Math.Min(point.Y, location.Y);
      }
      return point;
    }

    /// <summary>
    /// Compared against the "FunctionChartsView" string stored on the clipboard data object to
    /// recognise pastes from the same view.
    /// </summary>
    protected abstract string GetViewName();

    /// <summary>
    /// Only the first source object's target is compared with the destination's, by reference.
    /// </summary>
    private bool IsLocalOperation(IClipboardUtility utility, List<IDomainObject> sourceObjects, IDomainObject destination)
    {
      if (GetSourceView(utility) == GetViewName() && sourceObjects.Count > 0)
      {
        return (object)Tools.GetTarget(sourceObjects[0], false) == (object)Tools.GetTarget(destination, false);
      }
      return false;
    }

    private static string GetSourceView(IClipboardUtility utility)
    {
      return utility.DataObject?.GetData("FunctionChartsView") as string;
    }

    /// <summary>
    /// Maps the paste flags onto drag effects. A non-None preset simply masks them, which can yield
    /// None. Without a preset, MoveOptimized prefers Move, then InterconnectOptimized prefers Link,
    /// and otherwise Copy is used. Example: CopyNew|MoveNew|MoveOptimized gives Move, while a
    /// preset of Copy with only MoveNew gives None.
    /// </summary>
    private static DragDropEffects ToOperation(PasteEffects effects, DragDropEffects presetOperation)
    {
      DragDropEffects dragDropEffects = DragDropEffects.None;
      if ((effects & PasteEffects.CopyNew) != 0)
      {
        dragDropEffects |= DragDropEffects.Copy;
      }
      if ((effects & PasteEffects.MoveNew) != 0)
      {
        dragDropEffects |= DragDropEffects.Move;
      }
      if ((effects & PasteEffects.Interconnect) != 0)
      {
        dragDropEffects |= DragDropEffects.Link;
      }
      if (presetOperation != 0)
      {
        return dragDropEffects & presetOperation;
      }
      if ((effects & PasteEffects.MoveOptimized) != 0)
      {
        return dragDropEffects & DragDropEffects.Move;
      }
      if ((effects & PasteEffects.InterconnectOptimized) != 0)
      {
        return dragDropEffects & DragDropEffects.Link;
      }
      return dragDropEffects & DragDropEffects.Copy;
    }

    /// <summary>
    /// Only the three single effects map across; None or combined flags become PasteEffects.None.
    /// </summary>
    private static PasteEffects ToPasteEffect(DragDropEffects dragDropEffect)
    {
      return dragDropEffect switch
      {
        DragDropEffects.Copy => PasteEffects.CopyNew,
        DragDropEffects.Move => PasteEffects.MoveNew,
        DragDropEffects.Link => PasteEffects.Interconnect,
        _ => PasteEffects.None,
      };
    }
  }
}
