/*
 * A quick-action button that toggles the torch by sending ToggleTorch over the key-action command
 * pipe, and that reflects TorchState and TorchWaitTime from the shared TabletStates singleton.
 * Each click disables the button. A later TabletStates notification for either property re-enables
 * it and refreshes its state and text. IsNeeded combines an OS version gate with the same ACPI
 * device check that the other quick actions use.
 */
using ControlCenterInterfaces;
using KeyActionLibrary.QuickActions;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Management;
using System.Windows;
using System.Windows.Controls;

namespace KeyActionLibrary.QuickActions
{
    /// <summary>
    /// Interaction logic for QuickActionTorch.xaml
    /// </summary>
    [Export(typeof(IQuickAction))]
    public partial class QuickActionTorch : UserControl, IQuickAction
    {
        public RelayCommand CustomActionCommand { get; set; }
        public bool QuickActionState { get; set; }
        public string DisplayName { get { return "Torch"; } }
        public bool IsNeeded
        {
            get
            {
                // The torch is only offered up to Windows 7.
                if (Environment.OSVersion.Version.Major > 6 || (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor > 1))
                {
                    return false;
                }
                string[] checkIDs = { @"ACPI\SIE444D\1" };
                return Common.IsDevicePresent(checkIDs, 1);
            }
            set
            {
                return;
            }
        }

        public QuickActionTorch()
        {
            QuickActionState = TabletStates.Instance.TorchState;
            CustomActionCommand = new RelayCommand(Action);
            TabletStates.Instance.PropertyChanged += TabletStates_PropertyChanged;
            InitializeComponent();
            // The button stays disabled until TabletStates reports a torch change.
            QuickActionButton.QAEnabled = false;
            QuickActionButton.ActionState = QuickActionState;
            QuickActionButton.ActionCommand = CustomActionCommand;
        }
        // When clicked...
        public void Action(object o)
        {
            // Disabling first keeps repeated taps from sending extra toggles before the new state
            // arrives.
            QuickActionButton.QAEnabled = false;
            var commandPipeClient = new KeyActionPipeClient("KeyActionCommandPipe_{9CCADFCD-F1DB-4E79-9C58-A90AA693B7CA}");
            commandPipeClient.SendKeyActionCommand(KeyActionCommands.ToggleTorch, null, true);
        }
        // Change in TabletState was detected.
        private void TabletStates_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "TorchState":
                // A change to the wait time alone also re-enables the button and updates the text
                // it shows.
                case "TorchWaitTime":
                    QuickActionButton.QAEnabled = true;
                    QuickActionState = TabletStates.Instance.TorchState;
                    QuickActionButton.ActionState = QuickActionState;
                    // With TorchState true the button shows TorchWaitTime, for example "10". With
                    // TorchState false it shows "".
                    QuickActionButton.ButtonParameter = QuickActionState ? TabletStates.Instance.TorchWaitTime : "";
                    break;
            }
        }

        public void Unload()
        {
        }
    }
}
