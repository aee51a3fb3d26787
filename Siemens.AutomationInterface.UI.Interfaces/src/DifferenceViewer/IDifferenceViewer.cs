using System;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer
{
  /// <summary>
  /// Signature that needs to be implemented by the ui.
  /// </summary>
  public interface IDifferenceViewer
  {
    /// <summary>
    /// Lets the host react when the viewer closes. It has the same EventHandler signature as
    /// IDifferenceViewerControl.Closing.
    /// </summary>
    event EventHandler Closing;

    /// <summary>
    /// Returns a control, that can be seen by the user.
    /// </summary>
    System.Windows.Forms.Control Control { get; }

    /// <summary>
    /// Sets the initial View.
    /// </summary>
    ResultCode Show(ViewerInfo viewerInfo, 
      AutomationObjectReference referenceA, 
      AutomationObjectReference referenceB, 
      DataExchangeModel dataExchangeModel, 
      Int32 filter,
      Boolean canImport);

    /// <summary>
    /// Reshows all nodes with the set filter.
    /// </summary>
    ResultCode Update(Int32 filter);

    /// <summary>
    /// Loads one object of the comparison for later import function. No differences are shown.
    /// </summary>
    ResultCode LoadFirstObject(AutomationObjectReference reference, DataExchangeModel dataExchangeModel, Int32 filter, Boolean canImport);

    /// <summary>
    /// Loads one object of the comparison for later import function. No differences are shown.
    /// </summary>
    ResultCode LoadSecondObject(AutomationObjectReference reference, DataExchangeModel dataExchangeModel, Int32 filter, Boolean canImport);
  }
}
