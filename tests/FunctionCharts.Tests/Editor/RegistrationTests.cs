using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.CommonServices;
using Xunit;

namespace FunctionCharts.Tests.Editor
{
    /// <summary>
    /// The editor UI's registration (056's FunctionChartsEditor.addin.xml) read by PlatformHost: every DLC and view it
    /// names loads by its id and attaches to the working context, every command id it names finds its target, and the
    /// editor snap-ins leave the objects of other add-ins to theirs.
    /// </summary>
    [Collection("WinForms")]
    public class RegistrationTests
    {
        private static readonly string s_Folder = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void EveryRegisteredDlcAndViewAttachesAndEveryCommandFindsItsTarget()
        {
            var host = PlatformHost.Host.Start(s_Folder, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()),
                "MicroFrame", "FunctionCharts", "FunctionChartsEditor", "Dcc");
            var registration = XDocument.Load(Path.Combine(s_Folder, "FunctionChartsEditor.addin.xml")).Root;
            foreach (string id in registration.Elements().Where(e => e.Attribute("type") != null && e.Name != "Setting").Select(e => (string)e.Attribute("id")))
            {
                Assert.True(host.WorkingContext.DlcManager.Load(id) != null, id);
            }
            var processor = (CommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            // Application.EditObject is taken for an object only (below).
            foreach (string id in registration.Elements("Command").Select(e => (string)e.Attribute("id")).Where(id => id != "Application.EditObject").Distinct())
            {
                Assert.True(processor.FindTarget(processor.CreateCommand(id)) != null, id);
            }
            // The project root is no chart, sequence, trend view or table: no editor snap-in takes it.
            Assert.Null(processor.FindTarget(processor.CreateCommand("Application.EditObject", new ArrayList { host.RootObject })));
        }
    }
}
