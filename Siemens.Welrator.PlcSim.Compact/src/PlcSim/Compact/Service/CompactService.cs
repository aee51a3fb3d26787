/*
 * Exposes the ICompact contract to a full view. Incoming commands go to the simulation controller,
 * the sequence, the CPU manager and persistence. CPU, sequence, address, name and busy-state
 * changes go back out through the view's IFull callback. A view attaches through RegisterFullView,
 * which stores the callback in Full, sends the current state and raises FullViewConnected. Closing
 * or faulting its channel, or calling UnregisterFullView, sets Full back to null. Every forwarding
 * call uses Full?., so nothing is sent while no view is attached, and saving and erasing
 * persistence share one static lock.
 */
using System;
using System.Collections.Generic;
using PlcSim.Compact.Annotations;
using PlcSim.Compact.Util;
using PlcSim.Compact.ViewModel;
using PlcSim.Interproc;
using Siemens.Welrator.PlcSim.VplcApi;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;
using Siemens.Welrator.PlcSim.VplcApi.Types;
using ICompact = PlcSim.Interproc.ICompact;
using Family = PlcSim.Interproc.Family;
using Sequence = PlcSim.Compact.ViewModel.Sequence;

namespace PlcSim.Compact.Service
{
    /// <summary>
    /// A single instance serves every client, and calls may run at the same time on any thread
    /// without being marshalled to a UI context. Fields such as Full and IsSaving can therefore be
    /// used from several threads at once. Exception details go back to callers as faults.
    /// </summary>
    [UsedImplicitly]
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single,
        ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple, UseSynchronizationContext = false,
        IncludeExceptionDetailInFaults = true)]
    public class CompactService : ICompact, System.ComponentModel.INotifyPropertyChanged
    {
        #region Fields and Properties

        readonly Log Log;
        readonly CpuState State;
        
        /// <summary>
        /// The CPU manager is only built when PowerOn, PowerOff or a cycle update reached while
        /// powered on first reads CpuManager.
        /// </summary>
        private readonly Lazy<CpuManager> LazyCpuManager;
        CpuManager CpuManager => LazyCpuManager.Value;

        public string ProjectPathFromCommandLine;

        private IFull full;
        public IFull Full
        {
            get => full;
            // A write of the current value changes nothing and raises nothing.
            // IsConnectedToFullView is read before and after the swap, so both notifications carry
            // old and new values, and the connection flag is reported before Full. Example: null
            // to a channel reports IsConnectedToFullView false then true.
            private set
            {
                if (Equals(full, value)) return;
                var before = Full;
                var wasConnected = IsConnectedToFullView;
                full = value;
                OnPropertyChanged(nameof(IsConnectedToFullView), wasConnected, IsConnectedToFullView);
                OnPropertyChanged(nameof(Full), before, Full);
            }
        }

        private readonly AppSettings AppSettings;
        private readonly CpuState CpuState;
        private readonly CpuPersistence Persistence;
        private readonly ProjectName ProjectName;
        private readonly UserInterfaceCulture Culture;
        private readonly SimulationController Controller;
        private readonly CompactViewStatus ViewStatus;

        private readonly Sequence Sequence;
        private readonly NetworkAddressUiStrings NetworkAddress;
        private readonly PlcNameAndDeviceDisplay NameAndDevice;
        /// <summary>
        /// It is static, so it and SaveLock are shared by every instance. It is true only from the
        /// start of a save until that save returns or throws, and ClearPersistence waits on it.
        /// </summary>
        private static bool         IsSaving;
        /// <summary>
        /// Held for a whole save and for an erase, so saves run one at a time and an erase never
        /// falls inside one.
        /// </summary>
        private static readonly object SaveLock = new object();

        #endregion

        #region INotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sends a complete snapshot so a newly attached view starts in step, and RegisterFullView
        /// calls it only after Full is set. The scan remainder, scan time remainder and
        /// bounded-scan values are not part of it and reach the view only when they next change.
        /// </summary>
        public void InitializeCpuStateInFullView()
        {
            Full?.UpdateCpuOperatingMode(CpuState.OperatingMode);
            Full?.CompactViewFamilyChanged(CpuState.Family.Convert());
            Full?.PowerStateChanged(CpuState.IsPowerOn);
            Full?.ConfiguredStateChanged(CpuState.IsConfigured);
            Full?.SetNetworkAddress(NetworkAddress.NetworkAddressesForUi);
            Full?.NameChanged(NameAndDevice.Current);
            Full?.CpuFrozenStateChanged(CpuState.CpuIsFrozen);

            Full?.UpdateRunStopLed(CpuState.LedRunStop);
            Full?.UpdateMaintLed(CpuState.LedMaint);
            Full?.UpdateErrorLed(CpuState.LedError);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raising PropertyChanged is not done directly but passed as a callback to
        /// PropertyChangedNotificationInterceptor, together with the name and the old and new
        /// values.
        /// </summary>
        protected void OnPropertyChanged(string propertyName, object before, object after)
        {
            PropertyChangedNotificationInterceptor.Intercept(this, () => OnPropertyChanged(propertyName),
                propertyName, before, after);
        }

        #endregion

        #region Events

        /// <summary>
        /// Each event starts with an empty handler, so the service invokes it without a null check
        /// even when no one has subscribed.
        /// </summary>
        public event Action FullViewConnected   = () => { };
        public event Action Shown               = () => { };
        public event Action FullViewClosed      = () => { };

        #endregion

        /// <summary>
        /// Registers itself with the Singleton before any field is assigned. It then subscribes to
        /// the five view models so their changes are forwarded to Full. The state and cpuState
        /// parameters are kept separately: State backs CanPowerOff and the cycle updates, and
        /// CpuState backs everything else.
        /// </summary>
        public CompactService(CompactViewLog log, Lazy<CpuManager> cpuManager, Singleton s, CpuState state,
            AppSettings appSettings, CpuState cpuState, CpuPersistence persistence, ProjectName projectName,
            UserInterfaceCulture culture, SimulationController controller, CompactViewStatus viewStatus,
            Sequence sequence, NetworkAddressUiStrings networkAddress, PlcNameAndDeviceDisplay nameAndDevice)
        {
            s.Register(this);

            Log = log;
            LazyCpuManager = cpuManager;
            State = state;
            AppSettings = appSettings;
            CpuState = cpuState;
            Persistence = persistence;
            ProjectName = projectName;
            Culture = culture;
            Controller = controller;
            ViewStatus = viewStatus;
            
            Sequence = sequence;
            NetworkAddress = networkAddress;
            NameAndDevice = nameAndDevice;

            NameAndDevice.PropertyChanged += OnNameAndDeviceChanged;
            CpuState.PropertyChanged += OnCpuStateChanged;
            ViewStatus.PropertyChanged += OnCompactViewStatusChanged;
            Sequence.PropertyChanged += OnSequenceChanged;
            NetworkAddress.PropertyChanged += OnAddressChanged;
        }

        private void OnNameAndDeviceChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Full?.NameChanged(NameAndDevice.Current);
        }

        private void OnAddressChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Full?.SetNetworkAddress(NetworkAddress.NetworkAddressesForUi);
        }

        private void OnSequenceChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Full?.UpdateSequenceState(Sequence.State);
        }

        /// <summary>
        /// Only IsBusy is forwarded; changes to any other CompactViewStatus property are ignored.
        /// </summary>
        private void OnCompactViewStatusChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CompactViewStatus.IsBusy))
            {
                Full?.UpdateBusyStatus(ViewStatus.IsBusy);
            }
        }

        /// <summary>
        /// Maps each listed CpuState property to its matching IFull call, and properties not listed
        /// are ignored. Family is converted to the interprocess Family type before it is sent.
        /// </summary>
        private void OnCpuStateChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(CpuState.OperatingMode):
                    Full?.UpdateCpuOperatingMode(CpuState.OperatingMode);
                    break;
                case nameof(CpuState.Family):
                    Full?.CompactViewFamilyChanged(CpuState.Family.Convert());
                    break;
                case nameof(CpuState.IsPowerOn):
                    Full?.PowerStateChanged(CpuState.IsPowerOn);
                    break;
                case nameof(CpuState.IsConfigured):
                    Full?.ConfiguredStateChanged(CpuState.IsConfigured);
                    break;
                case nameof(CpuState.CpuIsFrozen):
                    Full?.CpuFrozenStateChanged(CpuState.CpuIsFrozen);
                    break;
                case nameof(CpuState.LedRunStop):
                    Full?.UpdateRunStopLed(CpuState.LedRunStop);
                    break;
                case nameof(CpuState.LedMaint):
                    Full?.UpdateMaintLed(CpuState.LedMaint);
                    break;
                case nameof(CpuState.LedError):
                    Full?.UpdateErrorLed(CpuState.LedError);
                    break;

                case nameof(CpuState.ScanRemainderCount):
                    Full?.ScanRemainderChanged(CpuState.ScanRemainderCount);
                    break;
                case nameof(CpuState.ScanTimeRemainder):
                    Full?.ScanTimeRemainderChanged(CpuState.ScanTimeRemainder);
                    break;
                case nameof(CpuState.IsBoundedScanRunning):
                    Full?.BoundedScanRunningChanged(CpuState.IsBoundedScanRunning);
                    break;
            }
        }

        #region Sequence execution

        public void PrepareForOmsConnection()
        {
            Controller.PrepareForOmsConnection();
        }

        public void FinishOmsConnection()
        {
            Controller.FinishOmsConnection();
        }

        /// <summary>
        /// The sequence members here pass straight through to Sequence with no logging or exception
        /// handling, so any exception reaches the caller unchanged.
        /// </summary>
        public bool InstallSequence(SequenceConfiguration config)
        {
            return Sequence.Install(config);
        }

        public void PlaySequence()
        {
            Sequence.Play();
        }

        public void StopSequence()
        {
            Sequence.Stop();
        }
        
        public void PauseSequence()
        {
            Sequence.Pause();
        }
        
        public void RepeatSequence(bool isRepeating)
        {
            Sequence.Repeat(isRepeating);
        }

        public void SetSequenceTime(SequenceExecutionTime newTime)
        {
            Sequence.SetTime(newTime);
        }

        public void WaitForTrigger(bool isWaiting)
        {
            Sequence.WaitForTrigger(isWaiting);
        }

        public SequenceExecutionTime GetSequenceTime()
        {
            return Sequence.GetTime();
        }

        public SequenceState GetSequenceState()
        {
            return Sequence.State;
        }
        
        public void Mres()
        {
            Controller.Mres();
        }
        #endregion

        public bool ShowCompactApp()
        {
            // Shown runs through ExecuteWithExceptionTracing inside a logged scope, and the method
            // returns true whenever it returns.
            using (Log.Method("", nameof(ShowCompactApp)))
            {
                Log.ExecuteWithExceptionTracing(Shown, nameof(ShowCompactApp));
            }
            return true;
        }

        public void RequestCpuRunMode()
        {
            Controller.Run();
        }

        public void RequestCpuStopMode()
        {
            Controller.Stop();
        }

        /// <summary>
        /// Called as a duplex service operation, OperationContext.Current gives the callback channel;
        /// a full view of this process joins without a channel, and its callback is the connector's.
        /// </summary>
        public void RegisterFullView()
        {
            using (Log.Method("", nameof(RegisterFullView)))
            {
                try
                {
                    var context = System.ServiceModel.OperationContext.Current;
                    Full = context != null ? context.GetCallbackChannel<IFull>() : (IFull)PlcSim.Interproc.Util.ServiceConnector<ICompact>.InProcessCallback;

                    // Only a remote channel has Closed and Faulted events to watch. Both lead to
                    // UnregisterFullView, so a dropped client clears Full.
                    if (context != null)
                    {
                        context.Channel.Closed += OnChannelClosed;
                        context.Channel.Faulted += OnChannelFaulted;
                    }

                    // Full must already be set here, because InitializeCpuStateInFullView sends
                    // through Full?. and would send nothing otherwise.
                    InitializeCpuStateInFullView();

                    // Raised only after the view has received the initial state.
                    FullViewConnected();
                }
                catch (Exception e)
                {
                    // Logs and rethrows, so a remote caller receives the fault. If a later step
                    // throws, Full may already hold the new callback.
                    Log.Exception(e, nameof(RegisterFullView));
                    throw;
                }
            }
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
            UnregisterFullView();
        }

        private void OnChannelClosed(object sender, EventArgs e)
        {
            UnregisterFullView();
        }

        public void SetProjectName(string projectName)
        {
            Log.ExecuteWithExceptionTracing(() => { ProjectName.Name = projectName; }, nameof(SetProjectName));
        }

        /// <summary>
        /// True while a callback is held; it turns false as soon as UnregisterFullView clears Full.
        /// </summary>
        public bool IsConnectedToFullView => Full != null;

        /// <summary>
        /// Holds SaveLock and sets IsSaving for the whole save so a concurrent ClearPersistence or a
        /// second save blocks until the copy is done. IsSaving is reset on both the success and the
        /// failure path.
        /// </summary>
        public void SavePersistence(string target)
        {
            using (Log.Method(nameof(SavePersistence), nameof(SavePersistence)))
            lock (SaveLock)
            {
                try
                {
                    //Needed to commit sm/db values to memory area.
                    IsSaving = true;
                    Controller.SaveRetentiveMemory();

                    // A fixed 200 ms pause sits between requesting the retentive-memory save and
                    // copying the storage.
                    System.Threading.Thread.Sleep(200);

                    // CpuPersistence is resolved from the container at call time; the injected
                    // Persistence field is not used here.
                    Ioc.Resolve<CpuPersistence>().SavePersistenceToProjectFolder(target);
                    IsSaving = false;
                }
                catch (Exception e)
                {
                    IsSaving = false;
                    Log.Exception(e, nameof(SavePersistence));
                    throw;
                }
            }
        }

        public void UnregisterFullView()
        {
            // Full is cleared before the log scope and before FullViewClosed, so its handlers
            // already see IsConnectedToFullView as false.
            Full = null;
            using (Log.Method("", nameof(UnregisterFullView)))
            {
                Log.ExecuteWithExceptionTracing(FullViewClosed, nameof(UnregisterFullView));
            }
        }

        #region New Cpu
        /// <summary>
        /// Setting CpuState.Family first lets its change handlers, including the forward to Full,
        /// run before the CPU is powered on. Exceptions from either step are logged and rethrown.
        /// </summary>
        public PowerOnResult ChangeCpuAndPowerOn(string programDirectory, Family family)
        {
            using (Log.Method(nameof(ChangeCpuAndPowerOn) + $" [programDirectory] {programDirectory}" +
                              $" [family] {family}", nameof(ChangeCpuAndPowerOn)))
            {
                try
                {
                    CpuState.Family = family.Convert();
                    return PowerOn(programDirectory);
                }
                catch (Exception e)
                {
                    Log.Exception(e, nameof(ChangeCpuAndPowerOn));
                    throw;
                }
            }
        }
        #endregion

        public PowerOnResult PowerOn(string programDirectory)
        {
            using (Log.Method(nameof(PowerOn) + " [programDirectory] " + programDirectory, nameof(PowerOn)))
            {
                try
                {
                    // The result comes straight from CpuManager.PowerOnFromFullView; failures are
                    // logged and rethrown.
                    return CpuManager.PowerOnFromFullView(programDirectory);
                }
                catch (Exception e)
                {
                    Log.Exception(e, nameof(PowerOn));
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike PowerOn, a failure here is logged and not rethrown, so callers never get an
        /// exception from powering off.
        /// </summary>
        public void PowerOff()
        {
            using (Log.Method("", nameof(PowerOff)))
            {
                try
                {
                    CpuManager.PowerOffVplc(true);
                }
                catch (Exception e)
                {
                    Log.Exception(e, nameof(PowerOff));
                }
            }
        }
        
        public void FreezeScan()
        {
            Controller.Scan_Freeze();
        }

        public void UnfreezeScan()
        {
            Controller.Scan_Unfreeze();
        }

        /// <summary>
        /// ScanForDuration and ScanForCount use two Scan_RunFor overloads: one limits the run by a
        /// TimeSpan, the other by a count.
        /// </summary>
        public void ScanForDuration(TimeSpan duration)
        {
            Controller.Scan_RunFor(duration);
        }

        public void ScanForCount(int count)
        {
            Controller.Scan_RunFor(count);
        }

        public Family GetCurrentFamily()
        {
            return CpuState.Family.Convert();
        }

        /// <summary>
        /// Answers from the power state alone: a powered-on CPU can be powered off.
        /// </summary>
        public bool CanPowerOff()
        {
            return State.IsPowerOn;
        }

        /// <summary>
        /// The value is always stored in AppSettings. The CPU manager is asked to apply cycle times
        /// only while State reports power on; otherwise the value is just kept in the settings
        /// object.
        /// </summary>
        public void UpdateCycleTime(int specifiedCycleTime)
        {
            using (Log.Method($" [CycleTime] {specifiedCycleTime}", nameof(UpdateCycleTime)))
            {
                AppSettings.CycleTime = specifiedCycleTime;
                if (State.IsPowerOn)
                {
                    CpuManager.UpdateCycleTimes();
                }
            }
        }

        /// <summary>
        /// Same flow as UpdateCycleTime, but the value goes to CycleSetting.
        /// </summary>
        public void UpdateCycleType(int cycleTimeType)
        {
            using (Log.Method($" [cycleTimeType] {cycleTimeType}", nameof(UpdateCycleType)))
            {
                AppSettings.CycleSetting = cycleTimeType;
                if (State.IsPowerOn)
                {
                    CpuManager.UpdateCycleTimes();
                }
            }
        }

        /// <summary>
        /// Polls every 50 ms with no timeout, so it blocks as long as a SavePersistence is running;
        /// the erase itself holds SaveLock, so no save can start during it.
        /// </summary>
        public void ClearPersistence()
        {
            using (Log.Method("", nameof(ClearPersistence)))
            {
                // Both save paths reset IsSaving, so this wait ends once a running save returns or
                // throws.
                while (IsSaving)
                {
                    System.Threading.Thread.Sleep(50);
                }
                lock (SaveLock)
                {
                    Persistence.EraseTemporaryStorage();
                }
            }
        }

        public void ChangeUserInterfaceCulture(string culture)
        {
            Culture.Culture = culture;
        }

        /// <summary>
        /// Any exception is logged and turned into a one-element list holding SetTagValueError,
        /// instead of reaching the caller.
        /// </summary>
        public List<SetValueResult> SetValues(ProcessValue[] values)
        {
            try
            {
                return Controller.SetValues(values);
            }
            catch (Exception e)
            {
                Log.Exception(e, nameof(SetValues));
            }
            return new List<SetValueResult> {SetValueResult.SetTagValueError};
        }

        public byte[] ReadOutput(ulong byteOffset, ulong byteCount)
        {
            try
            {
                // Reads only while CpuState reports power on. When the CPU is off, or the read
                // throws, byteCount zero bytes come back. Example: powered off with byteCount 4
                // returns {0,0,0,0}.
                if (CpuState.IsPowerOn)
                {
                    return Controller.ReadOutput(byteOffset, byteCount);
                }
            }
            catch (Exception e)
            {
                Log.Exception(e, nameof(ReadOutput));
            }
            return new byte[byteCount];
        }

        /// <summary>
        /// Only changes CpuState.Family; unlike ChangeCpuAndPowerOn, no power-on follows.
        /// </summary>
        public void SwitchCpuFamily(Family family)
        {
            using (Log.Method($" SwitchCpuFamily [fam] {family}", nameof(SwitchCpuFamily)))
            {
                try
                {
                    CpuState.Family = family.Convert();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The trigger methods forward straight to the controller and return its nullable result
        /// unchanged.
        /// </summary>
        public PullOrPlugModuleEvent.Result? TriggerPullOrPlug(UInt16 laddr, PullOrPlugModuleEvent.Type type)
        {
            return Controller.TriggerPullOrPlugModule(laddr, type);
        }
        public RackOrStationFailureEvent.Result? TriggerRackOrStationFailure(UInt16 laddr, RackOrStationFailureEvent.Type type)
        {
            return Controller.TriggerRackOrStationFailure(laddr, type);
        }
        public HardwareInterruptEvent.Result? TriggerHardwareInterrupt(UInt16 laddr, byte channelNumber, byte eventType)
        {
            return Controller.TriggerHardwareInterrupt(laddr, channelNumber, eventType);
        }
        public DiagnosticErrorInterruptEvent.Result? TriggerDiagnosticErrorInterrupt(UInt16 laddr, DiagnosticErrorInterruptEvent.ModuleState moduleState, DiagnosticErrorInterruptEvent.Channel[] channels)
        {
            return Controller.TriggerDiagnosticInterrupt(laddr, moduleState, channels);
        }
    }

    /// <summary>
    /// A Log bound to its own file name; it registers with the Singleton after the base constructor
    /// has run.
    /// </summary>
    public class CompactViewLog : Log
    {
        public CompactViewLog(Singleton s) : base("PlcSimCompactServiceLog.txt")
        {
            s.Register(this);
        }
    }
}
