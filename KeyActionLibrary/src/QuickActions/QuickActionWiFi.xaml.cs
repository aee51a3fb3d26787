/*
 * A quick-action button that toggles Wi-Fi by sending ToggleWifi over the key-action command pipe,
 * and that mirrors WifiState from the shared TabletStates singleton. Each click disables the
 * button until a WifiState notification re-enables it. It also listens to system
 * network-availability changes and writes the status of each interface to the debug output. Unload
 * detaches both handlers. Both events belong to long-lived sources, a static event and a
 * singleton, which keep the control referenced while they stay subscribed.
 */
using ControlCenterInterfaces;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Management;
using System.Windows;
using System.Windows.Controls;

namespace KeyActionLibrary.QuickActions
{
    /// <summary>
    /// Interaction logic for QuickActionWiFi.xaml
    /// </summary>
    [Export(typeof(IQuickAction))]
    public partial class QuickActionWiFi : UserControl, IQuickAction
    {
        public RelayCommand CustomActionCommand { get; set; }
        public bool QuickActionState { get; set; }
        public string DisplayName { get { return "WiFi"; } }
        public bool IsNeeded
        {
            get
            {
                string[] checkIDs = { @"ACPI\SIE444D\1" };
                return Common.IsDevicePresent(checkIDs, 1);
            }
            set
            {
                return;
            }
        }

        public QuickActionWiFi()
        {
            QuickActionState = TabletStates.Instance.WifiState;
            // NetworkAvailabilityChanged is a static event, so this subscription keeps the control
            // reachable until Unload removes it.
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
            CustomActionCommand = new RelayCommand(Action);
            TabletStates.Instance.PropertyChanged += TabletStates_PropertyChanged;
            InitializeComponent();
            // The button stays disabled until the first WifiState notification arrives.
            QuickActionButton.QAEnabled = false;
            QuickActionButton.ActionState = QuickActionState;
            QuickActionButton.ActionCommand = CustomActionCommand;
        }

        //When clicked
        public void Action(object o)
        {
            // Disabling first keeps repeated taps from sending several toggles before the new
            // state is reported.
            QuickActionButton.QAEnabled = false;
            var commandPipeClient = new KeyActionPipeClient("KeyActionCommandPipe_{9CCADFCD-F1DB-4E79-9C58-A90AA693B7CA}");
            commandPipeClient.SendKeyActionCommand(KeyActionCommands.ToggleWifi, null, true);
        }

        // Log the state of every network interface when network availability changes.
        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            try
            {
                // GetAllNetworkInterfaces can throw. The catch logs the message so that no
                // exception escapes this event handler.
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // The empty-string prefix turns the concatenation into a string. Each adapter
                    // produces one line such as "Wi-Fi is Up".
                    Common.DebugOut("" + nic.Name + " is " + nic.OperationalStatus, TraceLevel.Verbose);
                }
            }
            catch (Exception ex)
            {
                Common.DebugOut(ex.Message, TraceLevel.Verbose);
            }
        }




        // Change in TabletState was detected.
        private void TabletStates_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Wi-Fi has no wait time, so unlike RFID and torch this case never sets
                // ButtonParameter.
                case "WifiState":
                    QuickActionButton.QAEnabled = true;
                    QuickActionState = TabletStates.Instance.WifiState;
                    QuickActionButton.ActionState = QuickActionState;
                    break;
            }
        }

        // Disconnect any network and interface monitors.
        public void Unload()
        {
            // Both handlers must be removed here. Otherwise the static network event and the
            // TabletStates singleton go on calling into a control that has been unloaded.
            NetworkChange.NetworkAvailabilityChanged -= NetworkChange_NetworkAvailabilityChanged;
            TabletStates.Instance.PropertyChanged -= TabletStates_PropertyChanged;
        }
    }
}
