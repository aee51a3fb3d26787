/*
 * Adjusts Windows desktop metrics in the current user's registry to suit the attached panel, then
 * sets the mouse double-click size and, on Windows 10, the TabletTip EnableDesktopModeAutoInvoke
 * value. Main picks a path from its arguments: it either writes a fixed default metric set or
 * identifies the panel. Identification tries the WMI WmiMonitorID instance name in PPI_DP first,
 * then resolution and pixel-per-inch values stored in the registry in LVDS. Both paths reduce the
 * panel to a resolution_PPI key that PPI_IDs maps to nine values, and SetPPI writes them and sets
 * the shared reboot flag that Main reads to decide on a restart prompt. Every step logs through
 * WriteText to a file and the console.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ConsoleApplication2
{
    class Program
    {
        /// <summary>
        /// Set to true only at the end of a completed SetPPI; Main reads it when run without a
        /// recognised argument to decide whether to show the restart prompt.
        /// </summary>
        public static bool reboot = false;
        /// <summary>
        /// Logged by PPI_IDs and PPI_DP when no known panel matches.
        /// </summary>
        public static string not_display_identification = "no display identification found";
        /// <summary>
        /// Shared by every WriteText call; the file is created on the first write and appended to
        /// afterwards.
        /// </summary>
        static readonly FileInfo Logfile = new FileInfo(@"C:\users\Public\PPI_Settings.log");
        /// <summary>
        /// Restart prompt text and its caption, shown by Main after metrics are written.
        /// </summary>
        public static string Reboot = "Before you can use the settings\nrestart the computer.";
        public static string MScaption = "PPI Settings";

        /// <summary>
        /// Returns true when any Win32_OperatingSystem caption contains Windows 10, ignoring case,
        /// and logs each caption it reads. Any WMI failure or missing Caption lands in the empty
        /// catch and yields false, so Main just skips the TabletTip change.
        /// </summary>
        public static Boolean GetOSVersionAndCaption()
        {
            ManagementObjectSearcher mosOs = new ManagementObjectSearcher("SELECT Caption, Version FROM Win32_OperatingSystem");
            try
            {
                foreach (ManagementBaseObject objOs in mosOs.Get())
                {
                    string os = objOs["Caption"].ToString();
                    WriteText("OSVersion: "+os);
                    string pattern = "Windows 10";
                    // The pattern has no special characters, so this acts as a case-insensitive
                    // substring test: a caption such as Windows 10 Pro matches, Windows 11 Pro
                    // does not.
                    if (Regex.IsMatch(os, pattern, RegexOptions.IgnoreCase))
                    {
                        return true;
                    }
                }
            }
            catch
            {

            }
            return false;            
        }

        /// <summary>
        /// Appends a line of the form yyyyMMdd-HH:mm:ss followed by the text to the log file and
        /// echoes it to the console. Any I/O failure prints the exception and ends the whole
        /// process with exit code 0, so a caller never regains control after a failed log write.
        /// </summary>
        public static void WriteText(string text)
        {
            try
            {
                FileStream fs = null;
                // FileInfo caches Exists from when it was last read; refreshing picks up a file
                // created by an earlier call so later writes append instead of recreating it.
                Logfile.Refresh();
                fs = !Logfile.Exists
                    ? Logfile.Create()
                    : new FileStream(Logfile.FullName, FileMode.Append);
                var sw = new StreamWriter(fs);
                var output = DateTime.Now.ToString("yyyyMMdd-HH:mm:ss") + " " + text;
                sw.WriteLine(output);
                Console.WriteLine(output);
                // Closing the writer flushes the line into the stream before the stream itself is
                // closed.
                sw.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("PPI_SEttings log Error --> Exception!" + ex.ToString());
                Environment.Exit(0);
            }

        }
        
         /// <summary>
         /// Writes the fixed default metric set through SetPPI, using the same nine-value layout as
         /// PPI_IDs. If the WindowMetrics key is missing, SetPPI ends the process before the log
         /// line is written.
         /// </summary>
         public static void PPI_default()
         {
             string[] args = { "-330", "-1125", "-285", "-255", "-15", "1", "32", "-60", "-15" };
             SetPPI(args);
             WriteText("set to Windows PPI default");
         }

         /// <summary>
         /// Sets both double-click rectangle sizes to 32, stored as string values. Only an existing
         /// key is opened; if it is absent, the step is logged and skipped rather than ending the
         /// process.
         /// </summary>
         public static void MouseSetSettings()
         {
             string SubKey = @"Control Panel\Mouse\";
             RegistryKey rkKey = Registry.CurrentUser.OpenSubKey(SubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
             if (rkKey == null)
             {
                 WriteText("IPC Key " + SubKey + " no exist!");
                 return;
             }

             WriteText("set to Double Click Height and Width ");
             rkKey.SetValue("DoubleClickHeight", "32");
             rkKey.SetValue("DoubleClickWidth", "32");
             rkKey.Close();   
         }

         /// <summary>
         /// Stores 1 as a DWORD, since SetValue with an int writes REG_DWORD. The key is not
         /// created, so a user without it only gets a log line. Main calls this only after
         /// GetOSVersionAndCaption returns true.
         /// </summary>
         public static void EnableDesktopModeAutoInvoke()
         {
             string SubKey = @"SOFTWARE\Microsoft\TabletTip\1.7\";
             RegistryKey rkKey = Registry.CurrentUser.OpenSubKey(SubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
             if (rkKey == null)
             {
                 WriteText("IPC Key " + SubKey + " no exist!");
                 return;
             }

             WriteText("Enable Desktop Mode Auto Invoke");
             rkKey.SetValue("EnableDesktopModeAutoInvoke", 1);
             rkKey.Close();
         }
        
        /// <summary>
        /// Writes Keysargs to the user's WindowMetrics key by position: 0 to all four caption
        /// sizes, 1 to both icon spacings, 2 to menu size, 3 to scroll size, then 4 BorderWidth, 5
        /// IconTitleWrap, 6 Shell Icon Size, 7 PaddedBorderWidth and 8 Shell Icon BPP. Fewer than
        /// nine elements throws at the first missing index, after the earlier values are already
        /// written. All values are stored as strings.
        /// </summary>
        private static void SetPPI(string[] Keysargs)
        {
            string SubKey = @"Control Panel\Desktop\WindowMetrics\";
            RegistryKey rkKey = Registry.CurrentUser.OpenSubKey(SubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
            // A missing key ends the process here, so nothing below runs, reboot stays false and
            // no restart prompt appears.
            if (rkKey == null)
            {
                WriteText("IPC Key " + SubKey + " no exist!");
                reboot = false;
                Environment.Exit(0);
            }            


            string[] captionKeys = { "CaptionHeight", "CaptionWidth", "SmCaptionHeight", "SmCaptionWidth" };
            foreach (string key in captionKeys)
            {
                rkKey.SetValue(key, Keysargs[0]);
            }

            string[] iconKeys = { "IconSpacing", "IconVerticalspacing" };
            foreach (string key in iconKeys)
            {
                rkKey.SetValue(key, Keysargs[1]);
            }

            string[] menuKeys = { "MenuHeight", "MenuWidth" };
            foreach (string key in menuKeys)
            {
                rkKey.SetValue(key, Keysargs[2]);
            }

            string[] scrollKeys = { "ScrollHeight", "ScrollWidth" };
            foreach (string key in scrollKeys)
            {
                rkKey.SetValue(key, Keysargs[3]);
            }

            rkKey.SetValue("BorderWidth", Keysargs[4]);

            rkKey.SetValue("IconTitleWrap", Keysargs[5]);

            rkKey.SetValue("Shell Icon Size", Keysargs[6]);

            rkKey.SetValue("PaddedBorderWidth", Keysargs[7]);

            rkKey.SetValue("Shell Icon BPP", Keysargs[8]);

            rkKey.Close();

            // Reached only when every write succeeded; Main reads this flag to decide on the
            // restart prompt.
            reboot = true;                     
        }
        
        /// <summary>
        /// Maps a panel key of the form resolution_PPIn to a metric set, applies it and returns
        /// true; unmatched input logs the not-found text and returns false. Tests use Contains and
        /// run top to bottom, so the first listed key found anywhere in lpString wins: for example
        /// 1366x768_PPI85 fails the six earlier tests and gets -390, -1140 and the rest of its set.
        /// Several keys share one set, such as the 1920x1080 keys at 119, 93 and 102.
        /// </summary>
        public static bool PPI_IDs(string lpString)
        {
            if (lpString.Contains("1920x1080_PPI119"))
            {
                string[] args = { "-465", "-1380", "-300", "-390", "-15", "1", "46", "-90", "-14" };
                SetPPI(args);
                WriteText("set to PPI 1920x1080_PPI119");
                return true;
            }
           
            else if (lpString.Contains("1920x1080_PPI93"))
            {
                string[] args = { "-465", "-1380", "-300", "-390", "-15", "1", "46", "-90", "-14" };
                SetPPI(args);
                WriteText("set to PPI 1920x1080_PPI93");
                return true;
            }
            
            else if (lpString.Contains("1920x1080_PPI141"))
            {
                string[] args = { "-585", "-1710", "-360", "-465", "-15", "1", "57", "-90", "-16" };
                SetPPI(args);
                WriteText("set to PPI 1920x1080_PPI141");
                return true;
            }
           
            else if (lpString.Contains("1920x1080_PPI102"))
            {
                string[] args = { "-465", "-1380", "-300", "-390", "-15", "1", "46", "-90", "-14" };
                SetPPI(args);
                WriteText("set to PPI 1920x1080_PPI102");
                return true;
            }
            
            else if (lpString.Contains("1366x768_PPI101"))
            {
                string[] args = { "-450", "-1320", "-270", "-360", "-15", "1", "44", "-70", "-16" };
                SetPPI(args);
                WriteText("set to PPI 1366x768_PPI101");
                return true;
            }
            
            else if (lpString.Contains("1366x768_PPI100"))
            {
                string[] args = { "-450", "-1320", "-270", "-360", "-15", "1", "44", "-70", "-16" };
                SetPPI(args);
                WriteText("set to PPI 1366x768_PPI100");
                return true;
            }
           
            else if (lpString.Contains("1366x768_PPI85"))
            {
                string[] args = { "-390", "-1140", "-270", "-315", "-15", "1", "38", "-90", "-14" };
                SetPPI(args);
                WriteText("set to PPI 1366x768_PPI85");
                return true;
            }
           
            else if (lpString.Contains("1280x800_PPI125"))
            {
                string[] args = { "-585", "-1710", "-270", "-360", "-15", "1", "57", "-90", "-16" };
                SetPPI(args);
                WriteText("set to PPI 1280x800_PPI125");
                return true;
            }
            
            else if (lpString.Contains("1280x800_PPI98"))
            {
                string[] args = { "-450", "-1320", "-270", "-360", "-15", "1", "44 ", "-70", "-16" };
                SetPPI(args);
                WriteText("set to PPI 1280x800_PPI98");
                return true;
            }

            else if (lpString.Contains("800x480_PPI103"))
            {
                string[] args = { "-495", "-1440", "-300", "-390", "-15", "1", "48 ", "-90", "-16" };
                SetPPI(args);
                WriteText("set to PPI 800x480_PPI103");
                return true;
            }

            else if (lpString.Contains("800x480_PPI133"))
            {
                string[] args = { "-615", "-1800", "-375", "-480", "-15", "1", "60 ", "-90", "-16" };
                SetPPI(args);
                WriteText("set to PPI 800x480_PPI133");
                return true;
            }
            WriteText(not_display_identification);
            return false;
        }
        
        /// <summary>
        /// Fallback when WMI gives no known panel: reads Display_X, Display_Y and
        /// Display_PixelPerInch from the key below and builds the PPI_IDs key, so 1366, 768 and 85
        /// give 1366x768_PPI85. A missing value makes ToString throw, which the catch logs. The
        /// PPI_IDs result is ignored, so an unknown combination leaves only a log line and reboot
        /// false.
        /// </summary>
        public static void LVDS()
        {
            try
            {
                String displayInfos;
                string SubKey = @"SOFTWARE\Siemens\DevicePanel\";
                RegistryKey rkKey = Registry.CurrentUser.OpenSubKey(SubKey, RegistryKeyPermissionCheck.ReadSubTree);
                // A missing key is logged and the method returns without touching any metrics.
                if (rkKey == null)
                {
                    WriteText("IPC Key " + SubKey + " no exist!");
                    return;
                }
                string x = rkKey.GetValue("Display_X").ToString();
                string y = rkKey.GetValue("Display_Y").ToString();
                string ppi = rkKey.GetValue("Display_PixelPerInch").ToString();
                string resolution = x + "x" + y;
                string PPI = "PPI" + ppi;
                string lpString = resolution + "_" + PPI;
                WriteText("WELRATOR DMI:"+SubKey);               
                PPI_IDs(lpString);
                
            }
            catch (Exception ex)
            {
                WriteText("Error --> Exception!" + ex.ToString());
            }          
        }

        /// <summary>
        /// Reads WmiMonitorID from root\wmi, logs every property of the monitor, and maps its
        /// InstanceName prefix to a PPI_IDs key. Both the match and no-match branches return, so
        /// only the first monitor WMI returns decides the result; with no monitors the loop does
        /// not run and false is returned. True means metrics were written through PPI_IDs.
        /// </summary>
        public static bool PPI_DP()
        {
            // A machine without the root\wmi monitor classes (or without WMI) throws here; that
            // counts as no identification, so Main falls back to the stored LVDS values.
            try {
            SelectQuery query1 = new SelectQuery("SELECT * FROM WmiMonitorID");
            using (ManagementObjectSearcher searcher1 = new ManagementObjectSearcher(new ManagementScope(@"root\wmi"), query1))
            {
                foreach (ManagementObject obj1 in searcher1.Get())
                {
                    string instanceName = obj1["InstanceName"].ToString();
                    foreach (PropertyData prpt in obj1.Properties)
                    {
                        string s2 = "";
                        if (prpt.Value != null)
                        {
                            // Formats each value for the log by its runtime type: string arrays
                            // get a space after each item, UInt16 arrays are turned into text one
                            // code at a time, and anything else uses ToString. A null value logs
                            // the name with an empty value.
                            switch (prpt.Value.GetType().ToString())
                            {
                                case "System.String[]":
                                    string[] str = (string[])prpt.Value;
                                    foreach (string st in str)
                                    {
                                        s2 += st + " ";
                                    }
                                    break;
                                case "System.UInt16[]":
                                    ushort[] shortData = (ushort[])prpt.Value;
                                    foreach (ushort st in shortData)
                                    {
                                        // Each code becomes its character; the comparison sees the
                                        // running prefix, so the log line fires only at the moment
                                        // the first three codes spell SIE.
                                        s2 += Char.ConvertFromUtf32(st);
                                        if (s2 == "SIE") WriteText("Siemens devices display found --> " + s2);
                                    }
                                    break;
                                default:
                                    s2 = prpt.Value.ToString();
                                    break;
                            }
                        }
                        WriteText(prpt.Name + ": " + s2);
                    }
                    WriteText("Display ID :" + instanceName);
                    // Groups are checked in order, so an ID listed in more than one group, such as
                    // SIE8123, gets the values of the first group that lists it.
                    if ((instanceName.StartsWith("DISPLAY\\SIE8100") || instanceName.StartsWith("DISPLAY\\SIE8101")
                        || instanceName.StartsWith("DISPLAY\\SIE8102") || instanceName.StartsWith("DISPLAY\\SIE8103")
                        || instanceName.StartsWith("DISPLAY\\SIE8104") || instanceName.StartsWith("DISPLAY\\SIE8120")
                        || instanceName.StartsWith("DISPLAY\\SIE8123") || instanceName.StartsWith("DISPLAY\\SIE8143")))
                    {
                        // PPI_IDs already logs the chosen set, so each matching branch writes that
                        // line twice.
                        PPI_IDs("1280x800_PPI98");
                        WriteText("set to PPI 1280x800_PPI98");
                        return true;
                    }
                    else if ((instanceName.StartsWith("DISPLAY\\SIE8114") || instanceName.StartsWith("DISPLAY\\SIE8115")
                        || instanceName.StartsWith("DISPLAY\\SIE8142")))
                    {
                        PPI_IDs("1280x800_PPI125");
                        WriteText("set to PPI 1280x800_PPI125");
                        return true;
                    }
                    else if ((instanceName.StartsWith("DISPLAY\\SIE8105") || instanceName.StartsWith("DISPLAY\\SIE8106")
                        || instanceName.StartsWith("DISPLAY\\SIE8107") || instanceName.StartsWith("DISPLAY\\SIE8108")
                        || instanceName.StartsWith("DISPLAY\\SIE8121") || instanceName.StartsWith("DISPLAY\\SIE8110")
                        || instanceName.StartsWith("DISPLAY\\SIE8111") || instanceName.StartsWith("DISPLAY\\SIE8124")
                        || instanceName.StartsWith("DISPLAY\\SIE8130") || instanceName.StartsWith("DISPLAY\\SIE8132")
                        || instanceName.StartsWith("DISPLAY\\SIE8147") || instanceName.StartsWith("DISPLAY\\SIE8144")))
                    {
                        PPI_IDs("1366x768_PPI85");
                        WriteText("set to PPI 1366x768_PPI85");
                        return true;
                    }
                    else if ((instanceName.StartsWith("DISPLAY\\SIE810E") || instanceName.StartsWith("DISPLAY\\SIE8123")
                        || instanceName.StartsWith("DISPLAY\\SIE810F") || instanceName.StartsWith("DISPLAY\\SIE8146")))
                    {
                        PPI_IDs("1366x768_PPI100");
                        WriteText("set to PPI 1366x768_PPI100");
                        return true;
                    }
                    else if ((instanceName.StartsWith("DISPLAY\\SIE8109") || instanceName.StartsWith("DISPLAY\\SIE810A")
                        || instanceName.StartsWith("DISPLAY\\SIE810B") || instanceName.StartsWith("DISPLAY\\SIE810C")
                        || instanceName.StartsWith("DISPLAY\\SIE8122") || instanceName.StartsWith("DISPLAY\\SIE810D")
                        || instanceName.StartsWith("DISPLAY\\SIE8112") || instanceName.StartsWith("DISPLAY\\SIE8113")
                        || instanceName.StartsWith("DISPLAY\\SIE8125") || instanceName.StartsWith("DISPLAY\\SIE8131")
                        || instanceName.StartsWith("DISPLAY\\SIE8148") || instanceName.StartsWith("DISPLAY\\SIE8145") || instanceName.StartsWith("DISPLAY\\SIE8135")))
                    {
                        PPI_IDs("1920x1080_PPI102");
                        WriteText("set to PPI 1920x1080_PPI102");
                        return true;
                    }
                    else if ((instanceName.StartsWith("DISPLAY\\SIE8116") || instanceName.StartsWith("DISPLAY\\SIE8133")))
                    {
                        PPI_IDs("1920x1080_PPI141");
                        WriteText("set to PPI 1920x1080_PPI141");
                        return true;
                    }
                    else if ((instanceName.StartsWith("DISPLAY\\SIE8149")))
                    {
                        PPI_IDs("1920x1080_PPI93");
                        WriteText("set to PPI 1920x1080_PPI93");
                        return true;
                    }
                    else if ((instanceName.StartsWith("DISPLAY\\SIE8117") || instanceName.StartsWith("DISPLAY\\SIE8134")))
                    {
                        PPI_IDs("1920x1080_PPI119");
                        WriteText("set to PPI 1920x1080_PPI119");
                        return true;
                    }
                    else if ((instanceName.StartsWith("DISPLAY\\SIE8140")))
                    {
                        PPI_IDs("800x480_PPI133");
                        WriteText("set to PPI 800x480_PPI133");
                        return true;
                    }
                    else if ((instanceName.StartsWith("DISPLAY\\SIE8141")))
                    {
                        PPI_IDs("800x480_PPI103");
                        WriteText("set to PPI 800x480_PPI103");
                        return true;
                    }
                    else
                    {
                        // No prefix matched; returning false makes Main fall back to LVDS.
                        WriteText(not_display_identification);
                        return false;
                    }
                }
            }
            } catch (Exception ex) { WriteText("Error --> Exception!" + ex.Message); }
            // Reached after an exception, which is logged with its message only, or when WMI lists
            // no monitor.
            return false;
        }
       
        /// <summary>
        /// Arguments are matched as whole, case-sensitive elements. default writes the default
        /// metrics silently; auto identifies the panel and applies the panel, mouse and TabletTip
        /// settings without any prompt; userdefault writes the defaults and always shows the
        /// restart prompt. With none of these, the auto steps run and the prompt depends on reboot.
        /// Each recognised branch exits, so with several arguments the first in this order applies.
        /// </summary>
        static void Main(string[] args)
        {                
            if (args.Contains("default"))
            {                
                PPI_default();
                Environment.Exit(0);
            }
            if (args.Contains("auto"))
            {
                // LVDS runs only when WMI identification returned false.
                if (!PPI_DP()) LVDS();
                MouseSetSettings();
                if(GetOSVersionAndCaption()) EnableDesktopModeAutoInvoke();                       
                Environment.Exit(0);
            }
            if (args.Contains("userdefault"))
            {
                PPI_default();
                MessageBox.Show(Reboot, MScaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Environment.Exit(0);
            }
            if (!PPI_DP()) LVDS();
            MouseSetSettings();
            if (GetOSVersionAndCaption()) EnableDesktopModeAutoInvoke();
            // Without arguments the prompt appears only when metrics were written.
            if (reboot == true)
            {                
                MessageBox.Show(Reboot, MScaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Environment.Exit(0);
            }       
        }
    }
      
}
