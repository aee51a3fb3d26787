using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace FunctionCharts.Tests.Logic
{
    /// <summary>
    /// The FunctionCharts registration (044's FunctionCharts.addin.xml) read by PlatformHost; every DLC it names
    /// loads by its id and attaches to the working context, and every command id it names reaches its command target.
    /// </summary>
    public class RegistrationTests
    {
        private static readonly string s_Folder = AppDomain.CurrentDomain.BaseDirectory;

        private static PlatformHost.Host StartHost()
            => PlatformHost.Host.Start(s_Folder, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));

        [Fact]
        public void EveryRegisteredDlcLoadsByItsIdAndAttaches()
        {
            var host = StartHost();
            var registration = XDocument.Load(Path.Combine(s_Folder, "FunctionCharts.addin.xml")).Root;
            foreach (string id in registration.Elements("Dlc").Select(e => (string)e.Attribute("id")))
            {
                Assert.True(host.WorkingContext.DlcManager.Load(id) != null, id);
            }
        }

        [Fact]
        public void ACommandReachesItsRegisteredTarget()
        {
            var host = StartHost();
            // No chart is selected: the chart commands take the command and find nothing to optimise.
            string output = host.Run("FunctionCharts.OptimizeChart");
            Assert.Contains("result:", output);
            Assert.DoesNotContain("unknown command", output);
        }

        [Fact]
        public void AChartCommandReportsItsResultAsFeedback()
        {
            var host = StartHost();
            // Nothing selected: the chart commands delete nothing and report the result through the feedback service.
            string output = host.Run("Common.Delete");
            Assert.Contains("result: Success", output);
            Assert.Contains("feedback: Information: OK", output);
        }
    }
}
