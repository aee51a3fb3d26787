/*
 * Mirrors the simulation runtime's state into notifying properties so that view models have a
 * single place to read CPU state. Change notifications from SimulationRuntimeCallback are copied
 * into matching properties. The runtime's program-load and reset events drive IsConfigured and the
 * two reset flags. Power transitions tie these together: power on clears both reset flags, and
 * power off clears IsConfigured. Each setter returns early when the value is unchanged, so
 * listeners hear only real changes, each passed through the notification interceptor with its old
 * and new value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VplcApi;
using Siemens.Welrator.PlcSim.VplcApi.Types;
using Siemens.Welrator.PlcSim.Compact.Logic;
using PlcSim.Interproc;
using System;
using Family = Siemens.Welrator.PlcSim.VplcApi.Types.Family;

namespace PlcSim.Compact.ViewModel
{
    /// <summary>
    /// A unoique singleton that represents the current state of the simulated CPU.
    /// It adds clarity which data comes from somewhere and exposes it in a way
    /// that is prepared for the needs.
    /// </summary>
    public class CpuState : INotifyPropertyChanged
    {
        private static readonly SimLogger Logger = SimLog.GetClassLogger();

        private readonly SimulationRuntimeCallback Runtime;

        public CpuState(SimulationRuntimeCallback runtime)
        {
            // No runtime values are read here. Every property keeps its default until the runtime
            // reports a change.
            UnitySingletonExtension.RegisterSingleton(this);
            Runtime = runtime;
            Runtime.PropertyChanged += OnRuntimeStateChanged;
            // A load in progress counts as no program, because IsConfigured stays false until the
            // loaded event arrives.
            Runtime.UserProgramLoading += () => IsConfigured = false;
            Runtime.UserProgramLoaded  += () => IsConfigured = true;
            // Both reset flags stay set until IsPowerOn next becomes true, when OnIsPowerOnChanged
            // clears them.
            Runtime.MemoryResetRebootRequested     += () => IsResettingMemory              = true;
            Runtime.FactoryResetRebootRequested    += keepIp =>
            {
                IsResettingToFactoryDefault = true;
                // Nothing in this class clears this value, so it holds the keepIp argument of the
                // latest factory reset.
                KeptIpAfterFactoryReset     = keepIp;
            };
        }
        public bool KeptIpAfterFactoryReset
        {
            get => _keptIpAfterFactoryReset;
            private set
            {
                if (_keptIpAfterFactoryReset == value)
                {
                    return;
                }
				// Before and after are read through the getter, so the interceptor gets the old
				// value and the value just stored.
				var before = KeptIpAfterFactoryReset;
                _keptIpAfterFactoryReset = value;
				var after = KeptIpAfterFactoryReset;
OnPropertyChanged(nameof(KeptIpAfterFactoryReset), before, after);
            }
        }
        private bool _keptIpAfterFactoryReset;


        public string Name
        {
            get => _name;
            private set
            {
                // The static string.Equals treats two nulls as equal, does not throw on null, and
                // compares ordinally.
                if (string.Equals(_name, value))
                {
                    return;
                }
				var before = Name;
                _name = value;
				var after = Name;
OnPropertyChanged(nameof(Name), before, after);
            }
        }
        private string _name;



        public bool IsPowerOn
        {
            get => _isPowerOn;
            private set
            {
                if (_isPowerOn == value)
                {
                    return;
                }
				var before = IsPowerOn;
                _isPowerOn = value;
                // The follow-up runs after the field is stored but before IsPowerOn's own
                // notification. Changes to IsConfigured and the reset flags therefore reach
                // listeners first, and those listeners already see the new power state. Example:
                // powering off a configured CPU raises IsConfigured=false while IsPowerOn already
                // reads false, so CpuManager releases the unconfigured slot on that first event.
                OnIsPowerOnChanged();
				var after = IsPowerOn;
OnPropertyChanged(nameof(IsPowerOn), before, after);
            }
        }
        private bool _isPowerOn;
        /// <summary>
        /// True if user code has been loaded in the current power cycle
        /// </summary>
        public bool IsConfigured
        {
            get => _isConfigured;
            private set
            {
                // Becomes false on UserProgramLoading and on power off, and becomes true only on
                // UserProgramLoaded.
                if (_isConfigured == value)
                {
                    return;
                }
				var before = IsConfigured;
                _isConfigured = value;
				var after = IsConfigured;
OnPropertyChanged(nameof(IsConfigured), before, after);
            }
        }
        private bool _isConfigured;
        /// <summary>
        /// True if memory reset is in process
        /// </summary>
        public bool IsResettingMemory
        {
            get => _isResettingMemory;
            private set
            {
                if (_isResettingMemory == value)
                {
                    return;
                }
				var before = IsResettingMemory;
                _isResettingMemory = value;
				var after = IsResettingMemory;
OnPropertyChanged(nameof(IsResettingMemory), before, after);
            }
        }
        private bool _isResettingMemory;
        /// <summary>
        /// True if a reset to factory defaults is in process
        /// </summary>
        public bool IsResettingToFactoryDefault
        {
            get => _isResettingToFactoryDefault;
            private set
            {
                if (_isResettingToFactoryDefault == value)
                {
                    return;
                }
				var before = IsResettingToFactoryDefault;
                _isResettingToFactoryDefault = value;
				var after = IsResettingToFactoryDefault;
OnPropertyChanged(nameof(IsResettingToFactoryDefault), before, after);
            }
        }
        private bool _isResettingToFactoryDefault;
        /// <summary>
        /// True while powering off is in progress
        /// </summary>
        public bool PoweringOff
        {
            get => _poweringOff;
            // Unlike the runtime-fed flags, this setter is public. CpuManager sets it true when a
            // power-off starts and false when it ends.
            set
            {
                if (_poweringOff == value)
                {
                    return;
                }
				var before = PoweringOff;
                _poweringOff = value;
				var after = PoweringOff;
OnPropertyChanged(nameof(PoweringOff), before, after);
            }
        }
        private bool _poweringOff;



        public bool IsBooting
        {
            get => _isBooting;
            private set
            {
                if (_isBooting == value)
                {
                    return;
                }
				var before = IsBooting;
                _isBooting = value;
				var after = IsBooting;
OnPropertyChanged(nameof(IsBooting), before, after);
            }
        }
        private bool _isBooting;



        public Dictionary<int, string> NetworkAddresses
        {
            get => _networkAddress;
            private set
            {
                // Equals compares dictionary references, and OnRuntimeStateChanged always passes a
                // fresh copy. Every runtime NetworkAddress notification therefore raises a change,
                // even when the entries are identical.
                if (Equals(_networkAddress, value))
                {
                    return;
                }
				var before = NetworkAddresses;
                _networkAddress = value;
				var after = NetworkAddresses;
OnPropertyChanged(nameof(NetworkAddresses), before, after);
            }
        }
        /// <summary>
        /// Starts empty, so readers see no addresses rather than null before the runtime reports
        /// any.
        /// </summary>
        private Dictionary<int, string> _networkAddress = new Dictionary<int, string>();




        public CpuOperatingMode OperatingMode
        {
            get => _operatingMode;
            private set
            {
                if (_operatingMode == value)
                {
                    return;
                }
				var before = OperatingMode;
                _operatingMode = value;
				var after = OperatingMode;
OnPropertyChanged(nameof(OperatingMode), before, after);
            }
        }
        private CpuOperatingMode _operatingMode;



        public LedState LedRunStop
        {
            get => _ledRunStop;
            private set
            {
                if (_ledRunStop == value)
                {
                    return;
                }
				var before = LedRunStop;
                _ledRunStop = value;
				var after = LedRunStop;
OnPropertyChanged(nameof(LedRunStop), before, after);
            }
        }
        private LedState _ledRunStop;




        public LedState LedMaint
        {
            get => _ledMaint;
            private set
            {
                if (_ledMaint == value)
                {
                    return;
                }
				var before = LedMaint;
                _ledMaint = value;
				var after = LedMaint;
OnPropertyChanged(nameof(LedMaint), before, after);
            }
        }
        private LedState _ledMaint;


        public LedState LedError
        {
            get => _ledError;
            private set
            {
                if (_ledError == value)
                {
                    return;
                }
				var before = LedError;
                _ledError = value;
				var after = LedError;
OnPropertyChanged(nameof(LedError), before, after);
            }
        }
        private LedState _ledError;



        public Family Family
        {
            get => _family;
            // Not fed from the runtime here. The setter is public, and CpuManager reads the value
            // to choose which license to check.
            set
            {
                if (_family == value)
                {
                    return;
                }
				var before = Family;
                _family = value;
				var after = Family;
OnPropertyChanged(nameof(Family), before, after);
            }
        }
        private Family _family;
        public string ProductDesignation
        {
            get => _productDesignation;
            // Written both from the runtime and by CpuManager, which sets it to an empty string
            // after power off.
            set
            {
                if (string.Equals(_productDesignation, value))
                {
                    return;
                }
				var before = ProductDesignation;
                _productDesignation = value;
				var after = ProductDesignation;
OnPropertyChanged(nameof(ProductDesignation), before, after);
            }
        }
        private string _productDesignation;




        public bool CpuIsFrozen
        {
            get => _cpuIsFrozen;
            set
            {
                if (_cpuIsFrozen == value)
                {
                    return;
                }
				var before = CpuIsFrozen;
                _cpuIsFrozen = value;
				var after = CpuIsFrozen;
OnPropertyChanged(nameof(CpuIsFrozen), before, after);
            }
        }
        private bool _cpuIsFrozen;

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// This and the other scan-remainder properties below have public setters, but the
        /// runtime's notifications overwrite them too.
        /// </summary>
        public long ScanRemainderCount
        {
            get => _backgroundScanRemainderCount;
            set
            {
                if (_backgroundScanRemainderCount == value)
                {
                    return;
                }
				var before = ScanRemainderCount;
                _backgroundScanRemainderCount = value;
				var after = ScanRemainderCount;
OnPropertyChanged(nameof(ScanRemainderCount), before, after);
            }
        }
        private long _backgroundScanRemainderCount;
        public bool IsBoundedScanRunning
        {
            get => _isBoundedScanRunning;
            set
            {
                if (_isBoundedScanRunning == value)
                {
                    return;
                }
				var before = IsBoundedScanRunning;
                _isBoundedScanRunning = value;
				var after = IsBoundedScanRunning;
OnPropertyChanged(nameof(IsBoundedScanRunning), before, after);
            }
        }
        private bool _isBoundedScanRunning;

        public bool HasPlcMasterSecretError
        {
            get => _hasPlcMasterSecretError;
            private set
            {
                if (_hasPlcMasterSecretError == value)
                {
                    return;
                }
				var before = HasPlcMasterSecretError;
                _hasPlcMasterSecretError = value;
				var after = HasPlcMasterSecretError;
OnPropertyChanged(nameof(HasPlcMasterSecretError), before, after);
            }
        }
        private bool _hasPlcMasterSecretError;

        public TimeSpan ScanTimeRemainder
        {
            get => _backgroundScanTimeRemainder;
            set
            {
                // The static TimeSpan.Equals compares tick counts, so only a different duration
                // raises a change.
                if (TimeSpan.Equals(_backgroundScanTimeRemainder, value))
                {
                    return;
                }
				var before = ScanTimeRemainder;
                _backgroundScanTimeRemainder = value;
				var after = ScanTimeRemainder;
OnPropertyChanged(nameof(ScanTimeRemainder), before, after);
            }
        }
        private TimeSpan _backgroundScanTimeRemainder;

        /// <summary>
        /// Each case copies one runtime property into its local counterpart, matched by nameof on
        /// the runtime's members. Other property names are ignored. Assignments go through the
        /// change-checking setters, so a notification carrying an unchanged value raises nothing
        /// here.
        /// </summary>
        private void OnRuntimeStateChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName) {
                case nameof(Runtime.CpuName):
                    Name = Runtime.CpuName;
                    break;
                case nameof(Runtime.IsPoweredOn):
                    IsPowerOn = Runtime.IsPoweredOn; // does not have to be editable from here, as the callback is delegated from the state of this singleton!
                    break;
                case nameof(Runtime.IsBooting):
                    IsBooting = Runtime.IsBooting;
                    break;
                case nameof(Runtime.NetworkAddress):
                    // Copies the entries into a new dictionary, so later changes to the runtime's
                    // dictionary do not alter the snapshot held here.
                    NetworkAddresses = new Dictionary<int, string>(Runtime.NetworkAddress);
                    break;
                case nameof(Runtime.OperatingMode):
                    // The runtime's operating mode is converted by an explicit cast to
                    // CpuOperatingMode.
                    OperatingMode = (CpuOperatingMode) Runtime.OperatingMode;
                    break;
                case nameof(Runtime.RunStopLed):
                    LedRunStop = Runtime.RunStopLed;
                    break;
                case nameof(Runtime.MaintLed):
                    LedMaint = Runtime.MaintLed;
                    break;
                case nameof(Runtime.ErrorLed):
                    LedError = Runtime.ErrorLed;
                    break;
                case nameof(Runtime.ProductDesignation):
                    ProductDesignation = Runtime.ProductDesignation;
                    break;
                case nameof(Runtime.IsFrozen):
                    CpuIsFrozen = Runtime.IsFrozen;
                    break;
                case nameof(Runtime.ScanDurationTimeRemainder):
                    ScanTimeRemainder = Runtime.ScanDurationTimeRemainder;
                    break;
                case nameof(Runtime.ScanDurationCountRemainder):
                    ScanRemainderCount = Runtime.ScanDurationCountRemainder;
                    break;
                case nameof(Runtime.IsBoundedScanRunning):
                    IsBoundedScanRunning = Runtime.IsBoundedScanRunning;
                    break;
                case nameof(Runtime.HasPlcMasterSecretError):
                    HasPlcMasterSecretError = Runtime.HasPlcMasterSecretError;
                    break;
            }
        }

        /// <summary>
        /// Runs inside the IsPowerOn setter with the new value already stored.
        /// </summary>
        private void OnIsPowerOnChanged()
        {
            if(IsPowerOn) {
                // Power on ends both reset states, so each flag is true only between its reset
                // request and the next power-on.
                IsResettingMemory = false;
                IsResettingToFactoryDefault = false;
            } else {
                IsConfigured = false; // only unset IsConfigured if power is off and back on again, i.e. not for memory reset (POF & back on restores config via USB)
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged(string propertyName, object before, object after)
        {
            // All setters in this class funnel through here. The event fires only if
            // PropertyChangedNotificationInterceptor.Intercept invokes the supplied raise
            // delegate.
            PropertyChangedNotificationInterceptor.Intercept(this, () => RaisePropertyChanged(propertyName), propertyName, before, after);
        }
    }
}
