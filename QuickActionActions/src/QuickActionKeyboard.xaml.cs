/*
 * Provides the Keyboard quick action, exported through MEF as an IQuickAction, which launches the
 * Windows On-Screen Keyboard (osk.exe) when its button is pressed.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows.Input;
using ControlCenterInterfaces;

namespace QuickAction.Actions
{
    /// <summary>
    ///     Interaction logic for QuickActionKeyboard.xaml
    /// </summary>
    [Export(typeof(IQuickAction))]
    public partial class QuickActionKeyboard : System.Windows.Controls.UserControl, IQuickAction
    {
        #region IQuickAction Interface properties
        public bool IsNeeded
        {
            // Fixed at true; the setter discards anything assigned.
            get { return true; }
            set { }
        }

        public RelayCommand CustomActionCommand { get; set; }

        public bool QuickActionState { get; set; }

        #endregion
        
        public QuickActionKeyboard()
        {
            InitializeComponent();

            QuickActionState = false;
            CustomActionCommand = new RelayCommand(Action, null);
            // Handing this command to QuickActionButton routes its clicks to Action.
            QuickActionButton.ActionCommand = CustomActionCommand;
        }
        
        public string DisplayName
        {
            get { return "Keyboard"; }
        }

        public void Action(object o)
        {
            QuickActionButton.QAEnabled = false;
            // The button is disabled only for the duration of this call, which does not wait for
            // osk.exe to exit; an exception here leaves it disabled.
            Process.Start("osk.exe");
            QuickActionButton.QAEnabled = true;
        }

        /// <summary>
        ///     These can throw exceptions during shutdown, don't bother with them
        /// </summary>
        public void Unload()
        {
        }
    }
}
