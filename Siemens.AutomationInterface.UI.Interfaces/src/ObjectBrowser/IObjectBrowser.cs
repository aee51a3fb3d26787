using System;
using System.Drawing;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser
{
    /// <summary>
    /// Result of the Browse-Operation.
    /// </summary>
  public enum BrowserResult
  {
    /// <summary>
    /// The implicit values 0, 1 and 2 follow declaration order, so inserting or reordering members
    /// changes them.
    /// </summary>
    OK, UserBreak, Error,
    Ok = OK, Cancel = UserBreak, Cancelled = UserBreak
  }

    /// <summary>
    /// Signature that needs to be implemented by the IObjectBrowser.
    /// </summary>
    public interface IObjectBrowser
    {
        /// <summary>
        /// Method that shows the Object Browser.
        /// </summary>
      BrowserResult Browse(ref AutomationObjectReference addr, String title,
        out String displayName, out String logicalPath, out String projectPath);

        /// <summary>
        /// Gets the description of the BrowserObject.
        /// </summary>
        void TextGet(out String text);

        /// <summary>
        /// Getter for the icon of the BrowserObject.
        /// </summary>
        void BrowserIcon1Get(out System.Drawing.Icon icon);

        /// <summary>
        /// Getter for the icon of the BrowserObject for Multiselect.
        /// </summary>
        void BrowserIcon2Get(out System.Drawing.Icon icon);

        /// <summary>
        /// Gets the ToolTip string for the object
        /// </summary>
        void Tooltip1Get(out String toolTip);

        /// <summary>
        /// Gets the ToolTip string for the objects for Multiselect
        /// </summary>
        void Tooltip2Get(out String toolTip);

        /// <summary>
        /// Determines the icon for the object type
        /// </summary>
        /// <param name="addr">reference to the object</param>
        /// <param name="icon">resulting icon</param>
        void ObjectTypeIconGet(AutomationObjectReference addr, out Icon icon);

        /// <summary>
        /// Determines the name of the object type
        /// </summary>
        /// <param name="addr">reference to the object</param>
        /// <param name="typeName">resulting object type name</param>
        void ObjectTypeNameGet(AutomationObjectReference addr, out String typeName);
    }
}
