/*
 * Shared helpers for the control center: debug tracing into the error log, gated by the configured
 * trace level; registry and folder lookups that create missing keys and directories; a cached list
 * of Plug-and-Play devices queried through WMI; autostart registration; and bitmap loading.
 * ReadDevices fills the device cache, and IsDevicePresent fills it on first use when it is empty,
 * so later checks search the cached strings without querying WMI again. Most helpers read their
 * settings from PCCKonfig.Get.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace ControlCenterInterfaces
{
    public static class Common
    {
        public const string PipeName = "FrontConfigurationSingleInstance_{3FE7AEF4-BBA9-40CD-A376-3335798CAAE3}";
        public const string KeyActionPipeName = "KeyActionStatusPipe_{4B4CAC5C-0114-4EE1-ACB3-77C56B76F0FA}";
        public const string KeyActionCommandPipeName = "KeyActionCommandPipe_{9CCADFCD-F1DB-4E79-9C58-A90AA693B7CA}";

        /// <summary>
        /// A message is dropped when its level is above the configured one: TraceLevel runs from
        /// Off=0 to Verbose=4, so a configured Info (3) drops Verbose (4) but keeps Error (1). Line
        /// breaks are removed and the level is padded to eight columns, so each call writes one
        /// aligned line, and only when WriteDebugFile is set.
        /// </summary>
        public static void DebugOut(string text, TraceLevel level = TraceLevel.Verbose)
        {
            if (PCCKonfig.Get.debugTraceLevel < level)
                return;
            var debugline = "ICC " + $"{level,-8}" + ": " + text.Replace(Environment.NewLine, "");
            if (PCCKonfig.Get.WriteDebugFile)
                Errorlog.WriteText(debugline);
        }

        /// <summary>
        /// Polls every 100 ms until a debugger attaches or DebuggerWaitTime milliseconds pass; a
        /// value of 2000 gives at most 20 polls, and zero or less returns at once.
        /// </summary>
        public static void WaitForDebugger()
        {
            for (int i = PCCKonfig.Get.DebuggerWaitTime; i > 0; i -= 100)
            {
                if (Debugger.IsAttached)
                    break;
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Cache of entries in the form "DeviceID;first HardwareID", shared by ReadDevices and
        /// IsDevicePresent.
        /// </summary>
        private static readonly List<string> AllDevices = new List<string>();

        public static RegistryKey GetAppRegistryKey(bool writable, bool localmachine = false, string subKeyName = "")
        {
            return OpenSubKey(@"SOFTWARE\Siemens\IpcConfigurationCenter", writable, localmachine, subKeyName);
        }

        public static RegistryKey GetRunKey(bool localmachine = false, bool writable = true)
        {
            return OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", writable, localmachine);
        }

        /// <summary>
        /// Opens the key under HKCU, or under HKLM when localmachine is set, and creates it when it
        /// is missing; the optional sub key is opened or created the same way. A key created here
        /// is opened read-write whatever writable says.
        /// </summary>
        private static RegistryKey OpenSubKey(string keystring, bool writable, bool localmachine = false, string subKeyName = "")
        {
            RegistryKey basekey = localmachine ? Registry.LocalMachine : Registry.CurrentUser;

            var result = basekey.OpenSubKey(keystring, writable) ?? basekey.CreateSubKey(keystring, RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (!string.IsNullOrEmpty(subKeyName))
                result = result.OpenSubKey(subKeyName, writable) ?? result.CreateSubKey(subKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
            return result;
        }

        public static string GetWorkingDir()
        {
            return GetWorkingDir(string.Empty);
        }
        /// <summary>
        /// With global the folder lies under the common application data folder shared by all
        /// users, otherwise under the current user's local one; it is created when missing.
        /// </summary>
        public static DirectoryInfo GetAppDataLocalDir(bool global)
        {
            var path = Environment.GetFolderPath(global ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData);
            if (!path.EndsWith(@"\"))
                path += @"\";
            path += @"Siemens\Automation\IpcConfigurationCenter\";

            var info = new DirectoryInfo(path);
            if (!info.Exists)
                info.Create();

            return info;
        }

        /// <summary>
        ///     liefert das Working Directory <br />
        ///     wenn <param name="subkey" /> angegeben ist wird das WD des Plugins geliefert
        /// </summary>
        public static string GetWorkingDir(string subkey)
        {
            // The directory is taken from the entry assembly's Location, and a null entry assembly
            // throws here.
            var fi = new FileInfo(Assembly.GetEntryAssembly().Location);
            var path = fi.Directory.FullName;
            if (!path.EndsWith(@"\"))
                path += @"\";
            // For a plugin the result is its sub folder under Plugins, e.g. subkey "X" next to an
            // executable in C:\App gives C:\App\Plugins\X\.
            if (!string.IsNullOrEmpty(subkey))
                path += @"Plugins\" + subkey + @"\";
            return path;
        }

        public static void ReadDevices()
        {
            AllDevices.Clear();
            var query = new ManagementObjectSearcher("select DeviceID, HardwareID from Win32_PnPEntity");
            // A device without HardwareID gets an empty string in its place and becomes
            // "DeviceID;". The configured debugDevices are then appended as extra entries.
            AllDevices.AddRange(
                from ManagementBaseObject x in query.Get().Cast<ManagementBaseObject>()
                select x.GetPropertyValue("DeviceID").ToString() + ";" + ((string[])(x.GetPropertyValue("HardwareID") ?? new[] { string.Empty }))[0]);
            AllDevices.AddRange(PCCKonfig.Get.debugDevices);
            foreach (var s in AllDevices)
            {
                DebugOut(s);
            }
        }

        /// <summary>
        /// Each pattern has doubled backslashes reduced to single ones and is matched as a
        /// substring of the cached entries. Matches are summed over all patterns, so an entry hit
        /// by two patterns counts twice. With devicesNeeded 0 the result is always true.
        /// </summary>
        public static bool IsDevicePresent(IEnumerable<string> device, int devicesNeeded = 1)
        {
            if (AllDevices.Count == 0)
                ReadDevices();
            var found = new List<string>();
            foreach (var deviceId in device)
            {
                var s = deviceId.Replace(@"\\", @"\");
                var query = from x in AllDevices
                            where x.Contains(s)
                            select x;

                found.AddRange(query);
            }

            // allgemein zusammengefasst für das Debug Printout
            var devicelistforprint = device.Aggregate(string.Empty, (current, s) => current + (s + " "));

            DebugOut($"{found.Count} Devices like '{devicelistforprint}' found, {devicesNeeded} needed");

            if (found.Count >= devicesNeeded)
                return true;
            return false;
        }

        /// <summary>
        /// Modifies the path HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Run\[AppName]
        /// </summary>
        /// <param name="AppName">the name of the parameter and maybe app which is modified</param>
        public static void setAutoStart(string AppName)
        {
            // Without the Run key this throws instead of creating it. With StartWithWindows the
            // value is set to the entry assembly's path, otherwise it is removed, and a missing
            // value is not an error.
            var rk = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            if (rk == null)
                throw new NotImplementedException();

            if (PCCKonfig.Get.StartWithWindows)
                rk.SetValue(AppName, Assembly.GetEntryAssembly().Location);
            else
                rk.DeleteValue(AppName, false);
        }

        public static BitmapImage LoadBitmapImage(string imagePath)
        {
            BitmapImage source = new BitmapImage();
            source.BeginInit();
            // OnLoad reads the whole image at EndInit so the file is not kept open, and
            // IgnoreImageCache makes a changed file at the same path load anew; imagePath must be
            // absolute.
            source.CacheOption = BitmapCacheOption.OnLoad;
            source.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            source.UriSource = new Uri(imagePath, UriKind.Absolute);
            source.EndInit();
            return source;
        }
    }
}
