/*
 * A quick-action button that toggles Bluetooth by sending ToggleBT over the key-action command
 * pipe, and that mirrors BTState from the shared TabletStates singleton. The button is disabled
 * when it is built and after each click. It becomes clickable again only when a BTState change
 * notification arrives, so a click has to round-trip through whatever updates TabletStates before
 * the user can toggle again. IsNeeded offers the action only when the listed ACPI device is
 * present.
 */
using ControlCenterInterfaces;
using KeyActionLibrary;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Management;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace KeyActionLibrary.QuickActions
{
    /// <summary>
    /// Interaction logic for QuickActionBT.xaml
    /// </summary>
    [Export(typeof(IQuickAction))]
    public partial class QuickActionBT : UserControl, IQuickAction
    {
        public RelayCommand CustomActionCommand { get; set; }
        public bool QuickActionState { get; set; }
        public string DisplayName { get { return "BT"; } }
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

        public QuickActionBT()
        {
            // The state is read before InitializeComponent but applied to the button afterwards,
            // because QuickActionButton is created by the XAML load.
            QuickActionState = TabletStates.Instance.BTState;
            CustomActionCommand = new RelayCommand(Action);
            TabletStates.Instance.PropertyChanged += TabletStates_PropertyChanged;
            InitializeComponent();
            // The button stays disabled until the first BTState notification confirms the current
            // state.
            QuickActionButton.QAEnabled = false;
            QuickActionButton.ActionState = QuickActionState;
            QuickActionButton.ActionCommand = CustomActionCommand;
        }
        /// <summary>
        /// Every other property name is ignored, so changes to other tablet states leave this
        /// button untouched.
        /// </summary>
        private void TabletStates_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "BTState":
                    QuickActionButton.QAEnabled = true;
                    QuickActionState = TabletStates.Instance.BTState;
                    QuickActionButton.ActionState = QuickActionState;
                    break;
            }
        }

        public void Action(object o)
        {
            // Disabling first blocks repeated taps from queuing several toggles while one request
            // is outstanding.
            QuickActionButton.QAEnabled = false;
            // A new client is created on each click. The pipe name has to match the one the
            // command server listens on.
            var commandPipeClient = new KeyActionPipeClient("KeyActionCommandPipe_{9CCADFCD-F1DB-4E79-9C58-A90AA693B7CA}");
            commandPipeClient.SendKeyActionCommand(KeyActionCommands.ToggleBT, null, true);
        }

        public void Unload()
        {
        }
    }
}
