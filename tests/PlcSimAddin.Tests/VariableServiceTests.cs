/*
 * Runs variables.txt on a powered-on host and checks that the modify succeeds and that each of
 * five rows is waited on until its monitor shows the value written.
 */
using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>The variable service online from PlatformHost on its example script (examples/PlatformHost/PlcSim).</summary>
    public class VariableServiceTests
    {
        [Fact]
        public void ValuesModifiedOrTypedIntoMonitorCellsAreWrittenToTheControllerAndMonitoredBack()
        {
            string output = PlatformHostRun.Script("variables.txt", "PlcSimPoweredOn");

            Assert.Contains("> SimTable.Modify" + System.Environment.NewLine + "result: Success", output);
            // Each entry is 'value @row', and the text before the first space is the expected
            // monitor value. For example, '4660 @SimTableRow[1]' expects 4660.
            foreach (string row in new[] { "4660 @SimTableRow[1]", "127 @SimTableRow[2]", "127 @SimTableRow[3]", "TRUE @SimTableRow[4]", "300 @SimTableRow[5]" })
            {
                Assert.Contains("> wait PlcSim.SimTable.Adapter.Monitor=" + row + System.Environment.NewLine
                    + "property: PlcSim.SimTable.Adapter.Monitor = " + row.Substring(0, row.IndexOf(' ')), output);
            }
        }
    }
}
