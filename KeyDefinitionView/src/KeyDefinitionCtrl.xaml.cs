/*
 * A WPF control, exported through MEF as an IControlCenterUserControl, lists the key action
 * definitions held in KeyDefinitionKonfig and lets the user edit them, reset them to defaults, or
 * pick one by pressing its key. The constructor builds the status pipe server, the commands and
 * the collection only when Session.ShowAll or IsNeeded is true. The Initialized event then runs
 * initPlugin on a background task, which fills the list on the UI thread, loads DimDisplay and
 * isITP, and sends InitTabletStates over the command pipe until it succeeds. Each edit goes
 * through showEditKeyDefinition, which writes the whole collection back to the configuration and
 * reloads it sorted. Capture mode subscribes to KonfigLoaded and waits for a captured key code;
 * Unload closes the server and cancels any capture still pending.
 */
namespace KeyDefinitionView
{
    using KeyActionLibrary;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows;
    using ControlCenterInterfaces;
    using System.ComponentModel;
    using System.Windows.Input;
    using System.Threading.Tasks;
    using System.Threading;

    [System.ComponentModel.Composition.Export(typeof(IControlCenterUserControl))]
    public partial class KeyDefinitionCtrl : UserControl, IControlCenterUserControl, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// These are assigned only in the constructor, after the visibility check, so they stay
        /// null when the control returns early.
        /// </summary>
        public RelayCommand EditKeyDefinitionCommand { get; set; }
        public RelayCommand PressKeyCommand { get; set; }
        public RelayCommand ResetCommand { get; set; }

        /// <summary>
        /// Because the field is static, all instances share one reference, and Unload closes
        /// whichever server was assigned last.
        /// </summary>
        private static KeyActionPipeServer keyActionPipeServer;

