using System.IO;
using Xunit;

namespace AutomationInterface.Tests
{
    public class ChartCommandTests
    {
        /// <summary>
        /// Job 5 through the platform's joining: the add-in's registration routes the export command to its command
        /// target, which takes only objects under an S7-1500 controller.
        /// </summary>
        [Fact]
        public void ExportCommandReachesTheAddInAndNeedsAnS71500Controller()
        {
            string output = Exchange.Platform.Run(@"AutomationInterface.CompleteExport XmlPath=" + Path.Combine(Exchange.Folder, "Charts.zip") + " @Project");
            Assert.Contains("result: NotExecutedError", output);
        }
    }
}
