/*
 * A quick-action button that toggles RFID by sending ToggleRFID over the key-action command pipe,
 * and that reflects RFIDState and RFIDWaitTime from the shared TabletStates singleton. Each click
 * disables the button. It is re-enabled when TabletStates reports a change to either property, so
 * the result of the toggle returns through TabletStates rather than from the pipe call. While RFID
 * is on, the button also shows the wait time.
 */
using ControlCenterInterfaces;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Management;
using System.Windows.Controls;

namespace KeyActionLibrary.QuickActions
{
    /// <summary>
    /// Interaction logic for QuickActionRFID.xaml
    /// </summary>
    [Export(typeof(IQuickAction))]
    public partial class QuickActionRFID : UserControl, IQuickAction
    {
        public RelayCommand CustomActionCommand { get; set; }
        public bool QuickActionState { get; set; }
        public string DisplayName { get { return "RFID"; } }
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


        public QuickActionRFID()
        {
            QuickActionState = TabletStates.Instance.RFIDState;
            CustomActionCommand = new RelayCommand(Action);
            TabletStates.Instance.PropertyChanged += TabletStates_PropertyChanged;
            InitializeComponent();
            // The button starts disabled until the first RFID notification arrives from
            // TabletStates.
            QuickActionButton.QAEnabled = false;
            QuickActionButton.ActionCommand = CustomActionCommand;
            QuickActionButton.ActionState = QuickActionState;
        }

        // When clicked...
        public void Action(object o)
        {
            // Disabling first keeps repeated taps from sending several toggles before the new
            // state is reported.
            QuickActionButton.QAEnabled = false;
            var commandPipeClient = new KeyActionPipeClient("KeyActionCommandPipe_{9CCADFCD-F1DB-4E79-9C58-A90AA693B7CA}");
            commandPipeClient.SendKeyActionCommand(KeyActionCommands.ToggleRFID, null, true);
        }

        // Change in TabletState was detected.
        private void TabletStates_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "RFIDState":
                // A change to the wait time alone also re-enables the button and refreshes its
                // text.
                case "RFIDWaitTime":
                    QuickActionButton.QAEnabled = true;
                    QuickActionState = TabletStates.Instance.RFIDState;
                    QuickActionButton.ActionState = QuickActionState;
                    // For example, with RFIDState true and RFIDWaitTime "30" the parameter becomes
                    // "30". With RFIDState false it is cleared to "" whatever the wait time is.
                    QuickActionButton.ButtonParameter = QuickActionState ? TabletStates.Instance.RFIDWaitTime : "";
                    break;
            }
        }

        public void Unload()
        {
        }
    }
}
