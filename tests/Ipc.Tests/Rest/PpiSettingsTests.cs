/*
 * Runs the installed PPI settings program under Mono in each of its modes and checks what it
 * leaves in the per-user registry and in its log. Each test first calls Prepare, which empties the
 * three registry keys, recreates the two profile keys and optionally writes the device panel's
 * size and PPI. It then starts the program and waits either for the process to exit or for a line
 * in the log. Only after that does it read values back through Value and LogText. Dispose removes
 * the keys again, so no test sees another's values.
 */
using System;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Ipc.Tests.Rest
{
    /// <summary>
    /// 095 "PPI Settings" started as it is installed (mono ConsoleApplication2.exe [mode]), against
    /// Mono's per-user registry. The program's own log is C:\users\Public\PPI_Settings.log (one file
    /// of that name in the working folder).
    /// </summary>
    public class PpiSettingsTests : IDisposable
    {
        /// <summary>
        /// Passed to MonoProgram.Start together with the mode argument, which is "default", "auto",
        /// "userdefault" or the empty string.
        /// </summary>
        private const string Exe = "ConsoleApplication2.exe";
        /// <summary>
        /// The tests never open this path themselves; they hand it to the program object's ReadFile
        /// and WaitForText.
        /// </summary>
        private const string Log = @"C:\users\Public\PPI_Settings.log";
        /// <summary>
        /// All three key paths are relative to HKEY_CURRENT_USER.
        /// </summary>
        private const string Metrics = @"Control Panel\Desktop\WindowMetrics";
        private const string Mouse = @"Control Panel\Mouse";
        /// <summary>
        /// Written only when Prepare gets panel values. Without it, the program has no panel
        /// identification to go by.
        /// </summary>
        private const string DevicePanel = @"SOFTWARE\Siemens\DevicePanel";

        /// <summary>
        /// The keys every Windows profile has, and the device panel values when given.
        /// </summary>
        private static MonoProgram Prepare(object x = null, object y = null, object ppi = null)
        {
            // With false, DeleteSubKeyTree does not throw for a key that is missing, so a first
            // run on an empty registry works.
            foreach (var key in new[] { Metrics, Mouse, DevicePanel })
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
            // The key is created empty and its handle is closed at once. The program finds the
            // key, but none of the values the tests look for.
            Registry.CurrentUser.CreateSubKey(Metrics).Close();
            Registry.CurrentUser.CreateSubKey(Mouse).Close();
            // Only x is checked. Every caller passes all three panel values or none.
            if (x != null)
            {
                using (var panel = Registry.CurrentUser.CreateSubKey(DevicePanel))
                {
                    // The arguments arrive as boxed ints, so SetValue stores them as DWORD values.
                    // The metrics the program writes are compared as strings below.
                    panel.SetValue("Display_X", x);
                    panel.SetValue("Display_Y", y);
                    panel.SetValue("Display_PixelPerInch", ppi);
                }
            }
            // Returned unstarted: the registry is ready before any test calls Start.
            return new MonoProgram();
        }

        /// <summary>
        /// xUnit makes a new instance per test and calls Dispose after it, even when an assertion
        /// has failed.
        /// </summary>
        public void Dispose()
        {
            foreach (var key in new[] { Metrics, Mouse, DevicePanel })
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
        }

        /// <summary>
        /// Yields null both for a missing key and for a missing value. The unknown-panel test
        /// relies on this to see that nothing was written.
        /// </summary>
        private static object Value(string key, string name)
        {
            using (var k = Registry.CurrentUser.OpenSubKey(key))
                return k == null ? null : k.GetValue(name);
        }

        private static string LogText(MonoProgram program)
        {
            return program.ReadFile(Log);
        }

        [Fact]
        public void Default_WritesTheWindowsDefaultMetrics_AndExitsWithoutMessage()
        {
            using (var program = Prepare())
            {
                program.Start(Exe, "default");
                // An exit without waiting on anyone is the "exits without message" half of the
                // test name.
                Assert.True(program.WaitForExit());
                Assert.Equal("-330", Value(Metrics, "CaptionHeight"));
                Assert.Equal("-1125", Value(Metrics, "IconVerticalspacing"));
                Assert.Equal("32", Value(Metrics, "Shell Icon Size"));
                Assert.Equal("-15", Value(Metrics, "Shell Icon BPP"));
                Assert.Contains("set to Windows PPI default", LogText(program));
            }
        }

        /// <summary>
        /// The panel values 1366, 768 and 85 reappear in the log as the profile name
        /// 1366x768_PPI85, in the form XxY_PPIppi.
        /// </summary>
        [Fact]
        public void Auto_WithoutMonitorId_TakesTheProfileFromTheDevicePanelValues()
        {
            using (var program = Prepare(1366, 768, 85))
            {
                program.Start(Exe, "auto");
                Assert.True(program.WaitForExit());
                Assert.Equal("-390", Value(Metrics, "CaptionHeight"));
                Assert.Equal("-1140", Value(Metrics, "IconSpacing"));
                Assert.Equal("38", Value(Metrics, "Shell Icon Size"));
                // This mode also writes both double-click sizes under the Mouse key, besides the
                // window metrics.
                Assert.Equal("32", Value(Mouse, "DoubleClickHeight"));
                Assert.Equal("32", Value(Mouse, "DoubleClickWidth"));
                Assert.Contains("set to PPI 1366x768_PPI85", LogText(program));
            }
        }

        [Fact]
        public void UserDefault_WritesTheDefaults_AndAsksForARestart()
        {
            using (var program = Prepare())
            {
                program.Start(Exe, "userdefault");
                // The log line is awaited instead of the exit, because this mode does not exit on
                // its own.
                Assert.True(program.WaitForText(Log, "set to Windows PPI default"));
                Assert.Equal("-330", Value(Metrics, "CaptionHeight"));
                // The restart message waits for the user.
                Thread.Sleep(2000);
                // Still running after two seconds means the restart question is waiting for an
                // answer.
                Assert.False(program.HasExited);
            }
        }

        [Fact]
        public void NoArgument_AppliesThePanelProfile_AndAsksForARestart()
        {
            using (var program = Prepare(1280, 800, 125))
            {
                program.Start(Exe, "");
                // The double-click line is awaited, so by then the window metrics asserted below
                // have been written as well.
                Assert.True(program.WaitForText(Log, "set to Double Click Height and Width"));
                Assert.Equal("-585", Value(Metrics, "CaptionHeight"));
                Assert.Equal("57", Value(Metrics, "Shell Icon Size"));
                Assert.Contains("set to PPI 1280x800_PPI125", LogText(program));
                Thread.Sleep(2000);
                Assert.False(program.HasExited);
            }
        }

        [Fact]
        public void NoArgument_WithoutTheMouseKey_StillAsksForARestartAfterTheMetrics()
        {
            using (var program = Prepare(1280, 800, 125))
            {
                // The Mouse key is removed after Prepare but before Start, so the program meets a
                // profile with no Mouse key.
                Registry.CurrentUser.DeleteSubKeyTree(Mouse, false);
                program.Start(Exe, "");
                Assert.True(program.WaitForText(Log, "no exist!"));
                Assert.Equal("-585", Value(Metrics, "CaptionHeight"));
                Thread.Sleep(2000);
                Assert.False(program.HasExited);
            }
        }

        [Fact]
        public void NoArgument_UnknownPanel_WritesNoMetrics_AndExitsWithoutMessage()
        {
            using (var program = Prepare(1024, 600, 90))
            {
                program.Start(Exe, "");
                Assert.True(program.WaitForExit());
                // The Metrics key exists but stays empty, because 1024x600 at 90 PPI matches no
                // profile.
                Assert.Null(Value(Metrics, "CaptionHeight"));
                Assert.Contains("no display identification found", LogText(program));
            }
        }
    }
}
