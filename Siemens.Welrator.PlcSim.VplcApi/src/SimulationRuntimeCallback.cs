namespace Siemens.Welrator.PlcSim.VplcApi
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using Scan;
    using Sequence;
    using Types;

    /// <summary>
    /// Callbacks run on WCF threads, can overlap, and are not marshalled to a UI synchronization
    /// context. PropertyChanged can therefore fire on any thread, and shared state needs its own
    /// lock.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false,
        IncludeExceptionDetailInFaults = true)]
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global",
        Justification = "We cannot set interfaces containing 'internal' methods as callback targets.")]
    [SuppressMessage("ReSharper", "UnusedMember.Global",
        Justification = "VPLC Api: This class instance spawns by reference and gets filled within Vplc Api WCF binding.")]
    public class
        SimulationRuntimeCallback : ISimulationRuntimeCallback, INotifyPropertyChanged
    {
        /// <summary>
        /// Keyed by the interface id taken from the address string. Only read or written while
        /// holding AddressSync.
        /// </summary>
        private readonly Dictionary<int, string> NetworkAddress_ = new Dictionary<int, string>();
        private readonly object AddressSync = new object();

        /// <summary>
        ///  PropertyChanged required to be able to cut out all required getter/setter statements later.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Raised when a soft controller is rebooting because of S7-MemoryReset mode was requested.
        /// </summary>
        public event Action MemoryResetRebootRequested = () => { };

        /// <summary>
        ///     Raised when a soft controller is rebooting because of factory reset mode was requested.
        /// </summary>
        public event Action<bool> FactoryResetRebootRequested = _ => { };

        /// <summary>
        ///     Raised when a user program is starting to be inserted into the program workspace. Allows suppression of frequent
        ///     byproducts of user program insertion/deletion until all components are completely installed.
        /// </summary>
        public event Action UserProgramLoading = () => { };

        /// <summary>
        /// Raised when the user program is inserted or deleted into the program workspace.
        /// </summary>
        public event Action UserProgramLoaded = () => { };

        /// <summary>
        ///     Indicates if the simulated PLC is frozen. Changing this value does not freeze or unfreeze the PLC.
        /// </summary>
        public bool IsFrozen { get; private set; }

        /// <summary>
        ///     Indicates if the simulated PLC is booting.
        /// </summary>
        public bool IsBooting { get; private set; }

        /// <summary>
        ///     IP addresses available for this instance through all interfaces.
        /// </summary>
        public Dictionary<int, string> NetworkAddress
        {
            get
            {
                // Returns a copy taken under the lock, so callers can enumerate it while callbacks
                // keep adding entries. Changes made to the copy never reach this instance.
                lock (AddressSync)
                {
                    return new Dictionary<int, string>(NetworkAddress_);
                }
            }
        }

        /// <summary>
        ///     Name of this instance, if another name is loaded.
        /// </summary>
        public string? CpuName { get; private set; }

        /// <summary>
        ///     Article number of this product.
        /// </summary>
        public string? ProductDesignation { get; private set; }

        /// <summary>
        ///     Indicates if the rottle key was set and the simulated PLC is trying to reset itself to factory condition.
        /// </summary>
        public bool IsResettingToFactoryCondition { get; private set; }

        /// <summary>
        ///     Indicates if the PLC virtualization failed to read the master secret from the key store.
        /// </summary>
        public bool HasPlcMasterSecretError { get; private set; }

        /// <summary>
        ///     Indicates if the PLC is writing all data blocks marked as non-retentive to start values.
        /// </summary>
        public bool IsResettingMemory { get; private set; }

        /// <summary>
        /// Raw mode value as sent by the service; 0 after ResetState.
        /// </summary>
        public int OperatingMode { get; private set; }

        /// <summary>
        ///     Indicates if the user program is loaded into the simulation instance.
        /// </summary>
        public bool IsPoweredOn { get; set; }

        /// <summary>
        ///     Indicates if the loaded user program is from a failsafe type.
        /// </summary>
        public bool IsFailSafe { get; private set; }

        /// <summary>
        ///     Indicates the state of the simulation instance's error LED.
        /// </summary>
        public LedState ErrorLed { get; private set; }

        /// <summary>
        ///     Indicates the state of the simulation instance's maintenance LED.
        /// </summary>
        public LedState MaintLed { get; private set; }

        /// <summary>
        ///     Indicates the state of the simulation instance's run-stop LED.
        /// </summary>
        public LedState RunStopLed { get; private set; }

        /// <summary>
        ///     Indicates if the simulated PLC is busy.
        /// </summary>
        public bool IsBusy => this.IsBooting || this.IsResettingMemory || this.IsResettingToFactoryCondition;

        /// <summary>
        ///     Indicates the state of the sequence engine.
        /// </summary>
        public SequenceState SequenceState { get; private set; }

        /// <summary>
        ///     Returns the time remainder until the current time-triggered (e.g. timeout scan) command or sequence finishes.
        /// If the connector is not currently following a sequence, the component should be ignored and the remainder will be zero.
        /// </summary>
        public TimeSpan ScanDurationTimeRemainder { get; private set; }

        /// <summary>
        ///     Returns the cycle remainder until the current cycle-triggered command or sequence finishes.
        /// If the connector is not currently following a sequence, the value should be ignored and the remainder will be zero.
        /// </summary>
        public long ScanDurationCountRemainder { get; private set; }

        /// <summary>
        ///     Indicates if the connected PLC is running a bounded scan.
        /// </summary>
        public bool IsBoundedScanRunning { get; private set; }


        /// <summary>
        ///     Called by the service when a partially user program is written into the simulation instance. This occurs when
        ///     doing a complete reload of any subprocess like a controller or hardware configuration.
        /// </summary>
        void ISimulationRuntimeCallback.PowerOnInitiated()
        {
            // A new boot starts without the master secret error from an earlier boot.
            // FailedToReadPlcMasterSecret may set it again before PowerOnCompleted.
            this.IsBooting = true;

            this.HasPlcMasterSecretError = false;
        }

        /// <summary>
        ///     Called by the service when the user program is written into the simulation instance.
        /// </summary>
        void ISimulationRuntimeCallback.PowerOnCompleted()
        {
            this.IsBooting = false;
            this.IsPoweredOn = true;
            this.IsResettingMemory = false;

            // If the key store could not be read during this boot, the factory reset flag stays
            // set, so IsBusy remains true after power-on completes.
            if (!this.HasPlcMasterSecretError)
            {
                this.IsResettingToFactoryCondition = false;
            }
        }

        /// <summary>
        ///     Called by the service to inform about new network address.
        /// </summary>
        /// <param name="address">IP address to be set.</param>
        void ISimulationRuntimeCallback.NetworkAddressChanged(string address)
        {
            // empty (e.g. no network adapter available)
            if (address == string.Empty)
            {
                // Existing entries are kept and no change notification is raised.
                return;
            }

            // Splits on both separators, so "2|a=b" gives ["2", "a", "b"]: the id is part 0 and
            // the address is part 2. Fewer than three parts throws IndexOutOfRangeException, a
            // non-numeric id throws FormatException from int.Parse, and a null address throws
            // here.
            var result = address.Split('|', '=');
            var id = result[0];
            var ipAddress = result[2];

            lock (AddressSync)
            {
                // The indexer overwrites an id that is already present instead of throwing on the
                // duplicate.
                this.NetworkAddress_[int.Parse(id)] = ipAddress;
            }

            // NetworkAddress has no setter for weaving to hook, so the notification is raised by
            // hand. It is raised after the lock is released, so handlers never run while the lock
            // is held.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.NetworkAddress)));
        }

        /// <summary>
        ///     Called by the service if a new name is loaded.
        /// </summary>
        /// <param name="newCpuName">Loaded name of the simulation instance.</param>
        void ISimulationRuntimeCallback.NameChanged(string newCpuName) => this.CpuName = newCpuName;

        /// <summary>
        ///     Called by the service if a new product designation is loaded.
        ///     <param name="newProductDesignation">Loaded product designation of the simulation instance.</param>
        ///     <param name="isFailSafe">true, if the loaded user program is F-enabled</param>
        /// </summary>
        void ISimulationRuntimeCallback.ProductChanged(string newProductDesignation, bool isFailSafe)
        {
            // Each setter notifies separately, so observers can briefly see the new designation
            // together with the old fail-safe flag.
            this.ProductDesignation = newProductDesignation;
            this.IsFailSafe = isFailSafe;
        }

        /// <summary>
        ///     Called by the service when a partially user program deassembly happens.
        /// </summary>
        void ISimulationRuntimeCallback.HardwareChanging() => this.UserProgramLoading();

        /// <summary>
        ///     Called by the service when a partially user program deassembly happens.
        /// </summary>
        void ISimulationRuntimeCallback.SoftwareChanging() => this.UserProgramLoading();

        /// <summary>
        ///     Called by the service when a new user program is written into the simulation instance.
        /// </summary>
        void ISimulationRuntimeCallback.ConfigurationChanged() => this.UserProgramLoaded();

        /// <summary>
        ///     Called by the service when the PLC rejects to read the key store (rottle key).
        /// </summary>
        void ISimulationRuntimeCallback.FactoryResetRequested(bool keepIpAddress)
        {
            // Set before raising the event so handlers already see IsResettingToFactoryCondition
            // and IsBusy as true. The event starts with a no-op handler, so it is never null here.
            this.IsResettingToFactoryCondition = true;

            this.FactoryResetRebootRequested(keepIpAddress);
        }

        /// <summary>
        ///     Called by the service when a PLC S7-MemoryReset is requested.
        /// </summary>
        void ISimulationRuntimeCallback.MemoryResetRequested()
        {
            // Same order as for a factory reset: the flag is set before any handler runs.
            this.IsResettingMemory = true;

            this.MemoryResetRebootRequested();
        }

        /// <summary>
        ///     Called by the service when the PLC virtualization fails to read the master secret from the key store.
        /// </summary>
        void ISimulationRuntimeCallback.FailedToReadPlcMasterSecret() => this.HasPlcMasterSecretError = true;

        /// <summary>
        ///     Called by the service when a LED's state changes.
        /// </summary>
        void ISimulationRuntimeCallback.LedChanged(LedType ledType, LedState ledState)
        {
            // An unknown LED type throws instead of being dropped, and the other LED states stay
            // as they were.
            switch (ledType)
            {
                case LedType.RunStop:
                    this.RunStopLed = ledState;
                    break;
                case LedType.Maint:
                    this.MaintLed = ledState;
                    break;
                case LedType.Error:
                    this.ErrorLed = ledState;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(ledType), ledType, null);
            }
        }

        /// <summary>
        ///     Called by the service when the PLC changes its operating mode.
        /// </summary>
        void ISimulationRuntimeCallback.OperatingModeChanged(int operatingMode) => this.OperatingMode = operatingMode;

        /// <summary>
        ///     Called by the service when the PLC freezes or unfreezes.
        /// </summary>
        void ISimulationRuntimeCallback.IsFrozenChanged(bool isFrozen) => this.IsFrozen = isFrozen;

        /// <summary>
        ///     Called by the service when a scan, pacer or a bounded scan timer step is performed. If a sequencer is not active,
        ///     the value should be ignored.
        /// </summary>
        void ISimulationRuntimeCallback.ScanTimeRemainderChanged(TimeSpan remainder) =>
            this.ScanDurationTimeRemainder = remainder;

        /// <summary>
        ///     Called by the service when a scan, pacer or a bounded scan timer step is performed. If a sequencer is not active,
        ///     the value should be ignored.
        /// </summary>
        void ISimulationRuntimeCallback.ScanCountRemainderChanged(long remainder) =>
            this.ScanDurationCountRemainder = remainder;

        /// <summary>
        ///     Called by the service when ic bounded scan is enabled or disabled.
        /// </summary>
        void ISimulationRuntimeCallback.IsRunningBoundedScanChanged(bool isRunning) =>
            this.IsBoundedScanRunning = isRunning;

        /// <summary>
        ///     Called by the service when the sequence state is changing.
        /// </summary>
        void ISimulationRuntimeCallback.SequenceStateChanged(SequenceState sequenceState) =>
            this.SequenceState = sequenceState;

        /// <summary>
        /// Returns the state to its values from before the first power-on. NetworkAddress is
        /// cleared under the lock and notified by hand; the other setters raise their own
        /// notifications.
        /// </summary>
        internal void ResetState()
        {
            this.IsBooting = false;

            lock (this.AddressSync)
            {
                this.NetworkAddress_.Clear();
            }

            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.NetworkAddress)));

            this.CpuName = null;
            this.ProductDesignation = null;
            this.IsResettingToFactoryCondition = false;
            this.IsResettingMemory = false;
            this.OperatingMode = 0;
            this.IsFrozen = false;
            this.IsPoweredOn = false;
            this.IsFailSafe = false;
            this.ErrorLed = LedState.Off;
            this.MaintLed = LedState.Off;
            this.RunStopLed = LedState.Off;
            // Stopped matches what GetSequenceState reports when no sequence is installed.
            this.SequenceState = SequenceState.Stopped;
            this.HasPlcMasterSecretError = false;
        }
    }
}
