/*
 * Runs the main window of a plugin-based control center. The constructor reads the configuration
 * and command-line arguments, registers commands and Alt-key shortcuts, and builds the help menu
 * from the .chm files it finds. On Loaded, the window sets up the tray icon and starts two
 * background tasks. One loads plugins into LoadedControls (tabs) or HiddenControls (no GUI). The
 * other listens on a named pipe and brings the window to the front when another instance connects.
 * Plugin messages go through FehlerTextHandlerFunktion into the shared _fehlertexte list, which a
 * BackgroundWorker shows one at a time; refresh disposes all plugins and runs LoadWindow again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using ControlCenterInterfaces;
using Help = System.Windows.Forms.Help;
using KeyBinding = System.Windows.Input.KeyBinding;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using Size = System.Windows.Size;
using Timer = System.Timers.Timer;

namespace IPC_Control_Center
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Current zoom level, defaulting to 1.0. The scale buttons divide the target zoom by this
        /// value to get a resize factor relative to the present size.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register(
            "Scale",
            typeof(double),
            typeof(MainWindow),
            new UIPropertyMetadata(1.0)
            );

        /// <summary>
        /// True while at least one action passed to FehlerTextHandlerFunktion is still running, as
        /// counted by _waitcounter.
        /// </summary>
        public static readonly DependencyProperty InProgressProperty = DependencyProperty.Register("InProgress",
            typeof(bool),
            typeof(MainWindow),
            new PropertyMetadata(false));

        /// <summary>
        /// Plugins with a GUI, used as the tab source. RefreshDialog replaces the whole instance,
        /// so it is a dependency property that bindings follow.
        /// </summary>
        public static readonly DependencyProperty LoadedControlsProperty =
           DependencyProperty.Register("LoadedControls", typeof(ObservableCollection<IControlCenterUserControl>),
           typeof(MainWindow),
           new UIPropertyMetadata(null));

        /// <summary>
        /// Quick actions shown in the window, filled by LoadQuickActions and by
        /// Session_PropertyChanged.
        /// </summary>
        public static readonly DependencyProperty LoadedActionsProperty =
            DependencyProperty.Register("LoadedActions", typeof(ObservableCollection<IQuickAction>),
                typeof(MainWindow), new PropertyMetadata(null));

        /// <summary>
        /// Number of actions from FehlerTextHandlerFunktion still running. InProgress is set when
        /// the count leaves 0 and cleared when it returns to 0. It is static, so all instances
        /// share it.
        /// </summary>
        private static int _waitcounter = 0;

        /// <summary>
        /// Message queue. The head entry is the one on screen and stays in the list until its
        /// display time ends. Access is locked on the list itself.
        /// </summary>
        private readonly List<Fehlertext> _fehlertexte = new List<Fehlertext>();
        /// <summary>
        /// Drains _fehlertexte. It is started by FehlerTextHandlerFunktion only when it is not
        /// already busy.
        /// </summary>
        private readonly BackgroundWorker _fehlertextAktualisierer = new BackgroundWorker();

        /// <summary>
        /// Set only when the product version starts with "B"; otherwise it stays null.
        /// </summary>
        public string VersionText { get; set; }


        /// <summary>
        /// Blocks overlapping refreshes. RefreshDialog sets it and the end of LoadWindow clears it.
        /// </summary>
        public bool RefreshActive = false;
        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        public bool InProgress
        {
            get { return (bool)GetValue(InProgressProperty); }
            set { SetValue(InProgressProperty, value); }
        }

        /// <summary>
        /// Plugins that report NoGui. They are kept here so they get unloaded and disposed together
        /// with the tabbed ones.
        /// </summary>
        public ObservableCollection<IControlCenterUserControl> HiddenControls { get; set; }
        public ObservableCollection<IControlCenterUserControl> LoadedControls
        {
            get { return (ObservableCollection<IControlCenterUserControl>)GetValue(LoadedControlsProperty); }
            set { SetValue(LoadedControlsProperty, value); }
        }

        public ObservableCollection<IQuickAction> LoadedActions
        {
            get { return (ObservableCollection<IQuickAction>)GetValue(LoadedActionsProperty); }
            set { SetValue(LoadedActionsProperty, value); }
        }
        /// <summary>
        /// Tray icon. It is kept hidden until MetroWindow_Loaded applies EnableTrayIcon, and it is
        /// disposed in OnClosing.
        /// </summary>
        private System.Windows.Forms.NotifyIcon _icon = new NotifyIcon();
        private ContextMenu _cm = new System.Windows.Forms.ContextMenu();
        /// <summary>
        /// Full type name of the plugin tab to select after loading. It comes from the "select"
        /// argument or from the tab that was selected before a refresh.
        /// </summary>
        private string ToBeSelected = string.Empty;

        public MainWindow()
        {
            string fileVersion = FileVersionInfo.GetVersionInfo(System.Windows.Application.ResourceAssembly.Location).ProductVersion;
            if (fileVersion != null && fileVersion.StartsWith("B"))
            {
                VersionText = fileVersion + " INTERNAL ONLY";
            }
            // Sets the process working directory to the executable's folder, so relative paths
            // resolve the same wherever the program was started from.
            FileInfo FI = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
            Directory.SetCurrentDirectory(FI.DirectoryName);
                       
            // On a primary screen exactly 480 pixels high, the window is pinned to the top-left
            // corner.
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height == 480)
            {
                Left = 0;
                Top = 0;
            }
            Common.setAutoStart("ICC");
            Session.Instance.ShowAll = PCCKonfig.Get.ShowAllPlugins;
            Session.Instance.QuickActionEnabled = PCCKonfig.Get.EnableQuickAction;
            // args[0] is the executable path, so scanning it is harmless. "all" overrides the
            // configured ShowAll. "select X" stores X, so "select ToolsView.ToolsView" sets
            // ToBeSelected to "ToolsView.ToolsView". A trailing "select" with no value is ignored.
            string[] args = Environment.GetCommandLineArgs();
            for (int index = 0; index < args.Length; index++)
            {
                string s = args[index];
                if ("all".Equals(s)) Session.Instance.ShowAll = true;
                if ("select".Equals(s))
                {
                    if (index < args.Length - 1) ToBeSelected = args[index + 1];
                }
            }

            // Subscribes to Session changes so the tray menu and the quick-action list follow
            // QuickActionEnabled, QuickActionBarLoaded and TrayIconEnabled.
            Session.Instance.PropertyChanged += Session_PropertyChanged;

            OpenHelpCommand = new RelayCommand(OpenHelp);
            OpenAboutCommand = new RelayCommand(OpenAbout);
            OpenSettingsCommand = new RelayCommand(OpenSettings);

            RefreshCommand = new RelayCommand(RefreshDialog);
            // Each Alt shortcut selects a tab by the plugin control's full type name. If that
            // plugin is not loaded, SelectPlugin finds no match and nothing changes.
            InputBindings.Add(new KeyBinding(new RelayCommand(o => SelectPlugin("BrightnessControlView.BrightnessControlCtrl")), Key.G, ModifierKeys.Alt));
            InputBindings.Add(new KeyBinding(new RelayCommand(o => SelectPlugin("ScreenSaverSettings.ScreenSaverSettingsView")), Key.S, ModifierKeys.Alt));
            InputBindings.Add(new KeyBinding(new RelayCommand(o => SelectPlugin("HIDLockView.HidLockCtrl")), Key.I, ModifierKeys.Alt));
            InputBindings.Add(new KeyBinding(new RelayCommand(o => SelectPlugin("TouchSettingsView.TouchSettingsCtrl")), Key.T, ModifierKeys.Alt));
            InputBindings.Add(new KeyBinding(new RelayCommand(o => SelectPlugin("UPDDSettingsView.UPDDSettingsCtrl")), Key.U, ModifierKeys.Alt));
            InputBindings.Add(new KeyBinding(new RelayCommand(o => SelectPlugin("ToolsView.ToolsView")), Key.O, ModifierKeys.Alt));
            InputBindings.Add(new KeyBinding(new RelayCommand(o => SelectPlugin("EthernetMonitorView.EthernetMonitorCtrl")), Key.E, ModifierKeys.Alt));

            InputBindings.Add(new KeyBinding(RefreshCommand, Key.F5, ModifierKeys.None));
            TestCommand = new RelayCommand(TestFunc);

            // The collections are created before InitializeComponent, so they already exist when
            // the XAML is loaded.
            LoadedControls = new ObservableCollection<IControlCenterUserControl>();
            HiddenControls = new ObservableCollection<IControlCenterUserControl>();
            LoadedActions = new ObservableCollection<IQuickAction>();

            // Shows the head message as a FehlerBox for 5 seconds, removes it, and repeats until
            // the list is empty; three queued messages take about 15 seconds. Messages added while
            // the loop runs are picked up by the same run, because the count is checked again each
            // pass.
            _fehlertextAktualisierer.DoWork += (o, a) =>
            {
                while (_fehlertexte.Count > 0)
                {
                    Fehlertext ft;
                    lock (_fehlertexte) ft = _fehlertexte.First();
                    Dispatcher.Invoke(
                        new Action(
                            () =>
                            {
                                FehlerTransition.Content = new FehlerBox(ft);
                            }));
                    Thread.Sleep(5000);
                    lock (_fehlertexte) _fehlertexte.RemoveAt(0);
                    
                }
                // Clears the message area once the queue is empty.
                Dispatcher.Invoke(() => FehlerTransition.Content = null);
            };

            try
            {
                // A failure in InitializeComponent or in the help scan is logged together with the
                // working directory, and the constructor still goes on to set Title.
                InitializeComponent();
                DirectoryInfo helpDir = new DirectoryInfo(Common.GetWorkingDir() + "Help");

                if (helpDir.Exists)
                {
                    // The IETF tag, for example "de-DE", is matched as a substring of the help
                    // file names.
                    string inCurrLanguage = CultureInfo.CurrentUICulture.IetfLanguageTag;

                    FileInfo[] helpFiles = helpDir.GetFiles("*.chm");
                    var helpFilesen = helpFiles.Where(x => x.Name.Contains("en-US"));
                    var helpFilesLang = helpFiles.Where(x => x.Name.Contains(inCurrLanguage));
                    // A single help file is chosen when exactly one file matches the current
                    // language. Otherwise, when no file matches the language and exactly one
                    // matches en-US, that file is used. With culture de-DE and files A_de-DE.chm
                    // and B_en-US.chm, the de-DE file wins.
                    if (!helpFilesLang.Any() && 1 == helpFilesen.Count()) helpfileName = helpFilesen.First().FullName;
                    if (1 == helpFilesLang.Count()) helpfileName = helpFilesLang.First().FullName;

                    // With one file chosen, the top-level help item opens it directly through its
                    // own command parameter.
                    if (!string.IsNullOrEmpty(helpfileName))
                    {
                        menuHelp.CommandParameter = helpfileName;
                        menuHelp.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // If several files exist, the code falls back to the en-US set only when
                        // the current language has none. It then takes the first file for each
                        // prefix (case-sensitive, with "itp_" in lower case) and lists each as a
                        // sub-item. The parent's Command is cleared so that clicking it opens
                        // nothing.
                        if (!helpFilesLang.Any() && helpFilesen.Any()) helpFilesLang = helpFilesen;
                        var D_h = helpFilesLang.FirstOrDefault(x => x.Name.StartsWith("D_"));
                        var ETHMT_h = helpFilesLang.FirstOrDefault(x => x.Name.StartsWith("ETHMT_"));
                        var ETHT_h = helpFilesLang.FirstOrDefault(x => x.Name.StartsWith("ETHT_"));
                        var MT_h = helpFilesLang.FirstOrDefault(x => x.Name.StartsWith("MT_"));
                        var T_h = helpFilesLang.FirstOrDefault(x => x.Name.StartsWith("T_"));
                        var ITP_h = helpFilesLang.FirstOrDefault(x => x.Name.StartsWith("itp_"));
                        var TK_h = helpFilesLang.FirstOrDefault(x => x.Name.StartsWith("TK_"));
                        // If no prefix matches, menuHelp keeps the visibility given in XAML.
                        if (D_h != null || ETHT_h != null || ETHMT_h != null || MT_h != null || T_h != null || ITP_h != null || TK_h != null)
                        {
                            menuHelp.Visibility = Visibility.Visible;
                            menuHelp.Command = null;
                            if (D_h != null)
                            {
                                menuHelp.Items.Add(new MenuItem()
                                {
                                    Header = Lan.Strings.D_,
                                    Command = OpenHelpCommand,
                                    CommandParameter = D_h.FullName
                                });
                            }

                            if (T_h != null)
                            {
                                menuHelp.Items.Add(new MenuItem()
                                {
                                    Header = Lan.Strings.T_,
                                    Command = OpenHelpCommand,
                                    CommandParameter = T_h.FullName
                                });
                            }

                            if (MT_h != null)
                            {
                                menuHelp.Items.Add(new MenuItem()
                                {
                                    Header = Lan.Strings.MT_,
                                    Command = OpenHelpCommand,
                                    CommandParameter = MT_h.FullName
                                });
                            }

                            if (ETHT_h != null)
                            {
                                menuHelp.Items.Add(new MenuItem()
                                {
                                    Header = Lan.Strings.ETHT_,
                                    Command = OpenHelpCommand,
                                    CommandParameter = ETHT_h.FullName
                                });
                            }

                            if (ETHMT_h != null)
                            {
                                menuHelp.Items.Add(new MenuItem()
                                {
                                    Header = Lan.Strings.ETHMT_,
                                    Command = OpenHelpCommand,
                                    CommandParameter = ETHMT_h.FullName
                                });
                            }
                            if (ITP_h != null)
                            {
                                menuHelp.Items.Add(new MenuItem()
                                {
                                    Header = Lan.Strings.ITP_,
                                    Command = OpenHelpCommand,
                                    CommandParameter = ITP_h.FullName
                                });
                            }
                            if (TK_h != null)
                            {
                                menuHelp.Items.Add(new MenuItem()
                                {
                                    Header = Lan.Strings.TK_,
                                    Command = OpenHelpCommand,
                                    CommandParameter = TK_h.FullName
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Errorlog.WriteException(ex, "WorkingDir:" + Common.GetWorkingDir());
            }
            Title = Lan.Strings.AppName;
        }

        /// <summary>
        /// Runs once the window is shown. The tray menu is built before its visibility is applied.
        /// </summary>
        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Common.DebugOut("Window Loaded", TraceLevel.Verbose);
            menuSettings.Visibility = Visibility.Visible;
            initTrayIcon();
            _icon.Visible = PCCKonfig.Get.EnableTrayIcon;
            // On the first run, the flag is cleared and saved, so StartMinimized only takes effect
            // from the second start.
            if (PCCKonfig.Get.FirstRun)
            {
                PCCKonfig.Get.FirstRun = false;
                PCCKonfig.Save();
            }
            else if (PCCKonfig.Get.StartMinimized)
            {
                WindowState = WindowState.Minimized;
                // The taskbar button is hidden only when the tray icon is enabled and minimize- or
                // close-to-tray is configured.
                ShowInTaskbar = !(PCCKonfig.Get.MinimizeToTray || PCCKonfig.Get.CloseToTray) || !PCCKonfig.Get.EnableTrayIcon;
            }
            // Plugin loading and the pipe listener both run off the UI thread. Their UI work goes
            // through Dispatcher.Invoke.
            Task.Factory.StartNew(LoadWindow);
            Task.Factory.StartNew(WaitForConnectionTask);
        }

        /// <summary>
        /// Loops forever on Program.ServerPipe, treating each connection only as a signal that
        /// another instance started.
        /// </summary>
        private void WaitForConnectionTask()
        {
            NamedPipeServerStream pipeServer = Program.ServerPipe;
            StreamReader reader = new StreamReader(pipeServer);

            while (true)
            {
                try
                {
                    // Blocks until a client connects. Disconnecting right away lets the next
                    // WaitForConnection accept a new client.
                    pipeServer.WaitForConnection();
                    Common.DebugOut("Incomming connection on Pipe, another Instance of PCC was started.", TraceLevel.Info);
                    pipeServer.Disconnect();
                    Common.DebugOut("Pipe connection closed.", TraceLevel.Info);

                    Dispatcher.Invoke(() =>
                    {
                        ShowInTaskbar = true;
                        WindowState = WindowState.Normal;
                        // Setting Topmost to true and then back to false raises the window above
                        // others without leaving it pinned on top.
                        Topmost = true;
                        Topmost = false;
                    });
                    Common.DebugOut("MainWindow put to front", TraceLevel.Info);
                }
                catch (Exception e)
                {
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// When close-to-tray is enabled with the tray icon and no explicit exit set _allowClosing,
        /// the close is cancelled and the window is minimized with its taskbar button hidden.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (PCCKonfig.Get.CloseToTray && PCCKonfig.Get.EnableTrayIcon && !_allowClosing)
            {
                e.Cancel = true;
                ShowInTaskbar = true;
                WindowState = WindowState.Minimized;
                ShowInTaskbar = false;
            }
            else
            {
                try
                {
                    // Otherwise, plugins are unloaded and the tray icon is removed, with any
                    // failure logged.
                    foreach (IControlCenterUserControl ctrl in HiddenControls)
                        ctrl.Unload();
                    foreach (IControlCenterUserControl ctrl in LoadedControls)
                        ctrl.Unload();
                    _icon.Dispose();
                }
                catch (Exception ex)
                {
                    Errorlog.WriteException(ex);
                }
                // Killing the process runs even after a failure in the unload steps. It also ends
                // the pipe thread blocked in WaitForConnection.
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Every state change first restores the taskbar button. Only a minimize with both
        /// MinimizeToTray and EnableTrayIcon hides it.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            ShowInTaskbar = true;
            switch (WindowState)
            {
                case WindowState.Maximized:
                    break;
                case WindowState.Minimized:
                    if (PCCKonfig.Get.MinimizeToTray && PCCKonfig.Get.EnableTrayIcon)
                    {
                        ShowInTaskbar = false;
                    }
                    break;
                case WindowState.Normal:
                    break;
            }
        }

        private void ButtonBase1_OnClick(object sender, RoutedEventArgs e)
        {
            // The factor is relative to the old Scale, so ScaleWindow must run before Scale is
            // updated. Going from 0.5 to 2.0 gives a factor of 4, so a 400×300 window becomes
            // 1600×1200.
            ScaleWindow(0.5 / Scale);
            Scale = 0.5;
        }

        private void ButtonBase2_OnClick(object sender, RoutedEventArgs e)
        {
            ScaleWindow(1.0 / Scale);
            Scale = 1.0;
        }

        private void ButtonBase3_OnClick(object sender, RoutedEventArgs e)
        {
            ScaleWindow(2.0 / Scale);
            Scale = 2.0;
        }

        /// <summary>
        /// Resizes from the rendered size, not from the requested Width and Height.
        /// </summary>
        private void ScaleWindow(double factor)
        {
            Height = ActualHeight * factor;
            Width = ActualWidth * factor;
        }

        #region Fehlertexte

        /// <summary>
        /// Has two modes. Without an action, it queues the text and returns. With an action, it
        /// runs the action on a new task, shows InProgress meanwhile, and queues the text only when
        /// it is non-empty. Duplicates are checked only against the last entry: A, A queues one
        /// message, while A, B, A queues three.
        /// </summary>
        private void FehlerTextHandlerFunktion(string text, MessageType type, Action action = null)
        {
            Fehlertext ft = new Fehlertext() { text = text, type = type };

            if (action != null)
            {
                
                // The first concurrent action turns the busy indicator on.
                if (_waitcounter == 0) InProgress = true;
                _waitcounter++;
                Task aTask = new Task(() =>
                {
                    lock (_fehlertexte)
                    if (!String.IsNullOrEmpty(ft.text))
                    {
                        // Skips a text equal to the last queued one, which may be the one
                        // currently displayed.
                        if ((_fehlertexte.Count == 0) || !_fehlertexte.Last().text.Equals(text)) _fehlertexte.Add(ft);
                        if (!_fehlertextAktualisierer.IsBusy)
                        {
                            _fehlertextAktualisierer.RunWorkerAsync();
                        }                      
                    }
                    // Exceptions from the action are logged, so the counter below is still
                    // decremented.
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        ControlCenterInterfaces.Errorlog.WriteException(ex);
                    }
                    _waitcounter--;
                    // InProgress is a dependency property of the window, so it is cleared on the
                    // UI thread.
                    if (_waitcounter == 0) Dispatcher.Invoke(() => InProgress = false);                  
                });
                aTask.Start();
                return;
            }
            lock (_fehlertexte)
            {
                if ((0 < _fehlertexte.Count) && _fehlertexte.Last().text.Equals(text)) return;
                _fehlertexte.Add(ft);
                if (!_fehlertextAktualisierer.IsBusy) _fehlertextAktualisierer.RunWorkerAsync();
            }
        }
        #endregion

        #region öffnen von Dialogen
        public ICommand OpenHelpCommand { get; set; }

        /// <summary>
        /// The command parameter is the full path of a .chm file. Any failure to open it is shown
        /// as an error message.
        /// </summary>
        private void OpenHelp(object o)
        {
            try
            {
                Help.ShowHelp(null, o.ToString());
            }
            catch (Exception ex)
            {
                FehlerTextHandlerFunktion(ex.ToString(), MessageType.Error);
            }

        }

        public ICommand OpenAboutCommand { get; set; }
        /// <summary>
        /// Opens the About dialog modally; the dialog result has no effect.
        /// </summary>
        private void OpenAbout(object o)
        {
            About w = new About(); ;
            if (w.ShowDialog() != true)
                return;
        }

        public ICommand OpenSettingsCommand { get; set; }
        /// <summary>
        /// Opens the Settings dialog modally; the dialog result has no effect.
        /// </summary>
        private void OpenSettings(object o)
        {
            Settings w = new Settings(); ;
            if (w.ShowDialog() != true)
                return;
        }
        #endregion

        #region RefreshFunktion

        public ICommand RefreshCommand { get; set; }

        /// <summary>
        /// Ignored while a refresh is running. The empty text means nothing is queued, and passing
        /// an action only serves to show InProgress during the refresh.
        /// </summary>
        private void RefreshDialog(object o)
        {
            //refresh

            if (RefreshActive) return;
            RefreshActive = true;
            FehlerTextHandlerFunktion("", MessageType.Info, () =>
            {
                ResetValuesFunction();
                // ShowAll is re-read from the configuration, so an "all" command-line argument no
                // longer applies after a refresh.
                Session.Instance.ShowAll = PCCKonfig.Get.ShowAllPlugins;
                Common.ReadDevices();
                Dispatcher.Invoke(() => PluginManager.Instance.UnloadAllPlugins());
                // Waits longer (2500 ms instead of 500 ms) when the ETH part is loaded, before the
                // controls are disposed.
                Thread.Sleep(Session.Instance.ETHLoaded ? 2500 : 500);
                Dispatcher.Invoke(() =>
                {
                    // Remembers the selected tab's type name, so the SelectPlugin call at the end
                    // of LoadWindow restores the same tab.
                    ToBeSelected = AnimatedSingleRowTabControl.SelectedItem != null ? AnimatedSingleRowTabControl.SelectedItem.GetType().ToString() : string.Empty;

                    foreach (IControlCenterUserControl ctrl in LoadedControls)
                    {
                        // Handlers are removed before Dispose, so disposed plugins no longer feed
                        // messages or log entries into this window.
                        ctrl.FehlertextHandlerFunktion -= FehlerTextHandlerFunktion;
                        ctrl.ErrorLogHandlerFunktion -= Errorlog.WriteException;
                        ctrl.Dispose();
                    }
                    foreach (IControlCenterUserControl ctrl in HiddenControls)
                    {
                        ctrl.FehlertextHandlerFunktion -= FehlerTextHandlerFunktion;
                        ctrl.ErrorLogHandlerFunktion -= Errorlog.WriteException;
                        ctrl.Dispose();
                    }
                    // The tab control is detached before the collections are cleared, then bound
                    // to the new LoadedControls.
                    AnimatedSingleRowTabControl.ItemsSource = null;
                    LoadedControls.Clear();
                    LoadedControls = new ObservableCollection<IControlCenterUserControl>();
                    HiddenControls.Clear();
                    HiddenControls = new ObservableCollection<IControlCenterUserControl>();
                    AnimatedSingleRowTabControl.ItemsSource = LoadedControls;
                });
                GC.Collect();
                // Reloads the plugins on this same background task; LoadWindow clears
                // RefreshActive when it finishes.
                LoadWindow();
            });
        }

        /// <summary>
        /// Clears the stored names, image paths and window positions. Only LockDisplayKonfig is
        /// saved here.
        /// </summary>
        private void ResetValuesFunction()
        {
            InterlockKonfig.Get.CustomNames.Clear();
            InterlockKonfig.Get.ImagePaths.Clear();
            LockDisplayKonfig.Get.WindowPositions.Clear();


            LockDisplayKonfig.Save();

        }


        /// <summary>
        /// Runs off the UI thread, first at startup and then after each refresh. Plugin loading
        /// itself is done on the UI thread.
        /// </summary>
        private void LoadWindow()
        {
            try
            {
                Dispatcher.Invoke(() =>
                {
                    Common.WaitForDebugger();

                    PluginManager.Instance.LoadAllPlugins(Session.Instance.ShowAll);
                });
            }
            catch (Exception ex)
            {
                Errorlog.WriteException(ex);
            }
            foreach (Lazy<IControlCenterUserControl> ctrl in PluginManager.Instance.Plugins)
            {
                Dispatcher.Invoke(() =>
                {
                    while (ctrl == null) Thread.Sleep(10);
                });

                // Accessing Value creates the plugin through the Lazy. A plugin is included when
                // ShowAll is set or it reports IsNeeded, and it then gets both message handlers
                // attached.
                if (Session.Instance.ShowAll || ctrl.Value.IsNeeded)
                {
                    ctrl.Value.FehlertextHandlerFunktion += FehlerTextHandlerFunktion;
                    ctrl.Value.ErrorLogHandlerFunktion += Errorlog.WriteException;
                    // NoGui plugins go to HiddenControls and the rest become tabs. Both adds are
                    // marshalled to the UI thread.
                    if (ctrl.Value.NoGui)
                    {
                        Common.DebugOut("Plugin " + ctrl.Value.DisplayName + " hidden - No Gui.", TraceLevel.Info);
                        Dispatcher.Invoke(() => HiddenControls.Add(ctrl.Value));

                    }
                    else
                    {
                        Common.DebugOut("Plugin " + ctrl.Value.DisplayName + " shown.", TraceLevel.Info);
                        Dispatcher.Invoke(() => LoadedControls.Add(ctrl.Value));
                    }
                }
                else
                {
                    Common.DebugOut("Plugin " + ctrl.Value.DisplayName + " not shown.", TraceLevel.Info);
                }
            }
            // Quick actions are filled only when they were loaded and are enabled.
            if (Session.Instance.QuickActionLoaded && Session.Instance.QuickActionEnabled)
            {

                LoadQuickActions();
            }
            // Selects the first tab by default. SelectPlugin below overrides this when
            // ToBeSelected matches a loaded plugin.
            if (AnimatedSingleRowTabControl.Items.Count != 0)
                Dispatcher.Invoke(() =>
                {
                    AnimatedSingleRowTabControl.SelectedIndex = 0;
                }
            );
            // If any exception was logged during loading, a single error message is shown.
            if (Errorlog.ExceptionLogged) FehlerTextHandlerFunktion(Lan.Strings.ErrorWhileLoading, MessageType.Error);
            Dispatcher.Invoke(
                () =>
                {
                    SelectPlugin(ToBeSelected);
                }
            );
            // Ends the refresh guard set by RefreshDialog.
            RefreshActive = false;
        }

        /// <summary>
        /// Rebuilds the list from SortedQuickActions, keeping only actions that report IsNeeded.
        /// Each change is marshalled to the UI thread.
        /// </summary>
        private void LoadQuickActions()
        {
           Dispatcher.Invoke(() => LoadedActions.Clear());
            foreach (IQuickAction quickAction in Session.Instance.SortedQuickActions)
            {
                 if (quickAction.IsNeeded)
                    Dispatcher.Invoke(() => LoadedActions.Add(quickAction));
            }
        }

        /// <summary>
        /// Looks up the first loaded action whose DisplayName equals name exactly, and passes it
        /// this window. Returns false when no action matches.
        /// </summary>
        public bool RunQuickAction(string name)
        {
            IQuickAction quickAction = Session.Instance.LoadedQuickActions.FirstOrDefault(qa => qa.DisplayName.Equals(name));
            if (quickAction == null) return false;
            quickAction.Action(this);
            return true;
        }
        #endregion

        public ICommand TestCommand { get; set; }
        private void TestFunc(object o)
        {
        }

        /// <summary>
        /// Compares against each item's full type name, as namespace.class. The first match is
        /// selected. An empty string or an unknown name leaves the selection as it was.
        /// </summary>
        private void SelectPlugin(string pluginType)
        {
            foreach (object item in AnimatedSingleRowTabControl.ItemsSource)
            {
                string name = item.GetType().ToString();
                if (pluginType.Equals(name))
                {
                    AnimatedSingleRowTabControl.SelectedItem = item;
                    return;
                }
            }
            return;
        }




        /// <summary>
        /// Sets _allowClosing so OnClosing exits instead of sending the window to the tray.
        /// </summary>
        private void MenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            _allowClosing = true;
            Close();
        }

        private void MenuItem1_OnClick(object sender, RoutedEventArgs e)
        {
            // Queues a sample Info message through the normal message path.
            FehlerTextHandlerFunktion("Info", MessageType.Info);
        }

        private void MenuItem2_OnClick(object sender, RoutedEventArgs e)
        {
            // Queues a sample Warning message through the normal message path.
            FehlerTextHandlerFunktion("Warning", MessageType.Warning);
        }

        private void MenuItem3_OnClick(object sender, RoutedEventArgs e)
        {
            // Queues a sample Error message through the normal message path.
            FehlerTextHandlerFunktion("Error", MessageType.Error);
        }

        /// <summary>
        /// Set in the constructor only when exactly one help file was chosen.
        /// </summary>
        string helpfileName;

        private bool _allowClosing;
        /// <summary>
        /// Position of the Quick Action item in the tray menu. It is only assigned when
        /// QuickActionLoaded was true while the menu was built.
        /// </summary>
        private int contextMenuQuickActionIndex;

        /// <summary>
        /// Builds the tray menu in this order: ICC, Quick Action (optional), Settings, Exit. With
        /// quick actions, the indices are 0 to 3 and Quick Action is 1; without them, Exit is 2.
        /// </summary>
        private void initTrayIcon()
        {
            int index = 0;
            _cm = new System.Windows.Forms.ContextMenu();

            System.Windows.Forms.MenuItem mi = new System.Windows.Forms.MenuItem();
            mi.Index = index++;
            mi.Text = @"ICC";
            mi.Click += PCCIconClick;
            _cm.MenuItems.Add(mi);
            if (Session.Instance.QuickActionLoaded)
            {
                mi = new System.Windows.Forms.MenuItem();
                mi.Enabled = Session.Instance.QuickActionEnabled;
                contextMenuQuickActionIndex = index;
                mi.Index = index++;
                mi.Text = @"Quick Action";
                mi.Click += QuickActionClick;
                _cm.MenuItems.Add(mi);
            }
            mi = new System.Windows.Forms.MenuItem();
            mi.Index = index++;
            mi.Text = Lan.Strings.Settings;
            mi.Click += SettingsClick;
            _cm.MenuItems.Add(mi);
            mi = new System.Windows.Forms.MenuItem();
            mi.Index = index;
            mi.Text = @"Exit";
            mi.Click += ExitClick;
            _cm.MenuItems.Add(mi);
            _icon.ContextMenu = _cm;
            // The icon is read from an embedded resource resolved relative to this type's
            // namespace.
            _icon.Icon = new Icon(GetType(), "ICC.ico");
            _icon.Visible = false;
            _icon.Text = Lan.Strings.AppName;
            _icon.DoubleClick += PCCIconClick;
        }
        /// <summary>
        /// Restores the window and activates it. Used both for the ICC menu item and for a
        /// double-click on the icon.
        /// </summary>
        private void PCCIconClick(object sender, EventArgs e)
        {
            WindowState = WindowState.Normal;
            Activate();
        }
        /// <summary>
        /// Opens Settings from the tray menu, the same way OpenSettings does.
        /// </summary>
        private void SettingsClick(object sender, EventArgs e)
        {
            Settings w = new Settings(); ;
            if (w.ShowDialog() != true)
                return;
        }

        /// <summary>
        /// Only flips the flag; Session_PropertyChanged reacts to the change.
        /// </summary>
        private void QuickActionClick(object sender, EventArgs e)
        {
            Session.Instance.QuickActionBarLoaded = !Session.Instance.QuickActionBarLoaded;
        }

        /// <summary>
        /// Works like the window's exit menu item: _allowClosing bypasses close-to-tray.
        /// </summary>
        private void ExitClick(object sender, EventArgs e)
        {
            _allowClosing = true;
            Close();
        }

        private void NotifyIconDoubleClick(object sender, EventArgs e)
        {
            // Shows a balloon tip with a 5000 ms timeout.
            _icon.ShowBalloonTip(5000, @"Hi", "This is a BallonTip from Windows Notification", ToolTipIcon.Info);
        }

        private void Session_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "QuickActionEnabled":
                    // Keeps the tray item's enabled state in step with the setting. Turning quick
                    // actions off also unloads the bar and empties the list.
                    _cm.MenuItems[contextMenuQuickActionIndex].Enabled = Session.Instance.QuickActionEnabled;
                    if (Session.Instance.QuickActionEnabled) LoadQuickActions();
                    else
                    {
                        Session.Instance.QuickActionBarLoaded = false;
                        Dispatcher.Invoke(() => LoadedActions.Clear());
                    }
                    break;
                case "QuickActionBarLoaded":
                    // The in-window list is refilled with every sorted action, without the
                    // IsNeeded filter, only when the bar is not loaded and quick actions are
                    // enabled.
                    Dispatcher.Invoke(() => LoadedActions.Clear());
                    if (!Session.Instance.QuickActionBarLoaded && Session.Instance.QuickActionEnabled)
                    {
                        foreach (IQuickAction quickAction in Session.Instance.SortedQuickActions)
                        {
                            Dispatcher.Invoke(() => LoadedActions.Add(quickAction));
                        }
                    }
                    break;
                case "TrayIconEnabled":
                    // Recomputes taskbar visibility only while minimized, then shows or hides the
                    // tray icon according to the configuration.
                    if (WindowState == WindowState.Minimized)
                        ShowInTaskbar = !PCCKonfig.Get.MinimizeToTray || !PCCKonfig.Get.EnableTrayIcon;
                    _icon.Visible = PCCKonfig.Get.EnableTrayIcon;
                    break;
            }
        }
    }
}
