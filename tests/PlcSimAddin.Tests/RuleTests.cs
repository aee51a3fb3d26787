/*
 * Checks what the add-in prints when it refuses a command: each test looks for the command echoed
 * after "> " followed by the exact lines printed for it, in the text PlatformHostRun.Script
 * returns for an example script.
 */
using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>What the add-in refuses, from PlatformHost on the example script errors.txt.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Static, so errors.txt runs once, when the class is first used, and its output serves the
        /// first three tests; the last test runs its own script.
        /// </summary>
        private static readonly string Output = PlatformHostRun.Script("errors.txt");

        [Fact]
        public void CommandNoTargetTakesIsReportedUnknown()
        {
            Assert.Contains("> PlcSim.NoSuchCommand" + System.Environment.NewLine + "unknown command: PlcSim.NoSuchCommand", Output);
        }

        [Fact]
        public void TableCommandWithoutAnOpenTableIsUnknown()
        {
            Assert.Contains("> SimTable.AddNewRow" + System.Environment.NewLine + "unknown command: SimTable.AddNewRow", Output);
        }

        [Fact]
        public void RunWithoutAConnectedSimulationIsRefusedWithItsMessage()
        {
            Assert.Contains("> Execute.StartCPU" + System.Environment.NewLine + "result: Handled" + System.Environment.NewLine
                + "feedback: Information: IDS_SIMULATION_NOT_ACTIVE", Output);
        }

        [Fact]
        public void DataBlockNumberTooLongForAnyBlockIsTakenAsAnInvalidAddress()
        {
            Assert.Contains("property: PlcSim.SimTable.Adapter.AddressRedesign = %DB99999999999999999999.DBW0" + System.Environment.NewLine,
                PlatformHostRun.Script("db-number.txt"));
        }
    }
}
