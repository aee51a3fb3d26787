/*
 * Collects a description of the local machine for binding: computer name, the operating system
 * caption extended with an embedded flag and architecture, firmware strings from the native
 * DMIData library, battery state from WMI, and active network adapters. GetInformation runs the
 * WMI, registry, battery and adapter steps in order, while GetDMIData is a separate call that must
 * bracket its reads between DMIInit and DMIExit. Results land in public properties, but
 * PropertyChanged is raised only for Batteries and Adapters. SetBatteryInformation merges
 * batteries by name to keep one entry per name, and GetAllNics joins three sources to decide which
 * adapters to list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Threading;
using Microsoft.Win32;

namespace DeviceInformation
{
    public class DeviceInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// All four imports resolve this library by the normal DLL search and use the Cdecl calling
        /// convention.
        /// </summary>
        private const string BinaryName = "DMIData.dll";

        [DllImport(BinaryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DMIInit();

        [DllImport(BinaryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DMIExit();

        /// <summary>
        /// The StringBuilder is the caller's output buffer and StringSize is passed as its
        /// capacity.
        /// </summary>
        [DllImport(BinaryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DMIGetString(uint Type, uint Entry, StringBuilder String, int StringSize);

        [DllImport(BinaryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DMIGetType129(int Major, int Minor, int Index, StringBuilder Data, int DataSize);

        public event PropertyChangedEventHandler PropertyChanged;

        #region public Properties

        public string Computername { get; set; }
        public string Devicetype { get; set; }
        public string Orderno { get; set; }
        public string BiosVer { get; set; }
        public string UpTime { get; set; }
        public string Operatingsystem { get; set; }
        public List<DeviceFan> Fans { get; set; }
        public ObservableCollection<DeviceBattery> Batteries { get; set; }
        public ObservableCollection<NicInfoContainer> Adapters { get; set; }
        public int BatteryCount { get; set; }
        public int AdapterCount { get; set; }

        #endregion public Properties

        #region public void GetDMIData()

        public void GetDMIData()
        {
            // Only a zero status counts as success; any other value leaves BiosVer, Devicetype and
            // Orderno untouched, which is null on a fresh instance.
            var status = DMIInit();
            if (status == 0)
            {
                // One 256-character buffer serves all three reads; Clear empties it between reads
                // while keeping the capacity passed as the size.
                var sb = new StringBuilder(256);
                // The return values of the individual reads are not inspected, so a read that
                // writes nothing yields an empty string.
                DMIGetType129(6, 2, 0, sb, sb.Capacity);

                BiosVer = sb.ToString();
                sb.Clear();

                DMIGetString(1, 5, sb, sb.Capacity);
                Devicetype = sb.ToString();
                sb.Clear();

                DMIGetString(1, 6, sb, sb.Capacity);
                Orderno = sb.ToString();

                // DMIExit is reached only on the success path, pairing it with the DMIInit that
                // returned zero.
                DMIExit();
            }
        }

        #endregion public void GetDMIData()

        /// <summary>
        ///     Device constructor
        /// </summary>
        public DeviceInfo()
        {
            // The collections exist from construction so SetBatteryInformation and bindings can
            // use them before any read; Fans stays null.
            Batteries = new ObservableCollection<DeviceBattery>();
            Adapters = new ObservableCollection<NicInfoContainer>();
        }

        /// <summary>
        ///     Reads battery
        ///     information from WMI
        /// </summary>
        /// <returns>Battery information</returns>
        public static DeviceBattery GetBatteryInformation()
        {
            // All Win32_Battery instances write into one DeviceBattery, so with two batteries the
            // later instance's values overwrite the earlier one's; with none, the result has a
            // null Name, charge 0 and a null mode.
            var searcher = new ManagementObjectSearcher("Select * FROM Win32_Battery");
            var objects = searcher.Get();
            var battery = new DeviceBattery();

            foreach (var o in objects)
            {
                foreach (var p in ((ManagementObject) o).Properties)
                {
                    // get battery name
                    if (p.Name.Equals("Description"))
                    {
                        battery.Name = p.Value.ToString();
                    }

                    // get battery charge in percent
                    if (p.Name.Equals("EstimatedChargeRemaining"))
                    {
                        try
                        {
                            // A null value or text that does not convert throws here; the catch
                            // leaves StateOfCharge at its previous value, 0 on a new object, and
                            // moves to the next property.
                            battery.StateOfCharge = Convert.ToDouble(p.Value.ToString());
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }

                    // get battery status
                    if (p.Name.Equals("BatteryStatus"))
                    {
                        // The numeric status is matched as text, e.g. a value of 2 gives "AC
                        // Power", and anything outside 1 to 11 gives "Unknown".
                        switch (p.Value.ToString())
                        {
                            case "1":
                                battery.BatteryMode = "Discharging";
                                break;

                            case "2":
                                battery.BatteryMode = "AC Power";
                                break;

                            case "3":
                                battery.BatteryMode = "Fully Charged";
                                break;

                            case "4":
                                battery.BatteryMode = "Low";
                                break;

                            case "5":
                                battery.BatteryMode = "Critical";
                                break;

                            case "6":
                                battery.BatteryMode = "Charging";
                                break;

                            case "7":
                                battery.BatteryMode = "Charging and High";
                                break;

                            case "8":
                                battery.BatteryMode = "Charging and Low";
                                break;

                            case "9":
                                battery.BatteryMode = "Charging and Critical";
                                break;

                            case "10":
                                battery.BatteryMode = "Undefined";
                                break;

                            case "11":
                                battery.BatteryMode = "Partially Charged";
                                break;

                            default:
                                battery.BatteryMode = "Unknown";
                                break;
                        }
                    }
                }
            }

            return battery;
        }

        /// <summary>
        ///     Sets battery
        ///     information
        /// </summary>
        public void SetBatteryInformation(DeviceBattery battery)
        {
            // The lookup by Name runs before the dispatcher call, and string.Equals treats two
            // null names as equal, so unnamed batteries merge into one entry.
            var observedBattery = Batteries.FirstOrDefault(b => string.Equals(b.Name, battery.Name));

            // Dispatcher.CurrentDispatcher belongs to the calling thread, so Invoke runs the
            // delegate synchronously on that same thread.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                if (observedBattery == null)
                {
                    Batteries.Add(battery);
                    // Example: the first call adds the battery and sets BatteryCount to 1; a
                    // second call with the same Name only copies charge and mode onto the stored
                    // object, whose setters notify, and leaves the count unchanged.
                    BatteryCount = Batteries.Count;
                    OnPropertyChanged(nameof(Batteries));
                }
                else
                {
                    observedBattery.StateOfCharge = battery.StateOfCharge;
                    observedBattery.BatteryMode = battery.BatteryMode;
                }
            });
        }

        #region public void GetInformation(bool isTablet)

        public void GetInformation(bool isTablet)
        {
            Computername = Environment.MachineName;

            var searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
            var collection = searcher.Get();
            foreach (var queryObj in collection)
            {
                // Only the first instance is read; the loop breaks after it.
                Operatingsystem = queryObj["Caption"].ToString();
                break;
            }


            // Finde heraus, ob EWF gesetzt ist: SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanel\\NameSpace\\{F82DF8F7-8B9F-442E-A48C-818EA735FF9B} - wenn nicht gefunden , EWF(E)
            if (Operatingsystem.Contains("Embedded"))
            {
                var path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\ControlPanel\NameSpace\{F82DF8F7-8B9F-442E-A48C-818EA735FF9B}";
                // Only captions containing "Embedded" (case-sensitive) reach this check, and
                // OpenSubKey opens the key read-only.
                var key = Registry.LocalMachine.OpenSubKey(path);
                if (key == null)
                {
                    // The flag is appended with no space, and the architecture is added later with
                    // a space, giving "<caption>(E) <architecture>".
                    Operatingsystem += "(E)";
                }
                else
                {
                    Operatingsystem += "(P)";
                    key.Close();
                }
            }

            // A second query reads the architecture, again taking only the first instance.
            var bitNessProvider = new ManagementObjectSearcher("SELECT OSArchitecture FROM Win32_OperatingSystem");

            var osBitNessCollection = bitNessProvider.Get();

            foreach (var queryObj in osBitNessCollection)
            {
                Operatingsystem += " " + queryObj["OSArchitecture"].ToString();
                break;
            }

            // Non-tablet calls leave Batteries as it was.
            if (isTablet)
            {
                // get battery information
                var batteryInformation = GetBatteryInformation();
                SetBatteryInformation(batteryInformation);
            }

            // Adapters are re-read on every call, replacing the previous list.
            ReadNetworkAdapters();
        }

        #endregion public void GetInformation(bool isTablet)

        #region public void ReadNetworkAdapters()

        /// <summary>
        ///     Reads network adapters
        ///     information from OS
        /// </summary>
        public void ReadNetworkAdapters()
        {
            // A new collection replaces the old one rather than clearing it, so bindings learn of
            // it only from the PropertyChanged raised at the end; AdapterCount raises nothing
            // itself.
            Adapters = new ObservableCollection<NicInfoContainer>();

            foreach (var adapter in GetAllNics())
            {
                Adapters.Add(adapter);
            }

            AdapterCount = Adapters.Count;

            OnPropertyChanged(nameof(Adapters));
        }

        #endregion public void ReadNetworkAdapters()

        /// <summary>
        /// Each Win32_NetworkAdapterConfiguration with a MAC and an IP list is joined by Index to
        /// Win32_NetworkAdapter for type, connection name, status and GUID, then by GUID to a .NET
        /// NetworkInterface for operational status and type.
        /// </summary>
        public static IEnumerable<NicInfoContainer> GetAllNics(bool skipWlanAdapters = false)
        {
            var mgmtInfo = new ManagementClass("Win32_NetworkAdapterConfiguration");
            var adapterInfo = new ManagementClass("Win32_NetworkAdapter");

            var instances = mgmtInfo.GetInstances();
            List<NicInfoContainer> infoContainers = new List<NicInfoContainer>();

            foreach (var baseObject in instances)
            {
                bool skipNic = false;

                var macAddress = (string) baseObject.GetPropertyValue("MACAddress");

                if (macAddress == null)
                {
                    continue;
                }

                var mgmtObject = (ManagementObject)baseObject;
                var ipAddrObject = mgmtObject.GetPropertyValue("IPAddress");

                if (ipAddrObject == null)
                {
                    continue;
                }

                // Only the first entry of the IP and subnet arrays is kept.
                var ipAddress = ((string[]) ipAddrObject)[0];
                var subnetAddress = ((string[]) mgmtObject.GetPropertyValue("IPSubnet"))[0];

                var indexObj = mgmtObject.GetPropertyValue("Index");
                // The raw indexObj is kept as well, because the join below compares boxed values
                // rather than the parsed int.
                var index = Int32.Parse(indexObj.ToString());

                var dhcpEnabledObj = mgmtObject.GetPropertyValue("DHCPEnabled");
                // The boolean is read through its string form, so only a value printing as "True"
                // counts as DHCP-enabled.
                var isDhcpEnabled = "True".Equals(dhcpEnabledObj.ToString());

                // Win32_NetworkAdapter is enumerated again for every configuration, so ten
                // configurations mean ten enumerations.
                var adapterInstances = adapterInfo.GetInstances();
                var connectionName = String.Empty;
                var connectionStatus = 0;
                var macId = String.Empty;

                foreach (var adapterInstance in adapterInstances)
                {
                    // Boxed Equals matches only when both values have the same type and value.
                    if (!indexObj.Equals(adapterInstance.GetPropertyValue("Index")))
                    {
                        continue;
                    }

                    // AdapterTypeID 9 == WIFI adapter, mac does not change - should be removed from adapter list

                    if ((ushort)adapterInstance.GetPropertyValue("AdapterTypeID") == 9)
                    {
                        skipNic = true;
                        break;
                    }

                    // An adapter without a connection name is dropped; otherwise its status and
                    // GUID are kept.
                    connectionName = (string) adapterInstance.GetPropertyValue("NetConnectionID");
                    if (String.IsNullOrEmpty(connectionName))
                    {
                        skipNic = true;
                        break;
                    }
                    connectionStatus = (ushort) adapterInstance.GetPropertyValue("NetConnectionStatus");
                    // The GUID string becomes the key matched against NetworkInterface.Id below.
                    macId = adapterInstance.GetPropertyValue("GUID").ToString();

                    break;
                }

                // If no adapter row matched, macId stays empty; if no interface matches, skipNic
                // is unchanged and the adapter is kept.
                foreach (var net in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (!net.Id.Equals(macId))
                    {
                        continue;
                    }

                    if (net.OperationalStatus == OperationalStatus.Up)
                    {
                        // An up interface is kept when it is Ethernet, or Wireless80211 while
                        // skipWlanAdapters is false; e.g. an up loopback or tunnel interface is
                        // skipped, and so is any interface that is not up.
                        if ((skipWlanAdapters || net.NetworkInterfaceType != NetworkInterfaceType.Wireless80211) &&
                            net.NetworkInterfaceType != NetworkInterfaceType.Ethernet)
                        {
                            skipNic = true;
                        }
                    }
                    else
                    {
                        skipNic = true;
                    }
                    break;
                }

                if (skipNic == false)
                {
                    infoContainers.Add(new NicInfoContainer(index, macAddress, ipAddress, subnetAddress, connectionName, isDhcpEnabled, connectionStatus, macId));
                }
            }

            // The list is fully built before returning, so callers get a snapshot rather than a
            // lazy query.
            return infoContainers;
        }

        protected void OnPropertyChanged(string name = null)
        {
            // The name identifies the changed property; with the default null, WPF bindings treat
            // every property as changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
