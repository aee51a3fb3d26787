/*
 * Loads the UI implementation assembly, AutomationInterface.UI.dll, from the directory of the
 * executing assembly and acts as an IServiceProvider over it. GetService maps each of five
 * supported interface types to one fixed type name in that assembly and creates a new instance by
 * name on every call. Any other type is only traced and yields null. m_Assembly is set only in the
 * constructor, so a failed construction leaves no provider to call.
 */
using System;

namespace Siemens.AutomationInterface.UI.Interfaces
{
    /// <summary>
    /// This Class serves as Service Provider for the User Interface
    /// </summary>
    public class UIServiceProvider : IServiceProvider, System.IDisposable
    {
        /// <summary>
        /// Assembly containing UI.
        /// </summary>
        private System.Reflection.Assembly m_Assembly;

        public UIServiceProvider() {
            System.Reflection.Assembly currentAssembly;
            string path;

            currentAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            path = currentAssembly.Location;
            // Keeps the trailing separator so the file name can be appended, e.g. /opt/app/X.dll
            // becomes /opt/app/; if no separator is found past index 0, the file name is appended
            // to the whole path.
            int lastIdx = path.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            if (lastIdx > 0) {
              path = path.Substring(0, lastIdx + 1);
            }
            path += "AutomationInterface.UI.dll";
            // Assembly.LoadFile throws if the file cannot be found or loaded, so construction
            // fails instead of leaving m_Assembly null.
            m_Assembly = System.Reflection.Assembly.LoadFile(path);
        }

        /// <summary>
        /// Dispose all Resources allocated by this Service Provider.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Returns an Object of the desired Type.
        /// </summary>
        public object GetService(Type serviceType)
        {
            object returnValue = null;
            if (serviceType == typeof(Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowserCollection))
            {
                // Assembly.CreateInstance returns null when the named type is not found, so
                // callers still need to check the result.
                returnValue = m_Assembly.CreateInstance("Siemens.AutomationInterface.UI.Private.ObjectBrowser.ObjectBrowserCollection");
            }
            else if (serviceType == typeof(Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer.IDifferenceViewer))
            {
                returnValue = m_Assembly.CreateInstance("Siemens.AutomationInterface.UI.Private.DifferenceViewer.DifferenceViewer");
            }
            else if (serviceType == typeof(Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer.IDifferenceViewerService))
            {
                returnValue = m_Assembly.CreateInstance("Siemens.AutomationInterface.UI.Private.DifferenceViewer.DifferenceViewerService");
            }
            else if (serviceType == typeof(Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer.IDifferenceViewerControl))
            {
                returnValue = m_Assembly.CreateInstance("Siemens.AutomationInterface.UI.Private.DifferenceViewer.DifferenceViewerControl");
            }
            else if (serviceType == typeof(Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer.IViewerInfoCollection))
            {
                returnValue = m_Assembly.CreateInstance("Siemens.AutomationInterface.UI.Private.DifferenceViewer.ViewerInfoCollection");
            }
            else
            {
                // Unknown types do not throw here; the caller receives null.
                System.Diagnostics.Trace.WriteLine(String.Format(
                  "[AutomationInterface.UI.Interfaces] UIServiceProvider::GetService: unknown service type {0}",
                  serviceType.ToString()));
            }
            return returnValue;
        }
    }
}
