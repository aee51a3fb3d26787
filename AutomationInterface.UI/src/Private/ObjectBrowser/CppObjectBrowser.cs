/*
 * Adapts one browser from the unmanaged ICsBrowserInfo list to IObjectBrowser. The constructor
 * fixes a name taken from the list by index, and every call passes that name to the shared
 * ICsBrowserInfo, so several wrappers can use one list object.
 */
using System.Drawing;

namespace Siemens.AutomationInterface.UI.Private.ObjectBrowser
{
    public class CppObjectBrowser : Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser
    {
        /// <summary>
        /// CSBrowserMediator also stores this wrapper under this name as its key.
        /// </summary>
        private string m_Name;
        private ICsBrowserInfo m_BrowserInfo;

        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        public CppObjectBrowser(ICsBrowserInfo browsers, int index)
        {
            m_BrowserInfo = browsers;
            // With a null list the name stays null.
            m_Name = (browsers != null) ? browsers.GetBrowser(index) : null;
        }

        // IObjectBrowser implementations

        public Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.BrowserResult Browse(ref Siemens.AutomationInterface.Logic.Interfaces.AutomationObjectReference addr, string title, out string displayName, out string logicalPath, out string projectPath)
        {
            // CallBrowser returns one OpenStruct carrying the result and all three strings, which
            // are unpacked into the out parameters; addr may be changed through ref.
            Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.OpenStruct unmanaged = m_BrowserInfo.CallBrowser(m_Name, ref addr, title);
            displayName = unmanaged.DisplayName;
            logicalPath = unmanaged.LogicalPath;
            projectPath = unmanaged.ProjectPath;
            return unmanaged.Result;
        }

        public void BrowserIcon1Get(out Icon icon)
        {
            icon = m_BrowserInfo.GetIcon1(m_Name);
        }

        public void BrowserIcon2Get(out Icon icon)
        {
            icon = m_BrowserInfo.GetIcon2(m_Name);
        }

        public void ObjectTypeIconGet(Siemens.AutomationInterface.Logic.Interfaces.AutomationObjectReference addr, out Icon icon)
        {
            icon = m_BrowserInfo.GetObjectTypeIcon(m_Name, addr);
        }

        public void ObjectTypeNameGet(Siemens.AutomationInterface.Logic.Interfaces.AutomationObjectReference addr, out string typeName)
        {
            typeName = m_BrowserInfo.GetObjectTypeName(m_Name, addr);
        }

        public void TextGet(out string text)
        {
            text = m_BrowserInfo.GetDisplayText(m_Name);
        }

        public void Tooltip1Get(out string toolTip)
        {
            toolTip = m_BrowserInfo.GetTooltip1(m_Name);
        }

        public void Tooltip2Get(out string toolTip)
        {
            toolTip = m_BrowserInfo.GetTooltip2(m_Name);
        }
    }
}
