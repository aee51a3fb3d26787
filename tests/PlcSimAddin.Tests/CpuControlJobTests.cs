using System;
using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>
    /// Jobs at the task card (the platform's, TaskCard.cs: the user's picks and clicks in the add-in's controls), from
    /// PlatformHost on the tests' scripts (PlcSim/*.txt beside them), with the compact side in process.
    /// </summary>
    public class CpuControlJobTests
    {
        [Fact]
        public void FamilyListSwitchesTheCompactSidesFamilyAfterTheProjectIsClosed()
        {
            string output = PlatformHostRun.Script("family.txt", "PlcSimCompact -a PlcSimTaskCard");

            // With a project open the change asks first; closed unanswered, the list goes back and the family stays.
            Assert.Contains("task card: CpuFamilyControl = S7-1200" + Environment.NewLine + "compact side: family = WELRATOR_S7_1200, ", output);
            Assert.Contains("> PlcSimAddin.Tests.TaskCard CpuFamilyControl=1" + Environment.NewLine + "result: Success" + Environment.NewLine + "feedback: dialog: ", output);
            Assert.Contains("task card: CpuFamilyControl = S7-1500" + Environment.NewLine + "compact side: family = WELRATOR_S7_1500, ", output);
        }

        [Fact]
        public void CompactSideGetsTheProjectsNameAndItsNewNameAndNoneOnceClosed()
        {
            string output = PlatformHostRun.Script("project-name.txt", "PlcSimCompact -a PlcSimTaskCard");

            Assert.Contains("compact side: family = WELRATOR_S7_1200, project = PlcSimNamed, culture = en-US", output);
            Assert.Contains("compact side: family = WELRATOR_S7_1200, project = PlcSimRenamed, culture = en-US", output);
            Assert.Contains("compact side: family = WELRATOR_S7_1200, project = , culture = en-US", output);
        }

        [Fact]
        public void UiLanguageSettingReachesTheCompactSidesCulture()
        {
            string output = PlatformHostRun.Script("ui-language.txt", "PlcSimCompact -a PlcSimTaskCard");

            Assert.Contains("compact side: family = WELRATOR_S7_1200, project = , culture = de-DE", output);
        }

        [Fact]
        public void ScanControlFreezesRunsFiveCyclesAndATimeRunsTheStartupObsAndUnfreezes()
        {
            string output = PlatformHostRun.Script("scan-control.txt", "PlcSimPoweredOn -a PlcSimTaskCard");

            // The runtime's reports, in order: frozen, five cycles counted down, 300 ms, STOP and RUN again (still frozen), unfrozen.
            int at = 0;
            foreach (string report in new[] { "full view: CpuIsPaused = True", "full view: IsBoundedScanRunning = True", "full view: ScanRemainingCount = 4",
                "full view: ScanRemainingCount = 0", "full view: ScanTimeRemainder = 00:00:00.3000000", "full view: ScanTimeRemainder = 00:00:00" + Environment.NewLine,
                "full view: CpuOperatingMode = CPU_OPERATING_MODE_STOP", "full view: CpuOperatingMode = CPU_OPERATING_MODE_RUN",
                "full view: CpuIsPaused = False" })
            {
                at = output.IndexOf(report, at, StringComparison.Ordinal);
                Assert.True(at >= 0, report + " is missing or out of order in:" + Environment.NewLine + output);
            }
            Assert.Contains("feedback: Information: ScansNumberComplete: 5, ", output);
            Assert.Contains("feedback: Information: ScansTimeComplete: 300, ms, ", output);
            Assert.DoesNotContain("error:", output);
        }
    }
}
