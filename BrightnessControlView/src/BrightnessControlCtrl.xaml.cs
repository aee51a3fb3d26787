/*
 * Exported through MEF as a control-center control that sets monitor brightness. The constructor
 * seeds the monitor list with a single all-monitors entry. When the control is shown, it also
 * registers a native callback that rebuilds that list on the UI thread. The selected list index
 * and the typed brightness text feed SetBrightnessFunction, which validates the text and writes
 * the value to one display or to all of them. Unload, also reached through Dispose, deregisters
 * the callback at most once per registration.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows.Controls;
using BrightnessControlView.Lan;
using ControlCenterInterfaces;

namespace BrightnessControlView
{
    /// <summary>
    /// The brightness plug-in: one monitor or all of them (first entry) get a brightness of 10 to
    /// 100 through BrightnessAPI. The monitor list comes from the native monitor detection.
    /// </summary>
    [Export(typeof(IControlCenterUserControl))]
    public partial class BrightnessControlCtrl : UserControl, IControlCenterUserControl, INotifyPropertyChanged
    {
        // Kept in a field so the garbage collector can't free it while the native side calls it.
        private readonly BrightnessAPI.AktualisiereMonitorListe _monitorCallback;
        /// <summary>
        /// True only after registration succeeded, so Unload never deregisters a callback that was
        /// never registered.
        /// </summary>
        private bool _registered;
        private string _brightnessText = string.Empty;
        private int _selectedMonitor;

        public unsafe BrightnessControlCtrl()
        {
            Monitors = new ObservableCollection<string> { Strings.AllSelected };
            SetBrightnessCommand = new RelayCommand(SetBrightnessFunction);
            _monitorCallback = MonitorListeAktualisiert;
            // A hidden control skips InitializeComponent and registration, leaving Monitors with
            // only the all-monitors entry and _registered false.
            if (!Session.Instance.ShowAll && !IsNeeded)
                return;
            InitializeComponent();
            DataContext = this;
            try
            {
                BrightnessAPI.RegistriereMonitorErkennung(_monitorCallback);
                _registered = true;
            }
            catch (Exception ex)
            {
                SchreibeErrorLog(ex);
            }
        }

        public ObservableCollection<string> Monitors { get; set; }

        public RelayCommand SetBrightnessCommand { get; set; }

        public int SelectedMonitor
        {
            get { return _selectedMonitor; }
            set { _selectedMonitor = value; OnPropertyChanged("SelectedMonitor"); }
        }

        public string BrightnessText
        {
            get { return _brightnessText; }
            set { _brightnessText = value; OnPropertyChanged("BrightnessText"); }
        }

        private unsafe void MonitorListeAktualisiert(BrightnessAPI.Monitor* monitore, int anzahl)
        {
            // Copies the brightness values out of the native array on the calling thread, so the
            // lambda marshalled to the UI thread reads only managed data.
            var helligkeiten = new ushort[anzahl];
            for (var i = 0; i < anzahl; i++)
                helligkeiten[i] = monitore[i].AktuelleHelligkeit;
            Dispatcher.Invoke(() =>
            {
                Monitors.Clear();
                Monitors.Add(Strings.AllSelected);
                // Entry 0 stays the all-monitors choice, so display i appears at list index i + 1;
                // for two monitors at 40 and 70 the list becomes all, "Monitor 1 (40)", "Monitor 2
                // (70)".
                for (var i = 0; i < helligkeiten.Length; i++)
                    Monitors.Add(Strings.Monitor + " " + (i + 1) + " (" + helligkeiten[i] + ")");
                // Resets a selection that no longer exists, for example index 3 after the list
                // shrinks to three entries.
                if (SelectedMonitor >= Monitors.Count)
                    SelectedMonitor = 0;
                // Prefills the text from the first monitor only while the user has typed nothing,
                // so a value already entered is not overwritten.
                if (string.IsNullOrEmpty(BrightnessText) && helligkeiten.Length > 0)
                    BrightnessText = helligkeiten[0].ToString();
            });
        }

        private void SetBrightnessFunction(object o)
        {
            if (!new BrightnessValueValidation().Validate(BrightnessText, CultureInfo.CurrentCulture).IsValid)
            {
                SetzeFehler(Strings.WrongInput, MessageType.Warning);
                return;
            }
            var value = uint.Parse(BrightnessText);
            try
            {
                // Index 0 is the all-monitors entry and applies the value to every display the
                // library counts; any other index is shifted down by one, so list index 2 sets
                // display 1.
                if (SelectedMonitor <= 0)
                {
                    var count = BrightnessAPI.GetDisplaysCount();
                    for (uint i = 0; i < count; i++)
                        BrightnessAPI.SetBrightness(i, value);
                }
                else
                    BrightnessAPI.SetBrightness((uint)(SelectedMonitor - 1), value);
            }
            catch (Exception ex)
            {
                SetzeFehler(ex.Message, MessageType.Error);
                SchreibeErrorLog(ex);
            }
        }

        public string DisplayName
        {
            get { return Strings.ControlName; }
        }

        /// <summary>
        /// Shown when the configuration asks for it and the native library finds a display.
        /// </summary>
        public bool IsNeeded
        {
            get
            {
                try
                {
                    return BrightnessConf.Get.ShowBrightnessAtStartup && BrightnessAPI.GetDisplaysCount() > 0;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public bool NoGui
        {
            get { return false; }
        }

        public event FehlertextHandler FehlertextHandlerFunktion;

        public event ErrorLogHandler ErrorLogHandlerFunktion;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void SetzeFehler(string fehlertext, MessageType type, Action action = null)
        {
            FehlertextHandlerFunktion?.Invoke(fehlertext, type, action);
        }

        public void SchreibeErrorLog(Exception exception)
        {
            // Without a host subscriber the exception still reaches the local error log.
            if (ErrorLogHandlerFunktion != null)
                ErrorLogHandlerFunktion(exception, null);
            else
                Errorlog.WriteException(exception);
        }

        public void Unload()
        {
            if (!_registered)
                return;
            // Cleared before deregistering, so a later Dispose returns early even when
            // deregistration threw.
            _registered = false;
            try
            {
                BrightnessAPI.DeregistriereMonitorErkennung(_monitorCallback);
            }
            catch (Exception ex)
            {
                SchreibeErrorLog(ex);
            }
        }

        public void Dispose()
        {
            Unload();
        }
    }
}
