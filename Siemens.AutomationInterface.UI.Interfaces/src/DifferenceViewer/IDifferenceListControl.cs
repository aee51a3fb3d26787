/*
 * Contract for a Windows Forms list control that shows one difference tree item in detail and can
 * save its settings.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer
{
  public interface IDifferenceListControl
  {
    Control Control { get; }

    /// <summary>
    /// Receives the item together with its attribute differences and its child node entries.
    /// </summary>
    void DisplayNode(DifferenceTreeItem actItem, IAutomationWorkingContext workingContext, IList<DifferenceAttributes> diffAttrs, IList<DifferenceTreeNodeAttributes> diffNodeAttrs);

    void SaveSettings();
  }
}