        /// <summary>
        /// These public fields back isITP and DimDisplay; neither setter raises PropertyChanged, so
        /// callers raise it by hand after assigning.
        /// </summary>
        public bool _isITP, _DimDisplay;
        private bool _easyModeEnabled;
        public bool isITP
        {
            get { return _isITP; }
            set { _isITP = value; }

        }
        public bool DimDisplay
        {
            get { return _DimDisplay; }
            set
            {
                _DimDisplay = value;
                KeyDefinitionKonfig.Get.DimDisplay = _DimDisplay;
                KeyDefinitionKonfig.Save();
            }
        }
        /// <summary>
        /// The setter changes named XAML elements directly, so it can run only after
        /// InitializeComponent. It does not raise PropertyChanged; PressKeyCmd and the capture
        /// handler do that.
        /// </summary>
        public bool EasyModeEnabled
        {
            get { return _easyModeEnabled; }
            set
            {
                _easyModeEnabled = value;
                btnPressKey.Content = _easyModeEnabled ? "On" : "Off";
                btnPressKey.Foreground = _easyModeEnabled ? System.Windows.Media.Brushes.Green : System.Windows.Media.Brushes.Black;
                EasyModeHeader.Foreground = _easyModeEnabled ? System.Windows.Media.Brushes.Green : System.Windows.Media.Brushes.Black;
                btnPressKey.BorderBrush = _easyModeEnabled ? System.Windows.Media.Brushes.Green : System.Windows.Media.Brushes.Black;
                EasyModeText.Visibility = _easyModeEnabled ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        private KeyActionPipeClient _keyActionCommandPipeClient;
        /// <summary>
        /// The default value is null. The constructor assigns a new collection before
        /// InitializeComponent, so the list exists when the XAML loads.
        /// </summary>
        public static readonly DependencyProperty KeyDefinitionsProperty =
            DependencyProperty.Register("KeyDefinitions",
            typeof(ObservableCollection<KeyActionDefinition>),
            typeof(KeyDefinitionCtrl),
            new UIPropertyMetadata(null));

        public ObservableCollection<KeyActionDefinition> KeyDefinitions
        {
            get
            {
                return (ObservableCollection<KeyActionDefinition>)GetValue(KeyDefinitionsProperty);
            }
            set
            {
                SetValue(KeyDefinitionsProperty, value);
            }
        }

        public KeyDefinitionCtrl()
        {



            // When neither condition holds, construction stops here, with no pipe server,
            // commands, collection or loaded XAML.
            if (!Session.Instance.ShowAll && !IsNeeded)
                return;

            keyActionPipeServer = new KeyActionLibrary.KeyActionPipeServer("KeyActionStatusPipe_{4B4CAC5C-0114-4EE1-ACB3-77C56B76F0FA}", this);

            EditKeyDefinitionCommand = new RelayCommand(EditKeyDefinitionCmd);
            PressKeyCommand = new RelayCommand(PressKeyCmd);
            ResetCommand = new RelayCommand(ResetCmd);

            KeyDefinitions = new ObservableCollection<KeyActionDefinition>();

            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {

                throw;
            }

            // This restores the On/Off look from the saved capture state. It must follow
            // InitializeComponent because the setter touches btnPressKey.
            EasyModeEnabled = KeyDefinitionKonfig.Get.CaptureKey == CaptureKey.Capture;
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
            // initPlugin blocks in its retry loop, so it runs on a worker task rather than the
            // dispatcher.
            Task.Factory.StartNew(initPlugin);
        }

        private void initTabletStatesTask()
        {
        }

        private void initPlugin()
        {
            // Invoke is synchronous, so the list is fully filled on the UI thread before the
            // configuration values below are read.
            Dispatcher.Invoke(() => { refreshKeyDefinitions(); });
            // The setter saves the configuration, so loading this value also writes it back. The
            // change notification is raised by hand after the values are assigned.
            DimDisplay = KeyDefinitionKonfig.Get.DimDisplay;
            OnPropertyChanged("DimDisplay");
            // isITP is true only for the Transformer device type.
            isITP = KeyDefinitionKonfig.Get.DeviceType == DeviceType.Transformer;
            OnPropertyChanged("isITP");
            Session.Instance.KeyDefinitionLoaded = true;
            _keyActionCommandPipeClient = new KeyActionPipeClient("KeyActionCommandPipe_{9CCADFCD-F1DB-4E79-9C58-A90AA693B7CA}");
            // The command is resent until it returns 1, and each 0 waits one second first; for
            // example, results 0, 0, 1 give three sends and about two seconds of waiting.
            int result = 0;
            while (result != 1)
            {
                result = _keyActionCommandPipeClient.SendKeyActionCommand(KeyActionCommands.InitTabletStates);
                Common.DebugOut("InitTabletStates Return: " + result);
                if (result == 0)
                {
                    Thread.Sleep(1000);
                    continue;
                }
            }
        }

        private void ResetCmd(object param)
        {
            // Nothing changes unless the user answers Yes. Init and Save reset the stored
            // configuration, and the lines after it reload the UI values from that configuration.
            if (MessageBox.Show(Lan.Strings.ResetMessage, Lan.Strings.Reset, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                KeyDefinitionKonfig.Get.Init();
                KeyDefinitionKonfig.Save();
                // Assigning DimDisplay saves the configuration a second time through its setter.
                DimDisplay = KeyDefinitionKonfig.Get.DimDisplay;
                OnPropertyChanged("DimDisplay");
                isITP = KeyDefinitionKonfig.Get.DeviceType == DeviceType.Transformer;
                OnPropertyChanged("isITP");
                refreshKeyDefinitions();
                SetzeFehler(Lan.Strings.Resetted, MessageType.Info);
            }
        }

        private void PressKeyCmd(object param)
        {
            EasyModeEnabled = !EasyModeEnabled;
            OnPropertyChanged("EasyModeEnabled");
            if (EasyModeEnabled)
            {
                KeyDefinitionKonfig.Get.CaptureKey = CaptureKey.Capture;
                // Each switch to On adds one subscription. Switching Off or completing a capture
                // removes it, and Save persists the new CaptureKey state.
                KeyDefinitionKonfig.KonfigLoaded += KeyDefinitionKonfig_Loaded;
            }
            else
            {
                KeyDefinitionKonfig.Get.CaptureKey = CaptureKey.Disabled;
                KeyDefinitionKonfig.KonfigLoaded -= KeyDefinitionKonfig_Loaded;
            }
            KeyDefinitionKonfig.Save();

        }

        /// <summary>
        /// While subscribed, the handler does nothing until CaptureKey is Captured and the code is
        /// nonzero. It stays subscribed until then.
        /// </summary>
        private void KeyDefinitionKonfig_Loaded()
        {
            short keyCode = KeyDefinitionKonfig.Get.CapturedKeyCode;
            if (KeyDefinitionKonfig.Get.CaptureKey == CaptureKey.Captured && keyCode != 0)
            {
                // The collection, the dialog and the button state belong to the UI thread, so this
                // work is marshalled there. Invoke waits, including for the modal dialog, before
                // the capture state is cleared below.
                Dispatcher.Invoke(() =>
                {
                    // The captured code is compared with the numeric value of each definition's
                    // Name; a code of 5 matches the definition whose Name has the value 5.
                    // SingleOrDefault throws if two definitions share that value.
                    KeyActionDefinition definition = KeyDefinitions.Where(x => (int)x.Name == keyCode).SingleOrDefault();
                    // A missing or locked definition produces a warning instead of opening the
                    // editor.
                    if (definition != null && !definition.IsLocked) showEditKeyDefinition(definition);
                    else SetzeFehler(Lan.Strings.CantBeEdited, MessageType.Warning);
                    EasyModeEnabled = false;
                    OnPropertyChanged("EasyModeEnabled");
                });
                KeyDefinitionKonfig.Get.CapturedKeyCode = 0;
                KeyDefinitionKonfig.Get.CaptureKey = CaptureKey.Disabled;
                KeyDefinitionKonfig.KonfigLoaded -= KeyDefinitionKonfig_Loaded;
                KeyDefinitionKonfig.Save();
            }
        }

        private void EditKeyDefinitionCmd(object param)
        {
            showEditKeyDefinition((KeyActionDefinition)param);
        }

        private void showEditKeyDefinition(KeyActionDefinition definition)
        {
            // After the modal dialog closes, the whole collection is saved and reloaded, whether
            // or not anything was changed.
            EditKeyDefinition dlg = new EditKeyDefinition(definition);
            dlg.ShowDialog();
            saveKeyDefinitions();
            refreshKeyDefinitions();
        }

        private void saveKeyDefinitions()
        {
            // The configured list is replaced by the collection's current items, which are the
            // same definition objects that refreshKeyDefinitions loaded.
            KeyDefinitionKonfig.Get.KeyActions.Clear();
            KeyDefinitionKonfig.Get.KeyActions.AddRange(KeyDefinitions);
            KeyDefinitionKonfig.Save();
            SetzeFehler(Lan.Strings.KonfigSaved, MessageType.Info);
        }

        private void refreshKeyDefinitions()
        {
            KeyDefinitions.Clear();
            // The list is sorted by the text of Name, so the order is alphabetical by enum name
            // rather than by numeric value.
            foreach (KeyActionDefinition definition in KeyDefinitionKonfig.Get.KeyActions.OrderBy(ka => ka.Name.ToString()))
            {
                KeyDefinitions.Add(definition);
            }
        }

        #region INTERFACE

        public string DisplayName
        {
            get
            {
                return Lan.Strings.ControlName;
            }
        }
        public bool IsNeeded
        {
            // Device presence is checked again on every get. The setter ignores its value.
            get { return Common.IsDevicePresent(new string[] { "ACPI\\SIE444D\\1" }, 1); }
            set { }
        }
        public bool NoGui
        {
            get { return false; }
        }

        public event FehlertextHandler FehlertextHandlerFunktion;
        /// <summary>
        /// With no subscriber, the message is dropped without any output.
        /// </summary>
        public void SetzeFehler(string fehlertext, MessageType type, Action action = null)
        {
            if (FehlertextHandlerFunktion != null)
            {
                FehlertextHandlerFunktion(fehlertext, type, null);
            }

        }

        public event ErrorLogHandler ErrorLogHandlerFunktion;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        public void SchreibeErrorLog(Exception exception)
        {
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// If capture mode is still on, the pending capture is cleared and saved, so the stored
        /// configuration stops asking for one after the control unloads.
        /// </summary>
        public void Unload()
       {
           keyActionPipeServer.CloseServer();
           if (EasyModeEnabled)
           {
               KeyDefinitionKonfig.Get.CapturedKeyCode = 0;
               KeyDefinitionKonfig.Get.CaptureKey = CaptureKey.Disabled;
               KeyDefinitionKonfig.KonfigLoaded -= KeyDefinitionKonfig_Loaded;
               KeyDefinitionKonfig.Save();
           }
        }
        /// <summary>
        /// A double-click opens the editor only when exactly one row is selected and its definition
        /// is not locked.
        /// </summary>
        private void dgKeyDefinitionList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
       {
           if (sender != null)
           {
               DataGrid dg = sender as DataGrid;
               if (dg != null)
               {
                   if (dg.SelectedItems != null && dg.SelectedItems.Count == 1)
                   {
                       KeyActionDefinition definition = dg.SelectedItem as KeyActionDefinition;
                       if (definition != null && !definition.IsLocked)
                       {
                           showEditKeyDefinition(definition);
                       }
                   }
               }
           }
        }

        /// <summary>
        /// Dispose does no cleanup; the pipe server and capture state are released in Unload.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
