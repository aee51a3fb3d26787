/*
 * Drives the compact window of a simulated CPU. It binds power, run, stop, memory reset and scan
 * pause buttons, three LEDs, the network address list and a family combo box to CpuState and
 * CompactViewStatus, and forwards button presses to SimulationController and CpuManager. The
 * constructor wires dependencies and event handlers and installs disabled placeholder commands.
 * Initialize must be called afterwards: it installs the working commands, subscribes to CpuManager
 * errors and decides whether to stay in the compact view or switch to the full view. Property
 * changes from CpuState and CompactViewStatus are translated into change notifications for derived
 * properties. Switching to the full view either starts a separate process through
 * ProjectViewLauncher and waits for its window, or asks the already connected full view to show
 * itself, and then hides the compact window through Visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using PlcSim.Compact.Annotations;
using PlcSim.Compact.Cpu;
using PlcSim.Compact.Service;
using PlcSim.Compact.Util;
using PlcSim.Interproc;
using PlcSim.Interproc.Util;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.PlcSim.Common.UI;
using Siemens.Welrator.PlcSim.Compact;
using Siemens.Welrator.PlcSim.Compact.Logic;
using Siemens.Welrator.PlcSim.Compact.Native;
using Siemens.Welrator.PlcSim.VplcApi;
using Family = PlcSim.Interproc.Family;
using MessageBox = Siemens.Welrator.PlcSim.Compact.MessageBox;
using LazyCompact = System.Lazy<PlcSim.Compact.Service.CompactService>;

namespace PlcSim.Compact.ViewModel
{
    /// <summary>
    ///     This class contains properties that a View can data bind to.
    ///     <para>
    ///         Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    ///     </para>
    ///     <para>
    ///         You can also use Blend to data bind with the tool's support.
    ///     </para>
    ///     <para>
    ///         See http://www.galasoft.ch/mvvm
    ///     </para>
    /// </summary>
    [UsedImplicitly]
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Receives the Run, Stop, Mres and scan freeze requests from the commands created in
        /// Initialize.
        /// </summary>
        private readonly SimulationController Controller;

        /// <summary>
        /// Read only through the Compact property, so the service is created on its first read.
        /// </summary>
        private readonly LazyCompact LazyCompact;
        /// <summary>
        /// Read only through the CpuManager property; the instance is created by the first command
        /// or by Initialize.
        /// </summary>
        private readonly Lazy<CpuManager> LazyCpuManager;

        private readonly Siemens.Welrator.PlcSim.Compact.Logic.CachingLicenseCheck License;
        /// <summary>
        /// Gates PowerPlcCommand: while IsTransitionPossible returns false, power clicks are
        /// ignored.
        /// </summary>
        private readonly PowerRateLimiter RateLimiter;
        /// <summary>
        /// Queried by NeedsReboot at the start of Initialize.
        /// </summary>
        private readonly RebootAfterInstall Reboot;
        private readonly AppSettings Settings;

        private readonly Step7InstalledCheck Step7InstalledCheck;
        private readonly Step7LaunchParams Step7LaunchParams;
        
        private readonly NetworkAddressUiStrings AddressUiStrings;

        /// <summary>
        /// Its DisplayPmsError event is handled by the DisplayPmsError method of this class.
        /// </summary>
        private readonly PmsError PmsError;

        /// <summary>
        /// Set by LaunchFullView. WaitForFullViewToLoad, FocusFullView and the Exited handler
        /// CleanupAfterFullviewCrash all use it.
        /// </summary>
        private Process FullViewProcess;
        /// <summary>
        /// Makes the full view CPU state initialisation in CompactServiceChanged run at most once.
        /// </summary>
        private bool InitialStartCompleted;

        /// <summary>
        /// Set before a normal close so that CleanupAfterFullviewCrash does not kill this process
        /// when the full view process exits.
        /// </summary>
        private bool PlcSimIsClosing;
        /// <summary>
        /// Used as the Owner of every CustomMessageBox, so that dialogs are modal to this window.
        /// </summary>
        public Window Window;

        private bool _PowerButtonIsDepressed;
        private bool _RunButtonIsDepressed;
        private bool _StopButtonIsDepressed;
        private bool _ScanPauseButtonIsDepressed;
        private bool _MresButtonIsDepressed;
        private List<NetAddressViewModel> _NetworkAddresses;
        private RelayCommand _FullViewCommand;
        private RelayCommand _FullViewF7Command;
        private RelayCommand _RunCommand;
        private RelayCommand _ToggleTopCommand;
        private RelayCommand _StopCommand;
        private RelayCommand _MresCommand;
        private RelayCommand _TogglePauseCommand;
        private LedViewModel _RunStopLedViewModel;
        private LedViewModel _ErrorLedViewModel;
        private LedViewModel _MaintLedViewModel;
        private bool _IsTotpmostWindow;
        private bool _Visible;
        private bool _ShouldCloseAfterAcknowledgesError;
        private bool _WindowIsFocused;
        /// <summary>
        /// Static holder for the named mutex claimed by GetMutexForThisPlcSimInstance.
        /// </summary>
        private static Mutex InstanceMutex;

        /// <summary>
        /// Sets an explicit AppUserModelID on the process, which Windows uses to group this
        /// process's windows on the taskbar.
        /// </summary>
        [DllImport("shell32.dll", SetLastError = true)]
        private static extern void SetCurrentProcessExplicitAppUserModelID(
            [MarshalAs(UnmanagedType.LPWStr)] string appId);

        /// <summary>
        ///     Initializes a new instance of the MainViewModel class.
        /// </summary>
        public MainViewModel()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the MainViewModel class.
        /// </summary>
        [UsedImplicitly]
        public MainViewModel(
            RebootAfterInstall reboot,
            AppSettings appSettings,

            ProjectName projectName,

            HelpDisplay help,

            DynamicLocalizedResourceLoader textResources,
            Step7LaunchParams step7LaunchParams,
            LazyCompact lazyCompact,
            Lazy<CpuManager> cpuManager,

            CpuState cpuState,
            PlcNameAndDeviceDisplay plcNameAndDeviceDisplay,
            CompactViewStatus compactViewStatus,
            SimulationController controller,

            Step7InstalledCheck step7InstalledCheck,
            PowerRateLimiter rateLimiter,
            CpuLedStateProvider ledStateProvider,

            Siemens.Welrator.PlcSim.Compact.Logic.CachingLicenseCheck license,
            NetworkAddressUiStrings addressUiStrings,
            PmsError pmsError)
        {
            // Registers this instance through UnitySingletonExtension.RegisterSingleton before any
            // other setup runs.
            UnitySingletonExtension.RegisterSingleton(this);
            Step7InstalledCheck = step7InstalledCheck;
            RateLimiter = rateLimiter;
            License = license;
            AddressUiStrings = addressUiStrings;
            PmsError = pmsError;
            Reboot = reboot;
            Settings = appSettings;
            ProjectName = projectName;
            // Claims the first free instance slot among the named mutexes; see
            // GetMutexForThisPlcSimInstance.
            GetMutexForThisPlcSimInstance();
            // Called in the constructor, before the view model's window is shown.
            SetCurrentProcessExplicitAppUserModelID(Constants.AppModelUserId);
            // The backing fields already default to false and the setters return on equal values,
            // so these assignments raise no notifications.
            RunButtonIsDepressed = false;
            StopButtonIsDepressed = false;
            PowerButtonIsDepressed = false;
            LazyCpuManager = cpuManager;
            Controller = controller;

            CompactViewStatus = compactViewStatus;
            // Lets OnCompactStatusChanged refresh ShouldDisplayFullViewButton and
            // ShowCpuSelectionComboBox.
            CompactViewStatus.PropertyChanged += OnCompactStatusChanged;

            CpuState = cpuState;
            PlcNameAndDeviceDisplay = plcNameAndDeviceDisplay;
            // OnCpuStateChanged is the single place where CPU state changes are mapped onto button
            // states and derived properties.
            CpuState.PropertyChanged += OnCpuStateChanged;
            LazyCompact = lazyCompact;
            TextResources = textResources;
            Step7LaunchParams = step7LaunchParams;

            // In the designer only the dispatcher helper is initialised. At run time the window
            // starts as topmost instead.
            if (IsInDesignMode)
            {
                DispatcherHelper.Initialize();
            }
            else
            {
                IsTopmostWindow = true;
            }

            var gray = Brushes.LightGray;
            // All three LEDs get the same LightGray brush and read their state from the same
            // ledStateProvider.
            RunStopLedViewModel = new RunStopLed(ledStateProvider, gray);
            ErrorLedViewModel = new ErrorLed(ledStateProvider, gray);
            MaintLedViewModel = new MaintLed(ledStateProvider, gray);

            // A single shared no-op command whose CanExecute always returns false, so the Run,
            // Stop, Mres and Pause buttons stay disabled until Initialize replaces each of them.
            StopCommand = RunCommand = MresCommand = TogglePauseCommand = new RelayCommand(() => { }, () => false);

            // Both the plain and the F7 full view command run the same handler.
            SwitchToFullViewCommand = new RelayCommand(HandleSwitchToFullViewRequest);
            SwitchToFullViewF7Command = new RelayCommand(HandleSwitchToFullViewRequest);

            // Reading Compact here creates the service. Shown makes the compact window visible
            // again, and FullViewClosed marks the application as closing and closes it.
            Compact.PropertyChanged += CompactServiceChanged;
            Compact.Shown += () => { Visible = true; };
            Compact.FullViewClosed += () => { FullViewWasClosed(); };

            // Power toggle. The click is ignored while the rate limiter refuses a transition or
            // the view is busy. Power on runs on the thread pool so that the calling thread is not
            // held, while power off is called directly.
            PowerPlcCommand = new RelayCommand(() =>
            {
                if (!RateLimiter.IsTransitionPossible()) return;
                if (CompactViewStatus.IsBusy) return;
                if (CpuState.IsPowerOn == false)
                {
                    Task.Run(() =>
                    {
                        CpuManager.PowerOnWhileCompactIsVisible();
                    });
                }
                else
                {
                    CpuManager.PowerOffVplc();
                }
            });
            
            ToggleTopCommand = new RelayCommand(ToggleTop);
            HelpCommand = new RelayCommand(help.ShowHelp);

            // The view model listens to its own changes so that it can react to Visible in
            // OnChanged.
            PropertyChanged += OnChanged;
            PmsError.DisplayPmsError += DisplayPmsError;
            
            // The first fill of the address list. It is refreshed later when IsConfigured or
            // NetworkAddresses change.
            UpdateNetworkAddresses();

        }

        /// <summary>
        /// An async void wrapper that lets the parameterless RelayCommand start the asynchronous
        /// switch.
        /// </summary>
        private async void HandleSwitchToFullViewRequest()
        {
            await SwitchToFullViewWithoutSplashScreen();
        }

        public CompactViewStatus CompactViewStatus { get; }

        public CpuState CpuState { get; }

        public DynamicLocalizedResourceLoader TextResources { get; }

        public ProjectName ProjectName { get; }

        private PlcSim.Compact.Service.CompactService Compact => LazyCompact.Value;

        private CpuManager CpuManager => LazyCpuManager.Value;

        public bool PowerButtonIsDepressed
        {
            get => _PowerButtonIsDepressed;

            set
            {
                // Notifies only on a real change, like the other button state setters below.
                if (_PowerButtonIsDepressed == value) return;
                _PowerButtonIsDepressed = value;
                RaisePropertyChanged("PowerButtonIsDepressed");
            }
        }

        public bool RunButtonIsDepressed
        {
            get => _RunButtonIsDepressed;

            set
            {
                if (_RunButtonIsDepressed == value) return;
                _RunButtonIsDepressed = value;
                RaisePropertyChanged("RunButtonIsDepressed");
            }
        }

        public bool StopButtonIsDepressed
        {
            get => _StopButtonIsDepressed;

            set
            {
                if (_StopButtonIsDepressed == value) return;
                _StopButtonIsDepressed = value;
                RaisePropertyChanged("StopButtonIsDepressed");
            }
        }

        public bool ScanPauseButtonIsDepressed
        {
            get => _ScanPauseButtonIsDepressed;

            set
            {
                if (_ScanPauseButtonIsDepressed == value) return;
                _ScanPauseButtonIsDepressed = value;
                RaisePropertyChanged("ScanPauseButtonIsDepressed");
            }
        }

        public bool MresButtonIsDepressed
        {
            get => _MresButtonIsDepressed;

            set
            {
                if (_MresButtonIsDepressed == value) return;
                _MresButtonIsDepressed = value;
                RaisePropertyChanged("MresButtonIsDepressed");
            }
        }

        public RelayCommand PowerPlcCommand { get; }

        /// <summary>
        /// Each update assigns a new list, and List equality is by reference, so every
        /// UpdateNetworkAddresses call raises a change.
        /// </summary>
        public List<NetAddressViewModel> NetworkAddresses
        {
            get => _NetworkAddresses;
            private set
            {
                if (Equals(NetworkAddresses, value)) return;
                _NetworkAddresses = value;
                RaisePropertyChanged("NetworkAddresses");
            }
        }

        private void UpdateNetworkAddresses()
        {
            // Builds one NetAddressViewModel per key and value pair and sorts by InterfaceId. For
            // example, entries with ids 2 and 1 appear as 1 then 2.
            this.NetworkAddresses = AddressUiStrings.NetworkAddressesForUi.Select(kvp => new NetAddressViewModel(kvp.Key, kvp.Value)).OrderBy(addr => addr.InterfaceId).ToList();
        }

        public SolidColorBrush EdgeDecorationColor => Brushes.Transparent;

        public RelayCommand SwitchToFullViewCommand
        {
            get => _FullViewCommand;
            private set
            {
                if (Equals(_FullViewCommand, value)) return;
                _FullViewCommand = value;
                RaisePropertyChanged("SwitchToFullViewCommand");
            }
        }

        public RelayCommand SwitchToFullViewF7Command
        {
            get => _FullViewF7Command;
            private set
            {
                if (Equals(_FullViewF7Command, value)) return;
                _FullViewF7Command = value;
                RaisePropertyChanged("SwitchToFullViewF7Command");
            }
        }

        /// <summary>
        ///     Gets the RunCommand property.
        /// </summary>
        public RelayCommand RunCommand
        {
            get => _RunCommand;

            set
            {
                if (Equals(_RunCommand, value)) return;
                _RunCommand = value;
                RaisePropertyChanged("RunCommand");
            }
        }

        /// <summary>
        ///     Gets the ToggleTopCommand property.
        /// </summary>
        public RelayCommand ToggleTopCommand
        {
            get => _ToggleTopCommand;

            set
            {
                if (Equals(_ToggleTopCommand, value)) return;
                _ToggleTopCommand = value;
                RaisePropertyChanged("ToggleTopCommand");
            }
        }

        /// <summary>
        ///     Gets the StopCommand property.
        /// </summary>
        public RelayCommand StopCommand
        {
            get => _StopCommand;

            set
            {
                if (Equals(_StopCommand, value)) return;
                _StopCommand = value;
                RaisePropertyChanged("StopCommand");
            }
        }

        /// <summary>
        ///     Gets the MresCommand property.
        /// </summary>
        public RelayCommand MresCommand
        {
            get => _MresCommand;

            set
            {
                if (Equals(_MresCommand, value)) return;
                _MresCommand = value;
                RaisePropertyChanged("MresCommand");
            }
        }

        /// <summary>
        ///     Gets the TogglePauseCommand property.
        /// </summary>
        public RelayCommand TogglePauseCommand
        {
            get => _TogglePauseCommand;

            set
            {
                if (Equals(_TogglePauseCommand, value)) return;
                _TogglePauseCommand = value;
                RaisePropertyChanged("TogglePauseCommand");
            }
        }

        public LedViewModel RunStopLedViewModel
        {
            get => _RunStopLedViewModel;

            set
            {
                if (Equals(_RunStopLedViewModel, value)) return;
                _RunStopLedViewModel = value;
                RaisePropertyChanged("RunStopLedViewModel");
            }
        }

        public LedViewModel ErrorLedViewModel
        {
            get => _ErrorLedViewModel;

            set
            {
                if (Equals(ErrorLedViewModel, value)) return;
                _ErrorLedViewModel = value;
                RaisePropertyChanged("ErrorLedViewModel");
            }
        }

        public LedViewModel MaintLedViewModel
        {
            get => _MaintLedViewModel;

            set
            {
                if (Equals(MaintLedViewModel, value)) return;
                _MaintLedViewModel = value;
                RaisePropertyChanged("MaintLedViewModel");
            }
        }

        public bool IsTopmostWindow
        {
            get => _IsTotpmostWindow;
            set
            {
                if (_IsTotpmostWindow == value) return;
                _IsTotpmostWindow = value;
                // The icon and the button name are both computed from IsTopmostWindow, so they are
                // notified along with it.
                RaisePropertyChanged("TopMostButtonIcon");
                RaisePropertyChanged("ToggleTopMostButtonName");

                RaisePropertyChanged("IsTopmostWindow");
            }
        }

        public PlcNameAndDeviceDisplay PlcNameAndDeviceDisplay { get; }

        public bool ShouldDisplayFullViewButton
        {
            get
            {
                // The designer always shows the button. At run time it is hidden while a switch to
                // the full view is in progress.
                if (IsInDesignModeStatic) return true;

                return !CompactViewStatus.IsGoingToFullView;
            }
        }

        public ImageSource TopMostButtonIcon
        {
            get
            {
                if (!IsTopmostWindow) return Icons.NotOnTop;

                return Icons.OnTop;
            }
        }

        public ImageSource WindowTitleBarImage
        {
            get
            {
                if (!WindowIsFocused) return TitleBarImage.Inactive;

                return TitleBarImage.Active;
            }
        }

        public ImageSource PowerButtonIcon
        {
            get
            {
                // Shows the powered icon during booting too, matching how OnCpuStateChanged sets
                // PowerButtonIsDepressed.
                if (CpuState.IsPowerOn || CpuState.IsBooting) return Icons.Powered;

                return Icons.Unpowered;
            }
        }

        public bool Visible
        {
            get => _Visible;
            private set
            {
                if (_Visible == value) return;
                _Visible = value;
                RaisePropertyChanged("Visible");
            }
        }

        public bool ShouldCloseAfterAcknowledgesError
        {
            // Set when the automatic power on at launch fails. The error dialogs then raise
            // CloseCompactView once the user acknowledges them.
            get => _ShouldCloseAfterAcknowledgesError;
            private set
            {
                if (_ShouldCloseAfterAcknowledgesError == value) return;
                _ShouldCloseAfterAcknowledgesError = value;
                RaisePropertyChanged("ShouldCloseAfterAcknowledgesError");
            }
        }

        /// <summary>
        /// Run, Stop and Mres need a configured, powered CPU. This property is not observable by
        /// itself, so OnCpuStateChanged raises it manually.
        /// </summary>
        public bool RunStopMresIsEnabled => CpuState.IsConfigured && CpuState.IsPowerOn;

        public bool IsResettingMemory => CpuState.IsResettingMemory;

        /// <summary>
        /// Scan pause additionally needs RUN mode; for example, a configured and powered CPU in
        /// STOP gives false.
        /// </summary>
        public bool ScanPauseIsEnabled =>
            CpuState.IsConfigured && CpuState.IsPowerOn && CpuState.OperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_RUN;

        public bool ShowCpuSelectionComboBox
        {
            get
            {
                // The family selection is offered only when the CPU is off and the view is not
                // busy. For example, if the view is busy while power is off, the combo box is
                // hidden.
                if (CompactViewStatus.IsBusy) return false;

                return !CpuState.IsPowerOn;
            }
        }

        public ComboBoxItem Family
        {
            // Maps the CPU's current family to its combo box item, so the getter always reflects
            // CpuState rather than the last selection.
            get => FamilyComboBox.GetComboItem(CpuState.Family.Convert());
            set
            {
                // Compares against the item for the current family, so re-selecting the current
                // family does nothing.
                if (Equals(Family, value)) return;

                var familySelection = FamilyComboBox.GetFamily(value);

                // TryChangeFamily runs on the UI dispatcher about 50 ms later. Until then the
                // getter still returns the old family.
                Task.Run(() =>
                {
                    //If we modify the property while the user is navigating the combobox,
                    //the UI combobox shows partial selections, so we delay the modification.
                    Thread.Sleep(50);
                    DispatcherHelper.UIDispatcher.Invoke(() => { TryChangeFamily(familySelection); });
                });

                // Raising here makes the combo box re-read the old family. It shows the new one
                // only after CpuState.Family changes, which raises Family again from
                // OnCpuStateChanged.
                RaisePropertyChanged("Family");
            }
        }

        /// <summary>
        ///     Gets the HelpCommand property.
        /// </summary>
        public ICommand HelpCommand { get; }

        public object FamilyComboBoxItems => FamilyComboBox.GetItems();

        public bool WindowIsFocused
        {
            get => _WindowIsFocused;
            set
            {
                if (_WindowIsFocused == value) return;
                _WindowIsFocused = value;
                // The title bar image is computed from focus, so it is notified with it.
                RaisePropertyChanged("WindowTitleBarImage");
                RaisePropertyChanged("WindowIsFocused");
            }
        }

        private void OnCompactStatusChanged(object sender, PropertyChangedEventArgs e)
        {
            // Maps the two status properties that matter onto the view properties computed from
            // them.
            if (e.PropertyName == nameof(CompactViewStatus.IsGoingToFullView))
                RaisePropertyChanged(() => ShouldDisplayFullViewButton);
            if (e.PropertyName == nameof(CompactViewStatus.IsBusy)) RaisePropertyChanged(() => ShowCpuSelectionComboBox);
        }

        private void OnCpuStateChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(CpuState.IsPowerOn):
                    // The button stays down while the CPU is booting as well as when it is powered
                    // on.
                    PowerButtonIsDepressed = CpuState.IsPowerOn || CpuState.IsBooting;
                    RaisePropertyChanged(() => PowerButtonIcon);
                    RaisePropertyChanged(() => ShowCpuSelectionComboBox);
                    RaisePropertyChanged(() => RunStopMresIsEnabled);
                    RaisePropertyChanged(() => ScanPauseIsEnabled);
                    break;
                // UpdateButtonStates releases Run and Stop when the CPU is unconfigured, and the
                // address list may change with the configuration.
                case nameof(CpuState.IsConfigured):
                    UpdateButtonStates();
                    RaisePropertyChanged(() => RunStopMresIsEnabled);
                    RaisePropertyChanged(() => ScanPauseIsEnabled);
                    UpdateNetworkAddresses();
                    break;
                case nameof(CpuState.IsResettingMemory):
                    RaisePropertyChanged(() => IsResettingMemory);
                    // While memory is reset the Mres button is held down and a connected full view
                    // is told to go offline. Full is null when no full view is connected.
                    if (CpuState.IsResettingMemory)
                    {
                        MresButtonIsDepressed = true;
                        Compact.Full?.GoOffline();
                    }
                    else MresButtonIsDepressed = false;

                    RaisePropertyChanged(() => ScanPauseIsEnabled);
                    break;
                case nameof(CpuState.IsResettingToFactoryDefault):
                    // Only the start of a factory reset is acted on; its end changes nothing here.
                    if (CpuState.IsResettingToFactoryDefault)
                        Compact.Full?.GoOffline();
                    break;
                case nameof(CpuState.PoweringOff):
                    // When powering off starts, the Power, Run and Stop buttons are released. Mres
                    // and scan pause are left to their own cases.
                    if (CpuState.PoweringOff)
                    {
                        PowerButtonIsDepressed = RunButtonIsDepressed = StopButtonIsDepressed = false;
                    }
                    RaisePropertyChanged(() => ScanPauseIsEnabled);
                    break;
                case nameof(CpuState.NetworkAddresses):
                    UpdateNetworkAddresses();
                    break;
                case nameof(CpuState.OperatingMode):
                    UpdateButtonStates();
                    RaisePropertyChanged(() => ScanPauseIsEnabled);
                    break;
                case nameof(CpuState.Family):
                    // This also completes a selection in the Family setter, because the combo box
                    // now reads the new family.
                    RaisePropertyChanged(() => Family);
                    break;
                case nameof(CpuState.IsBooting):
                    PowerButtonIsDepressed = CpuState.IsPowerOn || CpuState.IsBooting;
                    break;
                case nameof(CpuState.CpuIsFrozen):
                    // Keeps the pause button in step with the frozen state, and the Run button
                    // too, because UpdateButtonStates releases it while frozen.
                    ScanPauseButtonIsDepressed = CpuState.CpuIsFrozen;
                    UpdateButtonStates();
                    break;
            }
        }

        private void OnChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Visible is acted on; VisibleChanged brings the window to the front when it
            // becomes visible.
            if (e.PropertyName == "Visible") VisibleChanged();
        }

        private static IEnumerable<string> GetMutexForInstances()
        {
            const string mutexPrefix = "PLCSIMComboInstance";
            // A fixed set of 100 names formed from the prefix and a suffix from 0 to 99, tried in
            // that order.
            return Enumerable.Range(0, 100).Select(i => mutexPrefix + i);
        }

        /// <summary>
        /// Claims the lowest numbered name whose mutex is not held by another process and keeps
        /// that mutex in InstanceMutex.
        /// </summary>
        private static string GetMutexForThisPlcSimInstance()
        {
            foreach (var mutexName in GetMutexForInstances())
            {
                // Requests initial ownership. A new mutex is owned by this thread at once, while
                // an existing one held elsewhere is not.
                var mutex = new Mutex(true, mutexName);
                try
                {
                    // WaitOne(0) does not block. False means another instance holds this name, so
                    // the handle is disposed and the next name is tried.
                    if (!mutex.WaitOne(0))
                    {
                        mutex.Dispose();
                        continue;
                    }
                }
                catch (AbandonedMutexException)
                {
                    // so here we know for sure that mutex already isnt locked by any other instance.
                }

                // This is reached after a successful wait and also after an
                // AbandonedMutexException, which still hands ownership to this thread.
                InstanceMutex = mutex;
                return mutexName;
            }

            // When all 100 names are held, an empty string is returned and InstanceMutex is left
            // unchanged.
            return "";
        }

        private void FullViewWasClosed()
        {
            // Set before closing so that the full view process's Exited handler takes the normal
            // close path.
            PlcSimIsClosing = true;
            CloseCompactView();
        }

        private void ToggleTop()
        {
            IsTopmostWindow = !IsTopmostWindow;
        }

        /// <summary>
        /// Must run after the constructor. If a reboot is required, it shows a warning and raises
        /// CloseCompactView without installing the working commands.
        /// </summary>
        public void Initialize()
        {
            if (NeedsReboot())
            {
                ShowCustomMessageBox(TextResources.PowerOnErrorMessageTitle, TextResources.SkippedRestartError,
                    CustomMessageBox.ButtonOptions.Ok, MessageBox.MessageBoxIcon.WarningTriangle);
                CloseCompactView();
                return;
            }

            // Run from a frozen scan first unfreezes and then requests RUN.
            RunCommand = new RelayCommand(() =>
            {
                if (CpuState.CpuIsFrozen)
                    Controller.Scan_Unfreeze();
                Controller.Run();
            });
            StopCommand = new RelayCommand(() => { Controller.Stop(); });
            MresCommand = new RelayCommand(() =>
            {
                // Memory reset is requested on the thread pool, so the command returns at once.
                Task.Run(() => { Controller.Mres(); });
            });
            // Toggles between freeze and unfreeze according to the current CpuIsFrozen.
            TogglePauseCommand = new RelayCommand(() =>
            {
                if (CpuState.CpuIsFrozen)
                    Controller.Scan_Unfreeze();
                else
                    Controller.Scan_Freeze();
            });

            // The first read of CpuManager here creates it, if a command has not already done so.
            CpuManager.LicenseErrorOccured += ShowLicensingError;
            CpuManager.PowerOnErrorOccured += ShowPowerOnError;

            // Subscribed before the full view may be launched, so the connection event that ends
            // ProjectViewIsStarting is not missed.
            Compact.FullViewConnected += OnFullViewConnected;
            // Starts a full view switch when one is needed and returns whether it did. The switch
            // itself is not awaited here.
            var goToFullViewIfNeeded = GoToFullViewIfNeeded();

            // With a non-empty DebugStartGuid, LaunchFullView writes the compact URI to a file
            // instead of starting a process, and this call waits for that.
            if (Settings.DebugStartGuid != "")
            {
                SwitchToFullView(true).Wait();
            }
            // When launched with Step7 parameters, power on runs in the background and the method
            // returns before the project path and Family steps.
            if (Step7LaunchParams.StartedFromStep7)
            {
                Task.Run(AutomaticPowerOnWhenStartedFromTiaPortal);
                return;
            }

            var pathFromCommandLine = Compact.ProjectPathFromCommandLine;
            // A project from the command line is opened only when a full view switch was started.
            // The wait lasts up to one minute, and OpenProject returns silently if no full view
            // has connected by then.
            if (string.IsNullOrEmpty(pathFromCommandLine) == false && goToFullViewIfNeeded)
            {
                WaitForFullView(TimeSpan.FromMinutes(1));
                OpenProject(pathFromCommandLine);
            }

            RaisePropertyChanged(() => Family);
        }

        /// <summary>
        /// Polls Compact.Full every 250 ms until it is set or the timeout passes, so a one minute
        /// timeout means at most about 240 polls. It returns without an error on timeout.
        /// </summary>
        private void WaitForFullView(TimeSpan timeout)
        {
            var stopWatch = new Stopwatch();                        
            stopWatch.Start();
            while (Compact.Full == null && stopWatch.Elapsed < timeout)
            {
                Thread.Sleep(250);
            }
            stopWatch.Stop();
        }

        private void OnFullViewConnected()
        {
            // Ends the ProjectViewIsStarting activity begun in LaunchFullView, then brings the
            // full view process window to the foreground after a short pause.
            CompactViewStatus.End(CompactViewActivity.ProjectViewIsStarting);
            Thread.Sleep(100);
            FocusFullView();
        }

        private void AutomaticPowerOnWhenStartedFromTiaPortal()
        {
            // The family comes from the launch parameters before power on. A false result from
            // power on makes the next error dialog close the window.
            CpuState.Family = Step7LaunchParams.Family.Convert();
            if (!CpuManager.PowerOnWhileCompactIsVisible())
            {
                ShouldCloseAfterAcknowledgesError = true;
            }
        }

        private bool NeedsReboot()
        {
            // Any exception from the reboot check counts as "no reboot needed", so startup
            // continues.
            try
            {
                return Reboot.IsRequired();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Covers three cases. A project path with the compact start view goes to the full view.
        /// The compact start view without a path shows the compact window and returns false. Any
        /// other start view goes to the full view.
        /// </summary>
        private bool GoToFullViewIfNeeded()
        {
            if (!string.IsNullOrEmpty(Compact.ProjectPathFromCommandLine) &&
                Settings.StartView == AppSettings.StartupView.CompactView)
            {
                SwitchToFullView(true);
                Visible = false;
                return true;
            }

            if (Settings.StartView == AppSettings.StartupView.CompactView)
            {
                Visible = true;
                return false;
            }

            SwitchToFullView(true);
            Visible = false;
            return true;
        }

        /// <summary>
        /// Setting topmost on and then off raises the window above others without leaving it
        /// pinned. It does nothing if the window is already topmost.
        /// </summary>
        private void BringToFront()
        {
            if (IsTopmostWindow) return;
            IsTopmostWindow = true;
            IsTopmostWindow = false;
        }

        private void CompactServiceChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only when the connection to the full view is established, not when it is
            // lost.
            if (e.PropertyName == nameof(Compact.IsConnectedToFullView))
            {
                if (Compact.IsConnectedToFullView)
                {
                    // Not awaited. Its own IsBusy and IsGoingToFullView guard makes it return at
                    // once while a launch is still running.
                    SwitchToFullViewWithoutSplashScreen();
                    // Without a command line project, the connected full view receives the current
                    // CPU state and operating mode once. With a project, Initialize opens the
                    // project instead.
                    if (string.IsNullOrEmpty(Compact.ProjectPathFromCommandLine) && InitialStartCompleted == false)
                    {
                        InitialStartCompleted = true;
                        Compact.InitializeCpuStateInFullView();
                        Compact.Full.UpdateCpuOperatingMode(CpuState.OperatingMode);
                    }
                }
            }
        }

        private void OpenProject(string projectLocation)
        {
            if (Compact.Full == null) return;
            // Bracketing the call with Begin and End of OpenProjectAsync lets CompactViewStatus
            // report the activity while the project opens.
            CompactViewStatus.Begin(CompactViewActivity.OpenProjectAsync);
            Compact.Full.OpenProject(projectLocation);
            CompactViewStatus.End(CompactViewActivity.OpenProjectAsync);
        }

        public async Task SwitchToFullViewWithoutSplashScreen()
        {
            // The public entry point for the commands. Requests are dropped while the view is busy
            // or a switch is already under way.
            if (CompactViewStatus.IsBusy || CompactViewStatus.IsGoingToFullView) return;

            await SwitchToFullView(false);
        }

        private async Task SwitchToFullView(bool showSplashScreen)
        {
            // If no full view is connected, a new process is launched, with a second busy check
            // because Initialize calls this method directly. If one is connected, it is asked to
            // show its project view, followed by a 150 ms pause.
            if (Compact.IsConnectedToFullView == false)
            {
                if (CompactViewStatus.IsBusy || CompactViewStatus.IsGoingToFullView) return;
                await LaunchFullView(showSplashScreen);
            }
            else
            {
                var full = Compact.Full;
                if (full == null) return;
                full.ShowProjectView(true);
                Thread.Sleep(150);
            }

            // Reached only when the switch went ahead; the early returns above leave the compact
            // window as it was.
            Visible = false;
        }

        private Task LaunchFullView(bool showSplashScreen)
        {
            // Ended by OnFullViewConnected once the launched full view connects back.
            CompactViewStatus.Begin(CompactViewActivity.ProjectViewIsStarting);

            // The full view process is given the compact service URI so that it can connect back
            // to this process.
            var compactUri = Ioc.Resolve<ActiveServices>().GetUri<ICompact>();

            // In debug mode the arguments go to a file in the working directory and no process is
            // started. If writing fails, the normal launch below runs instead.
            if (Settings.DebugStartGuid != "")
            {
                try
                {
                    using (var sw = new StreamWriter("CompactStartupArgs.txt"))
                    {
                        sw.WriteLine("-compactUri=" + compactUri.AbsoluteUri);
                    }

                    return Task.CompletedTask;
                }
                catch (Exception)
                {
                }
            }

            FullViewProcess = ProjectViewLauncher.Launch(compactUri.AbsoluteUri, showSplashScreen);

            // Process only raises Exited when EnableRaisingEvents is true.
            FullViewProcess.EnableRaisingEvents = true;
            FullViewProcess.Exited += CleanupAfterFullviewCrash;

            // The wait runs on the thread pool, and the returned task completes once the process
            // has a main window.
            return Task.Run(WaitForFullViewToLoad);
        }

        private void WaitForFullViewToLoad()
        {
            // Polls every 10 ms until the main window handle is non-zero, waiting in 50 ms steps
            // while the process is not responding.
            while (FullViewProcess.MainWindowHandle == IntPtr.Zero)
            {
                Thread.Sleep(10);
                while (!FullViewProcess.Responding)
                {
                    Thread.Sleep(50);
                }
            }
        }

        private void CleanupAfterFullviewCrash(object sender, EventArgs e)
        {
            // If the full view exits while the application is not closing, this whole process is
            // killed. During a normal close the compact window is shown again instead.
            if (PlcSimIsClosing == false)
            {
                Process.GetCurrentProcess().Kill();
            }

            Visible = true;
        }

        /// <summary>
        /// Returns false when no full view is connected and true otherwise, even if
        /// DisconnectAndTerminate threw, because its exceptions are swallowed.
        /// </summary>
        public bool CloseFullView()
        {
            if (Compact.Full == null) return false;

            try
            {
                Compact.Full.DisconnectAndTerminate();
            }
            catch (Exception)
            {
            }

            return true;
        }

        private void VisibleChanged()
        {
            // Only becoming visible is acted on.
            if (!Visible) return;
            BringToFront();
        }

        /// <summary>
        /// Runs on the UI thread from the Family setter. A warning appears only when a project is
        /// named and the compact window is visible. On Cancel, Family is raised so the combo box
        /// falls back to CpuState's family; otherwise the new family is written.
        /// </summary>
        private void TryChangeFamily(Family newFamily)
        {
            if (ProjectName.Name.IsNullOrEmpty() == false && Visible && WarnUserAboutFamilyChange() == MessageBoxResult.Cancel)
                RaisePropertyChanged(() => Family);
            else
                CpuState.Family = newFamily.Convert();
        }

        private MessageBoxResult WarnUserAboutFamilyChange()
        {
            // Topmost is dropped so the dialog is not hidden behind this window. Afterwards it is
            // set true and then restored, which raises the window again the same way BringToFront
            // does.
            var wasTopMost = IsTopmostWindow;
            IsTopmostWindow = false;

            var title = TextResources.ChangeFamilyDialogTitle;
            var msg = TextResources.ChangeFamilyDialogPrompt;
            var detail = TextResources.ChangeFamilyDialogDetail;
            var result = ShowCustomMessageBox(title, msg, CustomMessageBox.ButtonOptions.OKCancel, MessageBox.MessageBoxIcon.WarningTriangle, detail, "", true);

            IsTopmostWindow = true;
            IsTopmostWindow = wasTopMost;

            return result;
        }

        private void FocusFullView()
        {
            // Does nothing when this instance launched no full view process.
            if (FullViewProcess != null) User32.SetForegroundWindow(FullViewProcess.MainWindowHandle.ToInt32());
        }

        public MessageBoxResult ShowCustomMessageBox(
            string title, string msgLine1, CustomMessageBox.ButtonOptions buttonOptions,
            MessageBox.MessageBoxIcon cMessageBoxIcon, string msgLine2 = "", string msgPrompt = "",
            bool okIsDefault = false)
        {
            // Shown modally with Window as its owner. The result is read after the dialog closes.
            var mBox = new CustomMessageBox.CustomMessageBoxWindow(title, msgLine1, msgLine2, msgPrompt,
                buttonOptions, okIsDefault, cMessageBoxIcon)
            {
                Owner = Window
            };
            mBox.ShowDialog();
            return mBox.Result;
        }

        /// <summary>
        /// The checks run in order and later ones override earlier ones. For example, STOP on an
        /// unconfigured CPU ends with both Run and Stop released. RUN while frozen leaves Run up.
        /// Modes that are neither STOP nor running keep the current Run and Stop states.
        /// </summary>
        private void UpdateButtonStates()
        {
            if (CpuState.OperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_STOP)
            {
                RunButtonIsDepressed = false;
                StopButtonIsDepressed = true;
            }

            if (CpuState.OperatingMode.IsRunning())
            {
                RunButtonIsDepressed = !CpuState.CpuIsFrozen;
                StopButtonIsDepressed = false;
            }

            if (CpuState.IsConfigured == false)
            {
                RunButtonIsDepressed = false;
                StopButtonIsDepressed = false;
            }

            if (CpuState.IsResettingMemory == false) MresButtonIsDepressed = false;

            ScanPauseButtonIsDepressed = CpuState.CpuIsFrozen;
        }

        private void ShowLicensingError(LicenseCheckResult result)
        {
            string errorMessage;

            // Errors are shown only while the compact window is visible; results other than the
            // two missing license cases are ignored.
            if (!Visible) return;

            if (result == LicenseCheckResult.ProLicenseRequired)
            {
                // A missing Pro license gets a different text when a basic license check with the
                // default family succeeds.
                var basicLicense = License.Check(default(Siemens.Welrator.PlcSim.VplcApi.Types.Family));
                errorMessage = TextResources.PowerOnErrorMissingProLicense;
                if (basicLicense == LicenseCheckResult.RunWithNoLimitations)
                    errorMessage = TextResources.PowerOnErrorMissingProHasBasicLicense;
            }
            else if (result == LicenseCheckResult.BasicLicenseRequired)
            {
                errorMessage = TextResources.PowerOnErrorMissingLicense;
            }
            else
            {
                return;
            }

            var errorLine2 = "";
            // A second line is added when the Step7InstalledCheck reports no installation.
            if (!Step7InstalledCheck.IsStep7Installed())
                errorLine2 = TextResources.Step7NotInstalledError;

            // The dialog runs asynchronously on the UI dispatcher. Afterwards the window closes if
            // the automatic power on at launch had failed.
            DispatcherHelper.RunAsync(() =>
            {
                ShowCustomMessageBox(TextResources.PowerOnErrorMessageTitle, errorMessage,
                    CustomMessageBox.ButtonOptions.Ok, MessageBox.MessageBoxIcon.WarningTriangle, errorLine2);
                if (ShouldCloseAfterAcknowledgesError) CloseCompactView();
            });
        }

        private void SwitchToCompactView()
        {
            Compact.Full?.ShowProjectView(false);
            Visible = true;
        }

        /// <summary>
        /// Switches to the compact view, asks the user and, if confirmed, hands clearPersistence a
        /// callback that powers on again in the background.
        /// </summary>
        private void DisplayPmsError(PmsError.PmsClearPersistence clearPersistence)
        {
            SwitchToCompactView();
            bool shouldClearPersistence;
            DisplayPmsErrorMessageBox(out shouldClearPersistence);

            if (shouldClearPersistence == false)
                return;

            PmsError.PowerOnCallback powerOnCallback = () =>
            {
                Task.Run(() =>
                {
                    CpuManager.PowerOnWhileCompactIsVisible();
                });
            };
            clearPersistence(powerOnCallback);
        }

        private void DisplayPmsErrorMessageBox(out bool shouldClearPersistence)
        {
            // Blocks until the dialog, run on the UI dispatcher, returns. Only a Yes result sets
            // the flag.
            shouldClearPersistence = false;
            var mbresult = MessageBoxResult.No;
            DispatcherHelper.UIDispatcher.InvokeAsync(() =>
            {
                mbresult = ShowCustomMessageBox(TextResources.PMSErrorTitle,
                    TextResources.PMSErrorLine1,
                    CustomMessageBox.ButtonOptions.OKCheckbox,
                    MessageBox.MessageBoxIcon.Error, TextResources.PMSErrorLine2,
                    TextResources.PMSErrorCheckBoxText);
            }).Wait();
            shouldClearPersistence = mbresult == MessageBoxResult.Yes;
        }

        private void ShowPowerOnError(RuntimeAllocationResult result)
        {
            // Follows the same pattern as ShowLicensingError: skipped while hidden, shown
            // asynchronously, and may close the window afterwards.
            if (!Visible) return;

            var errorLine2 = "";
            var errMsg = GetPowerOnErrorMessage(result, out errorLine2);

            DispatcherHelper.RunAsync(() =>
            {
                ShowCustomMessageBox(TextResources.PowerOnErrorMessageTitle, errMsg,
                    CustomMessageBox.ButtonOptions.Ok, MessageBox.MessageBoxIcon.Error, errorLine2);
                if (ShouldCloseAfterAcknowledgesError) CloseCompactView();
            });
        }

        private string GetPowerOnErrorMessage(RuntimeAllocationResult allocationRuntimeAllocationResult, out string line2)
        {
            // Defaults to the boot failure text with an empty second line. Three results replace
            // it, and only NotConfigured also fills the second line. For example,
            // RuntimeLimitReachedInSystem gives the limit exceeded text and an empty line2.
            var msg = TextResources.PowerOnErrorBootFailure;
            line2 = "";
            switch (allocationRuntimeAllocationResult)
            {
                case RuntimeAllocationResult.RuntimeLimitReachedInSystem:
                    msg = TextResources.PowerOnErrorLimitExceeded;
                    break;
                case RuntimeAllocationResult.PlcSimAdvancedIsActive:
                    msg = TextResources.PlcSimAdvancedIsActive;
                    break;
                case RuntimeAllocationResult.NotConfigured:
                    msg = TextResources.PowerOnErrorTooManyUnconfigured;
                    line2 = TextResources.PowerOnErrorTooManyUnconfiguredLine2;
                    break;
            }

            return msg;
        }

        /// <summary>
        /// Starts with an empty handler, so raising the event never meets a null delegate.
        /// </summary>
        public event Action CloseCompactView = () => { };

        public string ToggleTopMostButtonName
        {
            get
            {
                // These texts are fixed English strings and do not come from TextResources.
                if (!IsTopmostWindow) return "Set as topmost window";

                return "Unset topmost window";
            }
        }
    }
}
