/*
 * Writes a browser registration file into a folder inside Exchange.Folder and points
 * ALLUSERSPROFILE at that folder. It then asks UIServiceProvider for the browser collection and
 * queries the one listed browser for its text and icon.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Siemens.AutomationInterface.UI.Interfaces;
using Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser;
using Xunit;

namespace AutomationInterface.Tests
{
    public class ObjectBrowserTests
    {
        /// <summary>
        /// The browsers registered in the browser files (here the function-chart adapter's) are found by the
        /// collection the UI service provider makes, and answer through it.
        /// </summary>
        [Fact]
        public void RegisteredBrowserIsListedAndAnswers()
        {
            string allUsers = Path.Combine(Exchange.Folder, "AllUsers");
            string browsers = Path.Combine(allUsers, "Application Data", "Siemens", "AutomationInterface", "meta", "Browsers");
            Directory.CreateDirectory(browsers);
            new XElement("Browsers", new XElement("Browser",
                new XAttribute("DllName", Path.Combine(Path.GetDirectoryName(typeof(ObjectBrowserTests).Assembly.Location), "Siemens.Automation.AutomationInterface.dll")),
                new XAttribute("ClassName", "Siemens.Automation.AutomationInterface.PEBrowser"), new XAttribute("TypeName", "PE_ADDR"), new XAttribute("Platform", "x64")))
                .Save(Path.Combine(browsers, "FunctionCharts.xml"));
            // The variable is changed for the whole process and stays changed after the test. It
            // is set after the registration file is saved and before the collection is requested.
            System.Environment.SetEnvironmentVariable("ALLUSERSPROFILE", allUsers);

            IObjectBrowserCollection collection = (IObjectBrowserCollection)new UIServiceProvider().GetService(typeof(IObjectBrowserCollection));
            // Single requires that the registration folder yields exactly one browser.
            IObjectBrowser browser = collection.Browsers.Single();
            string text;
            browser.TextGet(out text);
            Assert.Equal("Function charts", text);
            System.Drawing.Icon icon;
            browser.BrowserIcon1Get(out icon);
            Assert.NotNull(icon);
        }
    }
}
