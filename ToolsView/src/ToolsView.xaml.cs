/*
 * Provides a Tools panel, exported through MEF as a control-center user control, that switches two
 * features of the EventSelector.exe helper on and off. Each feature is one bit of a mask: 2 for
 * right click and 1 for window move. The toggle commands read the mask from the EventClick value
 * under the current user's Run key, change one bit and write it back, which also refreshes the
 * bound Active properties. The apply command instead restarts the helper with a mask built from
 * the Once flags. A right mouse press swaps the click text for one second.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ControlCenterInterfaces;
using Microsoft.Win32;
using ToolsView.Lan;

namespace ToolsView
{
    /// <summary>
    ///     Interaction logic for ToolsView.xaml
    /// </summary>
    [Export(typeof(IControlCenterUserControl))]
    public partial class ToolsView : IControlCenterUserControl
    {
        /// <summary>
        /// Mirrors bit 2 of the stored autostart mask; it is set in the constructor and after each
        /// successful SetAutostart write.
        /// </summary>
        public static readonly DependencyProperty RightClickActiveProperty =
            DependencyProperty.Register("RightClickActive", typeof(bool), typeof(ToolsView),
                new PropertyMetadata(false));

        /// <summary>
        /// Mirrors bit 1 of the stored autostart mask, kept in step the same way as
        /// RightClickActive.
        /// </summary>
        public static readonly DependencyProperty WinMoveActiveProperty =
            DependencyProperty.Register("WinMoveActive", typeof(bool), typeof(ToolsView), new PropertyMetadata(false));

        /// <summary>
        /// RightClickOnce and WinMoveOnce are only read by ApplyCommand to build a one-off mask and
        /// are never written to the registry.
        /// </summary>
        public static readonly DependencyProperty RightClickOnceProperty =
            DependencyProperty.Register("RightClickOnce", typeof(bool), typeof(ToolsView), new PropertyMetadata(false));

        public static readonly DependencyProperty WinMoveOnceProperty =
            DependencyProperty.Register("WinMoveOnce", typeof(bool), typeof(ToolsView), new PropertyMetadata(false));

        /// <summary>
        /// Default prompt shown in the click area until a right mouse press replaces it.
        /// </summary>
        public static readonly DependencyProperty ClickTextProperty =
            DependencyProperty.Register("ClickText", typeof(string), typeof(ToolsView),
                new PropertyMetadata(Strings.clickhere));

        public RelayCommand ApplyCommand { get; set; }

        public ToolsView()
        {
            // When neither ShowAll nor IsNeeded holds, the constructor stops before creating
            // commands or calling InitializeComponent, so the control stays empty.
            if (!Session.Instance.ShowAll
                && !IsNeeded)
                return;

            RightClickCommand = new RelayCommand(o =>
            {
                var mask = GetAutostart();
                var val = Convert.ToBoolean(o);

                // Enabling ORs in bit 2; disabling keeps only bit 1, e.g. mask 3 becomes 1 and
                // mask 2 becomes 0, which deletes the registry value.
                if (val)
                    SetAutostart(mask | 2);
                else
                    SetAutostart(mask & 1);
            });

            WinMoveCommand = new RelayCommand(o =>
            {
                var mask = GetAutostart();
                var val = Convert.ToBoolean(o);

                // Enabling ORs in bit 1; disabling keeps only bit 2, e.g. mask 3 becomes 2 and
                // mask 1 becomes 0.
                if (val)
                    SetAutostart(mask | 1);
                else
                    SetAutostart(mask & 2);
            });
            ApplyCommand=new RelayCommand(o =>
            {
                // Both Once flags set gives 2 + 1 = 3; neither gives 0, and the helper is still
                // started with argument 0.
                var mask = (RightClickOnce?2:0) + (WinMoveOnce? 1:0 );
                // Running helper instances are killed first so the new one does not run alongside
                // an old one with a different mask.
                foreach (var process in Process.GetProcessesByName("EventSelector"))
                    process.Kill();
                Process.Start(Common.GetWorkingDir() + @"Plugins\Tools\EventSelector.exe", mask.ToString());
            });
            // Initial checkbox states come from the mask already stored in the Run key.
            var storedMask = GetAutostart();
            RightClickActive = (storedMask & 2) > 0;
            WinMoveActive = (storedMask & 1) > 0;
            

            InitializeComponent();
        }

        private int GetAutostart()
        {
            var key = Registry.CurrentUser.OpenSubKey(
                @"Software\Microsoft\Windows\CurrentVersion\Run\",
                RegistryKeyPermissionCheck.ReadWriteSubTree);

            // The stored value is the quoted helper path followed by a space and the mask, as
            // written by SetAutostart.
            var ret = key.GetValue("EventClick");

            if (ret == null)
                return 0;

            // Taking the last space-separated token reads the trailing mask even when the quoted
            // path contains spaces, e.g. a value ending in " 3" yields 3.
            var args = (ret as string).Split(' ');
            return Convert.ToInt32(args.Last());
        }

        public RelayCommand RightClickCommand { get; set; }

        private void SetAutostart(object obj)
        {
            try
            {
                var value = Convert.ToInt32(obj);

                var key = Registry.CurrentUser.OpenSubKey(
                    @"Software\Microsoft\Windows\CurrentVersion\Run\",
                    RegistryKeyPermissionCheck.ReadWriteSubTree);

                // A zero mask means both features are off, so the Run entry is removed rather than
                // stored with 0.
                if (value != 0)
                    key.SetValue("EventClick",
                        "\"" + Common.GetWorkingDir() + @"Plugins\Tools\EventSelector.exe" + "\" " + value,
                        RegistryValueKind.String);
                else
                    key.DeleteValue("EventClick");

                key.Close();

                // The Active properties follow the written mask only after the registry write
                // succeeds; an exception skips these lines.
                WinMoveActive = (1 & value) > 0;
                RightClickActive = (2 & value) > 0;
            }
            catch (Exception ex)
            {
            }
        }

        public RelayCommand WinMoveCommand { get; set; }

        public bool RightClickActive
        {
            get { return (bool) GetValue(RightClickActiveProperty); }
            set { SetValue(RightClickActiveProperty, value); }
        }

        public bool WinMoveActive
        {
            get { return (bool) GetValue(WinMoveActiveProperty); }
            set { SetValue(WinMoveActiveProperty, value); }
        }

        public bool RightClickOnce
        {
            get { return (bool)GetValue(RightClickOnceProperty); }
            set { SetValue(RightClickOnceProperty, value); }
        }
        public bool WinMoveOnce
        {
            get { return (bool)GetValue(WinMoveOnceProperty); }
            set { SetValue(WinMoveOnceProperty, value); }
        }

        private void CheckProcess()
        {
            try
            {
                // Starts the helper without a mask argument when a feature is active and none
                // runs, and kills every instance when both are off.
                if (WinMoveActive || RightClickActive)
                    if (Process.GetProcessesByName("EventSelector").Length == 0)
                        Process.Start(Common.GetWorkingDir() + @"Plugins\Tools\EventSelector.exe");

                if (!WinMoveActive && !RightClickActive)
                    if (Process.GetProcessesByName("EventSelector").Length != 0)
                        foreach (var process in Process.GetProcessesByName("EventSelector"))
                            process.Kill();
            }
            catch (Exception ex)
            {
            }
        }


        public string ClickText
        {
            get { return (string) GetValue(ClickTextProperty); }
            set { SetValue(ClickTextProperty, value); }
        }

        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed)
            {
                Dispatcher.Invoke(() => ClickText = Strings.righclick);

                // A background task waits one second, then sets the text back through the
                // Dispatcher because dependency properties must be set on the UI thread.
                var task = new Task(() =>
                {
                    Thread.Sleep(1000);
                    Dispatcher.Invoke(() => ClickText = Strings.clickhere);
                });
                task.Start();
            }
        }

        public string DisplayName
        {
            get { return "Tools"; }
        }

        public bool NoGui
        {
            get { return false; }
        }


        public void Dispose()
        {
        }

        public bool IsNeeded
        {
            // Always reports true; the setter discards any value.
            get { return true; }
            set { }
        }

        public event FehlertextHandler FehlertextHandlerFunktion;

        public void SetzeFehler(string fehlertext, MessageType type, Action action = null)
        {
            // Forwards the text and type to subscribers, passing null instead of the given action.
            if (FehlertextHandlerFunktion != null)
                FehlertextHandlerFunktion(fehlertext, type, null);
        }

        public event ErrorLogHandler ErrorLogHandlerFunktion;

        public void SchreibeErrorLog(Exception exception)
        {
            // Forwards the exception to subscribers with a null second argument.
            if (ErrorLogHandlerFunktion != null)
                ErrorLogHandlerFunktion(exception, null);
        }

        public void Unload()
        {
        }
    }
}
