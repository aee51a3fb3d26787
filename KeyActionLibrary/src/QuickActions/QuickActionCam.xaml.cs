/*
 * A quick-action button that launches a camera application from a fixed path under the 32-bit
 * Program Files folder. The action is offered only when that executable exists and the listed ACPI
 * device is present. Unlike the toggle actions it tracks no tablet state: QuickActionState stays
 * false, and the button is disabled only while the launch call runs.
 */
using ControlCenterInterfaces;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Windows.Controls;

namespace KeyActionLibrary.QuickActions
{
    /// <summary>
    /// Interaction logic for QuickActionCam.xaml
    /// </summary>
    [Export(typeof(IQuickAction))]
    public partial class QuickActionCam : UserControl, IQuickAction
    {
        public RelayCommand CustomActionCommand { get; set; }
        public bool QuickActionState { get; set; }
        public string DisplayName { get { return "Cam"; } }
        /// <summary>
        /// The path is composed once, when the control is built, from the ProgramFiles(x86)
        /// environment variable.
        /// </summary>
        private string pathToYouCam = Environment.GetEnvironmentVariable("ProgramFiles(x86)") + @"\CyberLink\YouCam6\YouCam6.exe";

        public QuickActionCam()
        {
            InitializeComponent();
            QuickActionState = false;
            CustomActionCommand = new RelayCommand(Action);
            QuickActionButton.ActionCommand = CustomActionCommand;
        }

        public bool IsNeeded
        {
            get
            {
                string[] checkIDs = { @"ACPI\SIE444D\1" };

                return File.Exists(pathToYouCam) && Common.IsDevicePresent(checkIDs, 1);
            }
            set
            {
                return;
            }
        }

        public void Action(object o)
        {
            QuickActionButton.QAEnabled = false;
            // Process.Start returns after starting the process without waiting for it to exit, so
            // the button is re-enabled right away.
            Process.Start(pathToYouCam);
            QuickActionButton.QAEnabled = true;
        }

        public void Unload()
        {
        }
    }
}
