/*
 * Drives the compact main window: it resolves its view model and services from the container,
 * mirrors the view model's Visible flag onto the window and gates closing. OnClosing asks
 * PrepareForClose, which can veto while busy, while switching to the full view, or when the user
 * declines confirmation. When connected to the full view, the close is cancelled and the full view
 * is shown instead. Only a close that goes through reaches OnClosed, which hides the window and
 * awaits the CPU power-off.
 */
namespace PlcSim.Compact.View
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using GalaSoft.MvvmLight.Threading;
    using PlcSim.Compact.Service;
    using PlcSim.Compact.ViewModel;

    public partial class MainView : Window
    {
        private readonly AppSettings AppSettings;
        private readonly CompactService Compact;
        private readonly CompactSettingService CompactSettingService;
        private readonly CompactViewStatus CompactViewStatus;
        private readonly CpuManager CpuManager;
        private readonly CpuState CpuState;
        private readonly MainViewModel Main;
        private readonly DynamicLocalizedResourceLoader Text;

        /// <summary>
        /// The data context and handlers are set before InitializeComponent, so the bindings
        /// created by the markup already see the view model. CheckBeginInvokeOnUI runs Close
        /// directly on the UI thread and queues it there otherwise, so CloseCompactView may be
        /// raised from any thread.
        /// </summary>
        public MainView()
        {
            this.DataContext = this.Main = Ioc.Resolve<MainViewModel>();
            this.CpuManager = Ioc.Resolve<CpuManager>();
            this.CpuState = Ioc.Resolve<CpuState>();
            this.AppSettings = Ioc.Resolve<AppSettings>();
            this.CompactSettingService = Ioc.Resolve<CompactSettingService>();
            this.Compact = Ioc.Resolve<CompactService>();
            this.Text = Ioc.Resolve<DynamicLocalizedResourceLoader>();
            this.CompactViewStatus = Ioc.Resolve<CompactViewStatus>();
            this.Main.PropertyChanged += this.OnViewModelChanged;
            this.Main.CloseCompactView += () => DispatcherHelper.CheckBeginInvokeOnUI(this.Close);
            this.InitializeComponent();
        }

        /// <summary>
        /// The window is hidden first, so it disappears while PowerOff is awaited; base.OnClosed
        /// runs only after the power-off finishes. Unsubscribing stops later Visible changes from
        /// reaching a closed window.
        /// </summary>
        protected override async void OnClosed(EventArgs e)
        {
            this.Main.PropertyChanged -= this.OnViewModelChanged;
            this.Hide();
            await this.CpuManager.PowerOff();
            base.OnClosed(e);
        }

        private void OnViewModelChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "Visible")
            {
                DispatcherHelper.CheckBeginInvokeOnUI(this.UpdateVisibility);
            }
        }

        /// <summary>
        /// When connected to the full view, the close is always cancelled even if PrepareForClose
        /// allowed it. The switch is waited on synchronously before CloseFullView is called.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = !this.PrepareForClose();
            if (!e.Cancel && this.Compact.IsConnectedToFullView)
            {
                e.Cancel = true;
                this.Main.SwitchToFullViewWithoutSplashScreen().Wait();
                this.Main.CloseFullView();
            }
        }

        private void CloseCommand(object sender, ExecutedRoutedEventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(this.Close);
        }

        /// <summary>
        /// Returns false to veto closing. The dialog appears only if the window is visible, the CPU
        /// is configured and the settings ask for confirmation. A No, Cancel or None result vetoes
        /// the close, and settings are saved only when it is allowed.
        /// </summary>
        private bool PrepareForClose()
        {
            if (this.Main.CompactViewStatus.IsGoingToFullView || this.CompactViewStatus.IsBusy)
            {
                return false;
            }

            if (this.Main.Visible && this.CpuState.IsConfigured && this.AppSettings.ShowCloseConfirmation)
            {
                bool isChecked = false;
                string detail = this.Text.CloseConfirmationDialogDetail;
                string prompt = this.Text.CloseConfirmationDialogPrompt;
                var dialog = new CustomMessageBox.CustomMessageBoxWindow(
                    this.Text.Exit,
                    detail,
                    prompt,
                    string.Empty,
                    CustomMessageBox.ButtonOptions.YesNo,
                    isChecked,
                    Siemens.Welrator.PlcSim.Compact.MessageBox.MessageBoxIcon.QuestionMark)
                {
                    Owner = this
                };
                dialog.ShowDialog();
                MessageBoxResult result = dialog.Result;
                if (result == MessageBoxResult.No || result == MessageBoxResult.Cancel || result == MessageBoxResult.None)
                {
                    return false;
                }
            }

            this.CompactSettingService.Save();
            return true;
        }

        /// <summary>
        /// Clearing Width to NaN makes it automatic, so SizeToContent can size the window to its
        /// content. The view model then receives the window reference, and the signature check
        /// runs.
        /// </summary>
        private void OnRendered(object sender, EventArgs e)
        {
            this.Width = double.NaN;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.Main.Window = Window.GetWindow(this);
            Siemens.Welrator.PlcSim.PlcSimSignatureCheck.Check();
        }

        /// <summary>
        /// DragMove requires the left button to be pressed, so other buttons are filtered out
        /// first.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }

        private void OnCloseExecuted(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void OnMinimizeExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        /// <summary>
        /// Initializes the view model and the caching license check when the window's Initialized
        /// handler runs.
        /// </summary>
        private void OnInitialized(object sender, EventArgs e)
        {
            this.Main.Initialize();
            Ioc.Resolve<Siemens.Welrator.PlcSim.Compact.Logic.CachingLicenseCheck>().Initialize();
        }

        /// <summary>
        /// This handler and the next keep WindowIsFocused in step with the window losing and
        /// gaining focus.
        /// </summary>
        private void OnWindowUnfocused(object sender, EventArgs e)
        {
            this.Main.WindowIsFocused = false;
        }

        private void OnWindowFocused(object sender, EventArgs e)
        {
            this.Main.WindowIsFocused = true;
        }

        /// <summary>
        /// Visible maps to Visible and anything else to Hidden, never Collapsed. The early return
        /// means the refocus task starts only on a real change to Visible.
        /// </summary>
        private void UpdateVisibility()
        {
            Visibility visibility = this.Main.Visible ? Visibility.Visible : Visibility.Hidden;
            if (visibility == this.Visibility)
            {
                return;
            }

            this.Visibility = visibility;
            if (this.Visibility == Visibility.Visible)
            {
                Task.Run(() => this.FocusCompactView());
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so the sleeps do not block the UI. Focus goes through the
        /// dispatcher because it touches the element, while SetForegroundWindow takes the process
        /// main window handle directly.
        /// </summary>
        private void FocusCompactView()
        {
            Thread.Sleep(200);
            if (this.Main.Visible)
            {
                Application.Current.Dispatcher.Invoke(() => { this.Focus(); });
                Siemens.Welrator.PlcSim.Compact.Native.User32.SetForegroundWindow(Process.GetCurrentProcess().MainWindowHandle);
            }

            // Topmost is set to false, then true, each 50 ms apart, then restored to its saved
            // value. For example, a saved false ends false after a brief true.
            bool wasTopmost = this.Main.IsTopmostWindow;
            Thread.Sleep(50);
            this.Main.IsTopmostWindow = false;
            Thread.Sleep(50);
            this.Main.IsTopmostWindow = true;
            Thread.Sleep(50);
            this.Main.IsTopmostWindow = wasTopmost;
            if (this.Main.Visible)
            {
                Siemens.Welrator.PlcSim.Compact.Native.User32.SetForegroundWindow(Process.GetCurrentProcess().MainWindowHandle);
            }
        }
    }
}
