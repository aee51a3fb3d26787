/*
 * A value struct that holds one server's status record: network settings, version and flag fields,
 * and an array of SDevice entries. Computed properties turn that data into display state.
 * IsConnected scans the devices, AllowConnect and AllowEdit build on it, and AllowConnect also
 * uses AutoConnect, which asks EthernetMonitorCtrl when no value has been set. Most computed
 * properties have empty setters, so assigning to them does nothing.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Data;
using System.Diagnostics;

namespace EthernetMonitorView
{
    public struct sCPS
    {
        public SERVERSTATUS m_Status;
        public bool m_bIsEmpty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string s; //暫存Server Name, 因為場域傳進來的Server Name無法對映到ListBox的Server名稱, 因為一定要在ListBox的Server底下才可找得到SDevice
        public string m_chServerName { get => s; set => s = value; }

        public string m_chServerLocation;

        public int m_bDHCP;

        public string m_chIPAddress;
        public string IP
        {
            get
            {
                byte[] addr = BitConverter.GetBytes(m_unIPAddress);
                IPAddress ip = new IPAddress(addr.Reverse().ToArray());
                return ip.ToString();
            }
            // Assignments are discarded, and the text always comes from m_unIPAddress, not from
            // m_chIPAddress.
            set { }
        }

        public uint m_unIPAddress;

        public uint m_unSubNet;
        public uint m_unGateway;

        public uint m_unMACAddress;
        public string m_chMacAddress;

        public byte m_chHub;

        public ushort m_usHWVersion;

        public ushort m_usFWVersion;

        public byte m_chFWVendorVersion;

        public uint m_unChipModel;

        public string m_chServerVersion;

        public string m_chVendorVersion;

        public string m_chCustomerVersion;

        public string m_chWirelessVersion;

        public byte m_chHubSpeed;

        public string m_chPassword;

        public byte m_chSegment;

        public ushort m_usDateYear;

        public ushort m_usDateMonthDay;

        public byte m_chEmbedded;

        public byte m_chEmbededDeviceMap;

        public byte m_chMounted;

        public string m_chPushScanDestionation;

        public ushort m_usPowerSaveTime;

        public byte m_chRootHubMultiTT;

        public byte m_chRaiseCounter;

        public byte m_chServerType;

        public string m_uchLockedUser;

        public byte m_uchEnumerated;

        public byte m_chHubEnumeratedFailed;

        public byte m_uchChipID;

        public byte m_uchsupport7Port;

        public byte m_uchDevicenumber;

        public byte m_chDeviceExistStatus;

        public byte m_chDeviceConfigStatus;

        public byte m_chUnicodeClientName;

        public byte m_chUnicodeLocationName;

        public byte m_chInitNotification;

        public byte m_chBonding;

        public SDevice[] m_Device;

        /// <summary>
        /// Returns the first nonzero m_nOccupyState in array order, so states {0,3,1} give 3. A
        /// null array, an empty array or all-zero states give 0. The state codes are listed in the
        /// comment below.
        /// </summary>
        public int IsConnected { get
            {
                int st = 0;

                if (m_Device == null) return 0;

                foreach (SDevice d in m_Device)
                {
                    if (d.m_nOccupyState != 0)
                    {
                        st = d.m_nOccupyState;
                        break;
                    }
                }

                return st;
            }
            set { } 
        }

        /*
         *  0: Disconnect
         *  1: Connected
         *  2: Connect failed
         *  3: Connecting
         *  4: Device busy
         */
        #region for Network Device Add/Remove
        public string PcName { get { return m_Device[0].m_chComputerName; } set { } }
        #endregion for Network Device Add/Remove

        #region IP Configuration

        string _autoConnect;
        /// <summary>
        /// Any non-null value stored through the setter overrides the controller lookup. Because
        /// this is a struct, that value lives only in the copy it was set on.
        /// </summary>
        public string AutoConnect { 
            get {
                if (_autoConnect != null)
                {
                    return _autoConnect;
                }

                return EthernetMonitorCtrl.IsAutoConnectSet(m_chServerName) ? "On" : "Off"; 
            } 
            
            set {
                _autoConnect = value;
            } 
        }

        public bool AllowConnect { 
            get {

                //Auto Connect ON, 顯示的按鈕就永遠是Connect, 所以無法去作Disconnect
                if ("On".Equals(AutoConnect)) return false;

                // A failed (2) or in-progress (3) connection blocks Connect, while 0, 1 and 4
                // still allow it. Each read of IsConnected rescans the devices.
                if (2 == IsConnected || 3 == IsConnected) return false;

                return true;
            } 
            set { } 
        }

        /// <summary>
        /// Editing is only allowed when IsConnected is 0, which includes a null or empty device
        /// array.
        /// </summary>
        public bool AllowEdit { get { if (IsConnected == 0) return true; else return false; } set { } }

        /// <summary>
        /// Any nonzero m_bDHCP counts as DHCP, and Static is exactly its opposite.
        /// </summary>
        public bool DHCP { get { return m_bDHCP != 0; } set { } }
        public bool Static { get { return m_bDHCP == 0; } set { } }
        #endregion IP Configuratiojn

        #region USB Hub Control Panel
        /// <summary>
        /// Each of these indexes m_Device directly, so it throws if the array is null or holds too
        /// few entries, for example USB4State needs at least four.
        /// </summary>
        public int USB1State { get { return m_Device[0].m_nOccupyState; } set { } }
        public int USB2State { get { return m_Device[1].m_nOccupyState; } set { } }
        public int USB3State { get { return m_Device[2].m_nOccupyState; } set { } }
        public int USB4State { get { return m_Device[3].m_nOccupyState; } set { } }
        #endregion USB Hub Control Panel

        /************************Don't change************************/
        public int m_pUNTP;
        /************************Don't change************************/
    }
}
