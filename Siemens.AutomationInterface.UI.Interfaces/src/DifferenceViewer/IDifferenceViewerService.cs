using System;
using System.Collections.Generic;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer
{
  /// <summary>
  /// The values are fixed at 0, 1 and 2. Changing them changes the meaning of any integer that
  /// is cast to or from ImportMode.
  /// </summary>
  public enum ImportMode
  {
    /// <summary>
    /// Import complete objects (no difference search).
    /// </summary>
    Full = 0,

    /// <summary>
    /// Import only the objects the target does not have yet.
    /// </summary>
    OnlyNew = 1,

    /// <summary>
    /// Import differences (automatic difference search).
    /// </summary>
    Selective = 2,
  }

  /// <summary>
  /// Signature that needs to be implemented by the service.
  /// </summary>
  public interface IDifferenceViewerService
  {
    /// <summary>
    /// Load objects from the reference, attributes and objects are faithfully loaded INcluding MetaContainer.
    /// </summary>
    ResultCode LoadObjects(AutomationObjectReference referenceA, AutomationObjectReference referenceB, DataExchangeModel dataExchangeModel, Int32 filter, bool unattended, out IAutomationWorkingContext workingContext, out DifferenceTreeNodeAttributes diffAttr);

    /// <summary>
    /// Reload the objects.
    /// </summary>
    ResultCode ReloadObjects(IAutomationWorkingContext workingContext, Int32 filter, out DifferenceTreeNodeAttributes diffAttr);

    /// <summary>
    /// Loads one object of the comparison for later import function. No differences are shown.
    /// </summary>
    ResultCode LoadFirstObject(IAutomationWorkingContext workingContext, AutomationObjectReference reference, DataExchangeModel dataExchangeModel, Int32 filter, out DifferenceTreeNodeAttributes diffAttr);

    /// <summary>
    /// Loads one object of the comparison for later import function. No differences are shown.
    /// </summary>
    ResultCode LoadSecondObject(IAutomationWorkingContext workingContext, AutomationObjectReference reference, DataExchangeModel dataExchangeModel, Int32 filter, out DifferenceTreeNodeAttributes diffAttr);

    /// <summary>
    /// Gets the complete name of the first object. /U330/E7 find longer name as /E7
    /// </summary>
    ResultCode GetFirstObjectsCompleteName(IAutomationWorkingContext workingContext, out String name);

    /// <summary>
    /// Gets the complete name of the second object. /U330/E7 find longer name as /E7
    /// </summary>
    ResultCode GetSecondObjectsCompleteName(IAutomationWorkingContext workingContext, out String name);

    /// <summary>
    /// Expand the tree node, determining all subnodes and differences.
    /// </summary>
    ResultCode ExpandTreeNode(IAutomationWorkingContext workingContext, DifferenceTreeItem actItem, out IList<DifferenceTreeNodeAttributes> diffAttrs);

    /// <summary>
    /// The current object are exported to the Specified location.
    /// </summary>
    ResultCode Export(IAutomationWorkingContext workingContext, String fileName, Boolean exportFirstObj);

    /// <summary>
    /// Check if importing the first to the second is possible to store results
    /// in Viewer.
    /// </summary>
    ResultCode ImportCheck(IAutomationWorkingContext workingContext, Boolean importFirstToSecond);

    /// <summary>
    /// Import of the first to the second object (or in reverse direction) is possible if all differences are resolved and there are no conflicts.
    /// </summary>
    ResultCode Import(IAutomationWorkingContext workingContext, Boolean saveTarget, String saveDir, ImportMode mode, bool suppressDeletion, Boolean importFirstToSecond);

    /// <summary>
    /// Check if goto function is possible.
    /// </summary>
    ResultCode GotoCheck(IAutomationWorkingContext workingContext, DifferenceTreeItem actItem);

    /// <summary>
    /// Find corresponding element to the specified tree node and select it in automation.
    /// </summary>
    ResultCode Goto(IAutomationWorkingContext workingContext, DifferenceTreeItem actItem);

    /// <summary>
    /// Determine attributes describing differences and reasons for the non-selection.
    /// </summary>
    ResultCode GetAttributes(IAutomationWorkingContext workingContext, DifferenceTreeItem actItem, out IList<DifferenceAttributes> diffAttrs);

    /// <summary>
    /// Find the first structure difference of object starting from the top.
    /// </summary>
    ResultCode GetFirstDifference(IAutomationWorkingContext workingContext, out IList<DifferenceTreeItem> differentNodes);

    /// <summary>
    /// Find the last structure difference of object going to the bottom.
    /// </summary>
    ResultCode GetLastDifference(IAutomationWorkingContext workingContext, out IList<DifferenceTreeItem> differentNodes);

    /// <summary>
    /// Step one structure difference deeper into a specific object. It is expected that only one difference below is respected.
    /// </summary>
    ResultCode GetNextDifference(IAutomationWorkingContext workingContext, DifferenceTreeItem startItem, out IList<DifferenceTreeItem> differentNodes);

    /// <summary>
    /// Step one structure difference higher into a specific object. It is expected that only one difference above is respected.
    /// </summary>
    ResultCode GetPreviousDifference(IAutomationWorkingContext workingContext, DifferenceTreeItem startItem, out IList<DifferenceTreeItem> differentNodes);
  }
}
