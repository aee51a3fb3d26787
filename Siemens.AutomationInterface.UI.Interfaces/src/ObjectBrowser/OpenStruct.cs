using System;

namespace Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser
{
  /// <summary>
  /// The fields mirror the three out strings and the result of IObjectBrowser.Browse.
  /// </summary>
  public class OpenStruct
  {
    /// <summary>
    /// Object Name shown to User
    /// </summary>
    public String DisplayName;

    /// <summary>
    /// Object Path and Name in logical View
    /// </summary>
    public String ProjectPath;

    /// <summary>
    /// Object Path and Name in physical View
    /// </summary>
    public String LogicalPath;

    public BrowserResult Result;
  }
}
