/*
 * Exposes a list of IObjectBrowser implementations that callers can also modify.
 */
using System.Collections.Generic;

namespace Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser
{
  public interface IObjectBrowserCollection
  {
    List<IObjectBrowser> Browsers { get; }
  }
}
