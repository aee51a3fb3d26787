using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>The variable service online (job 11) from PlatformHost on its example script (examples/PlatformHost/PlcSim).</summary>
    public class VariableServiceTests
    {
        [Fact]
        public void ValuesTypedIntoMonitorCellsAreWrittenToTheControllerAndMonitoredBack()
        {
            string output = PlatformHostRun.Script("variables.txt", "PlcSimPoweredOn");

            Assert.Contains("> wait PlcSim.SimTable.Adapter.Monitor=127 @SimTableRow[1]" + System.Environment.NewLine
                + "property: PlcSim.SimTable.Adapter.Monitor = 127", output);
            Assert.Contains("> wait PlcSim.SimTable.Adapter.Monitor=127 @SimTableRow[2]" + System.Environment.NewLine
                + "property: PlcSim.SimTable.Adapter.Monitor = 127", output);
            Assert.Contains("> wait PlcSim.SimTable.Adapter.Monitor=TRUE @SimTableRow[3]" + System.Environment.NewLine
                + "property: PlcSim.SimTable.Adapter.Monitor = TRUE", output);
        }
    }
}
