/*
 * Exercises the shared configuration singletons as other processes see them. A Save writes the
 * file, and a write from outside is picked up by the file watcher and swapped into the Get
 * instance. WaitFor polls because that reload happens on another thread at no set time. Each test
 * restores what it changed, and the Konfiguration collection keeps these tests from running in
 * parallel with the other tests of that collection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ControlCenterInterfaces;
using HIDLockView;
using Xunit;

namespace Ipc.Tests.Core
{
    /// <summary>
    /// The configuration files the control center, its plug-ins and HidLockCounter share: written
    /// on Save, read back when another program changes them.
    /// </summary>
    [Collection("Konfiguration")]
    public class KonfigurationTests
    {
        /// <summary>
        /// The global flag picks between the two application data folders that
        /// Common.GetAppDataLocalDir returns; the Interlock and LockDisplay files are global,
        /// PCCKonfig.xml is not.
        /// </summary>
        internal static string Pfad(string dateiname, bool global)
        {
            return Path.Combine(Common.GetAppDataLocalDir(global).FullName, dateiname);
        }

        /// <summary>
        /// Checks the condition at least once, then every 50 ms, and returns false once more than
        /// the given time (10 s by default) has passed, so callers wrap it in Assert.True.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            var sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.ElapsedMilliseconds > milliseconds)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>
        /// Writes the file as another program would. Mono refuses a write in this process while the
        /// watcher of this process reads the file (a sharing violation), so it is tried again.
        /// </summary>
        internal static void WriteOutside(string pfad, string text)
        {
            // A write that keeps failing for the whole 10 s fails the test; any exception other
            // than IOException goes straight out.
            Assert.True(WaitFor(() =>
            {
                try
                {
                    File.WriteAllText(pfad, text);
                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
            }));
        }

        [Fact]
        public void InterlockIni_DeviceNamesAndWaitTime_AreSavedAndReloadedAfterAnOutsideChange()
        {
            const string deviceId = @"USB\VID_03EB&PID_2F01&MI_00\TEST";
            // Setting FriendlyName puts the name into InterlockKonfig, which saves it as
            // id<|>name, as the assert below shows.
            new ApiTouchDevice(deviceId).FriendlyName = "Touch 7";
            InterlockKonfig.Get.WaitTime = 42;
            InterlockKonfig.Save();

            var pfad = Pfad(InterlockKonfig.filename, true);
            var text = File.ReadAllText(pfad);
            Assert.Contains("WaitTime=42", text);
            Assert.Contains(deviceId + "<|>Touch 7", text);

            var loaded = 0;
            Action handler = () => loaded++;
            InterlockKonfig.KonfigLoaded += handler;
            try
            {
                // as HidLockCounter, another process, writes it
                WriteOutside(pfad, text.Replace("WaitTime=42", "WaitTime=9"));
                Assert.True(WaitFor(() => InterlockKonfig.Get.WaitTime == 9));
                // KonfigLoaded follows the swap of the values, on the watcher's thread
                Assert.True(WaitFor(() => loaded > 0));
                // The name survives the reload because the text written from outside kept its
                // line.
                Assert.Equal("Touch 7", new ApiTouchDevice(deviceId).FriendlyName);
            }
            finally
            {
                InterlockKonfig.KonfigLoaded -= handler;
                // Removing the test device and saving again leaves it out of the global file for
                // later runs.
                InterlockKonfig.Get.CustomNames.Remove(deviceId);
                InterlockKonfig.Save();
            }
        }

        [Fact]
        public void PccKonfigXml_IsSavedAndReloaded_AndAnUnreadableFileKeepsTheLastValues()
        {
            PCCKonfig.Get.CloseToTray = true;
            // Clearing first makes the list hold exactly one entry, so the sequence comparisons
            // below are exact.
            PCCKonfig.Get.debugDevices.Clear();
            PCCKonfig.Get.debugDevices.Add(@"ACPI\SIE444D\1;TEST");
            PCCKonfig.Save();

            var pfad = Pfad("PCCKonfig.xml", false);
            var text = File.ReadAllText(pfad);
            Assert.Contains("<CloseToTray>true</CloseToTray>", text);

            WriteOutside(pfad, text.Replace("<CloseToTray>true</CloseToTray>", "<CloseToTray>false</CloseToTray>"));
            Assert.True(WaitFor(() => !PCCKonfig.Get.CloseToTray));
            Assert.Equal(new[] { @"ACPI\SIE444D\1;TEST" }, PCCKonfig.Get.debugDevices);

            // A cut-off XML document cannot be read, and there is no change to wait for, so a
            // fixed pause gives the watcher its time; the values from the last good read must
            // still stand.
            WriteOutside(pfad, "<PCCKonfig><CloseToTray>tr");
            Thread.Sleep(1500);
            Assert.False(PCCKonfig.Get.CloseToTray);
            Assert.Equal(new[] { @"ACPI\SIE444D\1;TEST" }, PCCKonfig.Get.debugDevices);
            PCCKonfig.Get.debugDevices.Clear();
            PCCKonfig.Save();
        }

        [Fact]
        public void LockDisplayKonfig_KeepsOnePositionPerScreen()
        {
            var konfig = LockDisplayKonfig.Get;
            konfig.WindowPositions.Clear();

            double x, y;
            // Screen numbers start at 1 here: screen 1 is Screen.AllScreens[0], and with no stored
            // position its default is the top right corner of that working area.
            konfig.GetWindowPosition(1, out x, out y);
            Assert.Equal(Screen.AllScreens[0].WorkingArea.Right, x);
            Assert.Equal(Screen.AllScreens[0].WorkingArea.Top, y);

            konfig.SetWindowPosition("the device name is not necessary here", 1, 600, 40);
            // A screen number one past the count names no screen, so UpdateWindowPositions drops
            // that entry and leaves only screen 1, both in the list and in the file.
            konfig.SetWindowPosition("the device name is not necessary here", Screen.AllScreens.Length + 1, 10, 10);
            konfig.UpdateWindowPositions();

            Assert.Single(konfig.WindowPositions);
            konfig.GetWindowPosition(1, out x, out y);
            Assert.Equal(600, x);
            Assert.Equal(40, y);
            var text = File.ReadAllText(Pfad("LockDisplayKonfig.xml", true));
            Assert.Contains("<X>600</X>", text);
            Assert.DoesNotContain("<Index>" + (Screen.AllScreens.Length + 1) + "</Index>", text);
        }
    }
}
