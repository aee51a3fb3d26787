using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ControlCenterInterfaces
{
    /// <summary>
    /// Settings of the control center itself (window, tray, quick action, debug output).
    /// </summary>
    public class PCCKonfig : IKonfiguration
    {
        private const string Filename = "PCCKonfig.xml";
        private static bool global = false;

        public static PCCKonfig Get
        {
            get { return Konfigurationsverwaltung.GibKonfig<PCCKonfig>(Filename, global); }
        }

        public static void Save()
        {
            Konfigurationsverwaltung.SchreibeKonfig(Filename, global);
        }

        public bool ShowAllPlugins { get; set; }
        public bool StartWithWindows { get; set; }
        public bool StartMinimized { get; set; }
        public bool EnableTrayIcon { get; set; }
        public bool MinimizeToTray { get; set; }
        public bool CloseToTray { get; set; }
        public bool EnableQuickAction { get; set; }
        public bool QuickActionStandAlone { get; set; }
        public bool FirstRun { get; set; }
        public bool FirstIfpEth { get; set; }
        /// <summary>
        /// The first three parts of the device servers' default network, with the final dot
        /// ("192.168.1." on a device panel). The default points at this machine.
        /// </summary>
        public string EthernetDefaultNetwork { get; set; }

        public TraceLevel debugTraceLevel { get; set; }
        public bool WriteDebugFile { get; set; }
        public int DebuggerWaitTime { get; set; }
        /// <summary>
        /// "DeviceID;HardwareID" entries that Common.ReadDevices adds to the devices found.
        /// </summary>
        public List<string> debugDevices { get; set; }

        public void Init()
        {
            ShowAllPlugins = false;
            StartWithWindows = true;
            StartMinimized = false;
            EnableTrayIcon = true;
            MinimizeToTray = false;
            CloseToTray = false;
            EnableQuickAction = true;
            QuickActionStandAlone = false;
            FirstRun = true;
            FirstIfpEth = true;
            EthernetDefaultNetwork = "127.0.0.";
            debugTraceLevel = TraceLevel.Error;
            WriteDebugFile = false;
            DebuggerWaitTime = 0;
            debugDevices = new List<string>();
        }

        public static event Action KonfigLoaded;

        public void Loaded()
        {
            KonfigLoaded?.Invoke();
        }
    }
}
