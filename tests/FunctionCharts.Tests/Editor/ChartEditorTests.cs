using System;
using System.IO;
using Xunit;

namespace FunctionCharts.Tests.Editor
{
    /// <summary>
    /// Job 10, a chart editor on a chart of the DCC target system, through PlatformHost: a new chart on a drive object
    /// (FunctionCharts.AddNewChart, the portal's NewChartDlc) is offered only where the target system accepts it, and
    /// SinamicsTarget.ValidateSystem asks the licence, which the licence stand-in refuses.
    /// </summary>
    [Collection("WinForms")]
    public class ChartEditorTests
    {
        [Fact]
        public void ANewChartOnADriveObjectEndsInTheLicenceMessage()
        {
            var host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));
            host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_1 driveObjects:strings=Servo_1");
            string output = host.Run("FunctionCharts.AddNewChart @Drive_1/Servo_1");
            Assert.Contains("result: Failed", output);
            Assert.Contains("No valid licence for SINAMICS DCC", output);
            Assert.DoesNotContain("tree:", output);
        }
    }
}
