/*
 * Reports whether a reboot is needed by checking if a side-by-side manifest next to this assembly
 * was written after the last system boot.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace PlcSim.Compact.Service
{
    public class RebootAfterInstall
    {
        const string SxsFileName   = "Siemens.Automation.SideBySide.manifest";

        [DllImport("kernel32")]
        static extern UInt64 GetTickCount64();

        public bool IsRequired()
        {
            try
            {
                var sxsManifestTime  = File.GetLastWriteTimeUtc(GetSxsManifestPath());

                // Boot time is now minus the uptime. Example: 2 h of uptime at 12:00 gives a boot
                // time of 10:00, so a manifest written at 11:00 returns true. Any exception
                // returns false.
                return GetBootTime() < sxsManifestTime;
            }
            catch
            {
                return false;
            }
        }

        private static DateTime GetBootTime()
        {
            // GetTickCount64 gives milliseconds since boot, so the uptime is converted from
            // milliseconds.
            var upTime = TimeSpan.FromMilliseconds(GetTickCount64());
            return DateTime.UtcNow - upTime;
        }

        private static string GetSxsManifestPath()
        {
            var builder = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            return Path.Combine(Path.GetDirectoryName(Uri.UnescapeDataString(builder.Path)) ?? "", SxsFileName);
        }
    }
}
