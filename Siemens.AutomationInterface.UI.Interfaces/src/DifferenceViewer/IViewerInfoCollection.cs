/*
 * Exposes a list of ViewerInfo entries that callers can also modify.
 */
using System.Collections.Generic;

namespace Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer
{
  public interface IViewerInfoCollection
  {
    List<ViewerInfo> ViewerInfos { get; }
  }
}
