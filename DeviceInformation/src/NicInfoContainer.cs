/*
 * Fills the inherited MAC, Ipaddress, Subnet and Name, plus its own index, status and GUID, all
 * from one constructor call.
 */
namespace DeviceInformation
{
    /// <summary>
    /// A local network card as GetAllNics reports it. Static and DHCP are the two sides of one
    /// setting.
    /// </summary>
    public class NicInfoContainer : DeviceAdapter
    {
        public NicInfoContainer(int index, string macAddress, string ipAddress, string subnetAddress, string connectionName, bool isDhcpEnabled, int connectionStatus, string guid)
        {
            Index = index;
            MAC = macAddress;
            Ipaddress = ipAddress;
            Subnet = subnetAddress;
            Name = connectionName;
            DHCP = isDhcpEnabled;
            ConnectionStatus = connectionStatus;
            GUID = guid;
        }

        public int Index { get; set; }
        public int ConnectionStatus { get; set; }
        public string GUID { get; set; }
        public bool DHCP { get; set; }

        /// <summary>
        /// Has no storage of its own: it reads and writes DHCP, so setting Static to true turns
        /// DHCP off.
        /// </summary>
        public bool Static
        {
            get { return !DHCP; }
            set { DHCP = !value; }
        }

        /// <summary>
        /// Another name for the inherited Ipaddress, so a write through either name shows in both.
        /// </summary>
        public string IpAdress
        {
            get { return Ipaddress; }
            set { Ipaddress = value; }
        }
    }
}
