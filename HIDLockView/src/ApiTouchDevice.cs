using System.ComponentModel;
using ControlCenterInterfaces;

namespace HIDLockView
{
    /// <summary>
    /// A touch device that HidLock lists under the InterLock registry key (the subkey name is its
    /// ID). Its friendly name is the custom name kept in InterlockKonfig.
    /// </summary>
    public class ApiTouchDevice : INotifyPropertyChanged
    {
        private bool _isActiveNow;

        public ApiTouchDevice(string deviceId)
        {
            DeviceID = deviceId;
        }

        public string DeviceID { get; private set; }

        public string FriendlyName
        {
            get
            {
                string name;
                return InterlockKonfig.Get.CustomNames.TryGetValue(DeviceID, out name) ? name : string.Empty;
            }
            set
            {
                InterlockKonfig.Get.CustomNames[DeviceID] = value;
                InterlockKonfig.Save();
                OnPropertyChanged("FriendlyName");
            }
        }

        public bool IsActiveNow
        {
            get { return _isActiveNow; }
            set { _isActiveNow = value; OnPropertyChanged("IsActiveNow"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
