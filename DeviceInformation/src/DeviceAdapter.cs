/*
 * Plain container for one network adapter's IP address, subnet, MAC address and name, exposed as
 * auto-properties.
 */
using System.ComponentModel;

namespace DeviceInformation
{
    public class DeviceAdapter : INotifyPropertyChanged
    {
        public string Ipaddress { get; set; }
        public string Subnet { get; set; }
        public string MAC { get; set; }
        public string Name { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
