/*
 * Provides the Volume quick action, exported through MEF as an IQuickAction; its button runs
 * Action, which starts the Windows volume mixer sndvol.exe with the -f switch.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using ControlCenterInterfaces;

namespace QuickAction.Actions
{
    /// <summary>
    ///     Interaction logic for QuickActionVolume.xaml
    /// </summary>
    [Export(typeof(IQuickAction))]
    public partial class QuickActionVolume : System.Windows.Controls.UserControl, IQuickAction
    {
        #region IQuickAction Interface properties
        public bool IsNeeded
        {
            // Constant true; writes through the setter have no effect.
            get { return true; }
            set { }
        }

        public RelayCommand CustomActionCommand { get; set; }

        public bool QuickActionState { get; set; }

        #endregion
        
        public QuickActionVolume()
        {
            // Loads the XAML that creates QuickActionButton, which the next lines depend on.
            InitializeComponent();

            QuickActionState = false;
            CustomActionCommand = new RelayCommand(Action, null);
            QuickActionButton.ActionCommand = CustomActionCommand;
        }
        
        public string DisplayName
        {
            get { return "Volume"; }
        }

        public void Action(object o)
        {
            // Open the relevant dialog box
            QuickActionButton.QAEnabled = false;
            // Launch is fire-and-forget, so QAEnabled flips back to true straight after; should
            // Process.Start throw, it remains false.
            Process.Start("sndvol.exe", "-f");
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
