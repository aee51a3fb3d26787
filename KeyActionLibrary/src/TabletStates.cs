using System.ComponentModel;

namespace KeyActionLibrary
{
    /// <summary>
    /// The tablet's device states as the key action service last reported them (set by
    /// KeyActionPipeServer). Every assignment notifies, also an unchanged value, because the quick
    /// action buttons wait for the answer to their own toggle.
    /// </summary>
    public class TabletStates : INotifyPropertyChanged
    {
        private static readonly TabletStates _instance = new TabletStates();

        public static TabletStates Instance
        {
            get { return _instance; }
        }

        private bool _torchState, _rfidState, _wifiState, _btState;
        private string _torchWaitTime = "", _rfidWaitTime = "";

        public bool TorchState { get { return _torchState; } set { _torchState = value; OnPropertyChanged("TorchState"); } }
        public string TorchWaitTime { get { return _torchWaitTime; } set { _torchWaitTime = value; OnPropertyChanged("TorchWaitTime"); } }
        public bool RFIDState { get { return _rfidState; } set { _rfidState = value; OnPropertyChanged("RFIDState"); } }
        public string RFIDWaitTime { get { return _rfidWaitTime; } set { _rfidWaitTime = value; OnPropertyChanged("RFIDWaitTime"); } }
        public bool WifiState { get { return _wifiState; } set { _wifiState = value; OnPropertyChanged("WifiState"); } }
        public bool BTState { get { return _btState; } set { _btState = value; OnPropertyChanged("BTState"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
