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
    /// One instance serves every client, and calls may run concurrently on WCF threads without a
    /// synchronization context.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Global",
        Justification = "VPLC API: This class instance spawns by reference and gets filled within Vplc Api WCF binding.")]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false,
        IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SimulationRuntimeService : ISimulationRuntimeService
    {
        /// <summary>
        ///     Called when the user program of this instance was powered off.
        /// </summary>
        public event Action PoweredOff = () => { };

        private readonly SimulationRuntimeEvents Events;
        private readonly CurrentOperatingMode OperatingMode;
        private readonly ISimulationRuntimeFactory RuntimeFactory;
        private ISimulationRuntimeCallback? Callback;
        /// <summary>
        /// 1 once RegisterCallback has subscribed the forwarding handlers to Events.
        /// </summary>
        private int HandlersSubscribed;

        /// <summary>
        ///     The callback of a client in this process, which calls without a channel (Mono's named pipes carry no
        ///     calls) and ends its session with Close.
        /// </summary>
        internal ISimulationRuntimeCallback? InProcessCallback;
        private Sequence.Sequence? CurrentSequence;
        /// <summary>
        /// Runtime and ScanControl stay null until PowerOn, so members that dereference them with !
        /// throw NullReferenceException before then.
        /// </summary>
        private SimulationRuntime? Runtime;
        private ScanControl? ScanControl;

        public SimulationRuntimeService(ISimulationRuntimeFactory runtimeFactory)
        {
            this.RuntimeFactory = runtimeFactory;
            this.Events = new SimulationRuntimeEvents();
            // Events and OperatingMode are created once and shared with every runtime that PowerOn
            // creates later.
            this.OperatingMode = new CurrentOperatingMode(this.Events);
        }

        /// <summary>
        ///     Saves the current retentive memory state from controller to its file.
        /// </summary>
        public bool SaveRetentiveMemory() => this.Runtime!.SaveRetentiveMemory();

        /// <summary>
        ///     Registers the calling application as the current callback.
        /// </summary>
        public void RegisterCallback()
        {
            // Inside a WCF operation the callback is the caller's channel; a client in this process
            // has none and gave InProcessCallback. A later registration replaces the callback, so
            // only the latest client receives notifications.
            var context = OperationContext.Current;
            this.Callback = context != null ? context.GetCallbackChannel<ISimulationRuntimeCallback>() : this.InProcessCallback;
            if (context != null)
            {
                context.Channel.Closed += this.OnChannelClosed;
                context.Channel.Faulted += this.OnChannelFaulted;
            }

            // Each handler reads Callback when the event fires. Events therefore follow the
            // current channel and are dropped once power-off clears it. So they are subscribed
            // on the first registration only; later ones would send each event more than once.
            if (System.Threading.Interlocked.Exchange(ref this.HandlersSubscribed, 1) == 1)
            {
                return;
            }

            this.Events.NetworkAddressChanged += AddressString => this.Callback?.NetworkAddressChanged(AddressString);
            this.Events.ConfigurationChanged += () => this.Callback?.ConfigurationChanged();
            this.Events.FactoryResetRequested +=
                keepToPreserveAddress => this.Callback?.FactoryResetRequested(keepToPreserveAddress);
            this.Events.HardwareChanging += () => this.Callback?.HardwareChanging();
            // The raw values are cast without checks. A value outside LedType reaches the client's
            // LedChanged switch and throws there.
            this.Events.LedChanged += (ledType, ledState) =>
                this.Callback?.LedChanged((LedType)ledType, (LedState)ledState);
            this.Events.MemoryResetRequested += () => this.Callback?.MemoryResetRequested();
            this.Events.NameChanged += newName => this.Callback?.NameChanged(newName);
            this.Events.OperatingModeChanged += newMode => this.Callback?.OperatingModeChanged(newMode);
            this.Events.ProductChanged += (newProduct, fsProduct) =>
                this.Callback?.ProductChanged(newProduct, fsProduct);
            this.Events.SoftwareChanging += () => this.Callback?.SoftwareChanging();
            this.Events.FreezeStateChanged += isFrozen => this.Callback?.IsFrozenChanged(isFrozen);
            this.Events.FailedToReadPlcMasterSecret += () => this.Callback?.FailedToReadPlcMasterSecret();
        }

        /// <summary>
        ///     Prepares the VPLC API for an OMS connection (*.osl)
        /// </summary>
        public void PrepareForOmsConnection()
        {
            this.Runtime!.PrepareForOmsConnection();
        }

        /// <summary>
        ///     Cleanup after an OMS connection.
        /// </summary>
        public void FinishOmsConnection()
        {
            this.Runtime!.FinishOmsConnection();
        }

        /// <summary>
        ///     Sets values in the controller.
        /// </summary>
        /// <param name="values">Value to set.</param>
        /// <returns></returns>
        public List<SetValueResult> SetValues(ProcessValue[] values)
        {
            var operationResults = new List<SetValueResult>();
            // Values are written in order, and results come back in the same order, one per value;
            // an empty array gives an empty list. An exception from SetPeripheral ends the batch
            // with earlier values already written and no results returned.
            foreach (var pv in values)
            {
                var result = pv.Address.IsPeripheral ? this.SetPeripheral(pv) : this.SetStandardValue(pv);
                operationResults.Add(result);
            }

            return operationResults;
        }

        /// <summary>
        ///     Reads the PLC controller's current output.
        /// </summary>
        /// <param name="byteOffset">Offset from the start of the output image.</param>
        /// <param name="byteCount">Count of bytes to read.</param>
        public byte[] ReadOutput(ulong byteOffset, ulong byteCount) => this.Runtime!.ReadOutput(byteOffset, byteCount);

        /// <summary>
        ///     Sets an IP address to the controller.
        /// </summary>
        /// <param name="portId">Port ID, static value from in the CPU's config export.</param>
        /// <param name="address">Byte array of UInt8 pointing to the IP address variable.</param>
        /// <param name="clearBeforeSet">Indicates if the address value should be resetted to zero before setting it.</param>
        public void SetIpAddress(int portId, byte[] address, bool clearBeforeSet) =>
            this.Runtime!.SetIpAddress(portId, address, clearBeforeSet);

        /// <summary>
        ///     Sets the CPU operating mode to RUN.
        /// </summary>
        public void RunCpu() => this.Runtime!.RequestRunMode();

        /// <summary>
        ///     Sets the CPU operating mode to STOP.
        /// </summary>
        public void StopCpu() => this.Runtime!.RequestStopMode();

        /// <summary>
        ///     Sets the CPU operating mode to MRES.
        /// </summary>
        public void MresCpu() => this.Runtime!.RequestMemoryReset();

        /// <summary>
        ///     Triggers a hardware interrupt.
        /// </summary>
        /// <param name="hardwareLogicalAddress">Logical address of the module.</param>
        /// <param name="channelNumber">Channel number of the triggering module.</param>
        /// <param name="eventType">Type of the hardware interrupt.</param>
        public HardwareInterruptEvent.Result TriggerHardwareInterrupt(ushort hardwareLogicalAddress,
            byte channelNumber, byte eventType) => (HardwareInterruptEvent.Result)this.Runtime!.TriggerHardwareInterrupt(hardwareLogicalAddress, channelNumber, eventType);

        /// <summary>
        ///     Triggers a pull or plug module event.
        /// </summary>
        /// <param name="hardwareLogicalAddress">Logical address of the module.</param>
        /// <param name="eventType">Type of the event.</param>
        public PullOrPlugModuleEvent.Result TriggerPullOrPlugModule(ushort hardwareLogicalAddress,
            PullOrPlugModuleEvent.Type eventType) =>
            (PullOrPlugModuleEvent.Result)this.Runtime!.TriggerPullOrPlugModule(hardwareLogicalAddress,
                (byte)eventType);

        /// <summary>
        ///     Triggers a rack or station failure event.
        /// </summary>
        /// <param name="hardwareLogicalAddress">Logical address.</param>
        /// <param name="eventType">Type of the event.</param>
        public RackOrStationFailureEvent.Result TriggerRackOrStationFailure(ushort hardwareLogicalAddress,
            RackOrStationFailureEvent.Type eventType) =>
            (RackOrStationFailureEvent.Result)this.Runtime!.TriggerRackOrStationFailure(hardwareLogicalAddress,
                (byte)eventType);

        /// <summary>
        ///     Trigger a diagnostic error interrupt.
        /// </summary>
        /// <param name="laddr">Name (S7WLAddr) of the logical address of the module.</param>
        /// <param name="moduleState">Module state of the diagnostic triggered by the module.</param>
        /// <param name="channels">List of channel diagnostic information.</param>
        public DiagnosticErrorInterruptEvent.Result TriggerDiagnosticInterrupt(ushort laddr,
            DiagnosticErrorInterruptEvent.ModuleState moduleState, DiagnosticErrorInterruptEvent.Channel[] channels) =>
            (DiagnosticErrorInterruptEvent.Result)this.Runtime!.TriggerDiagnosticInterrupt(laddr, moduleState, channels);

        /// <summary>
        ///     Freeze the runtime for continuous scanning.
        /// </summary>
        public void Scan_Freeze() => this.ScanControl!.Freeze();

        /// <summary>
        ///     Disable continuous scanning making the runtime freerunning again.
        /// </summary>
        public void Scan_Unfreeze() => this.ScanControl!.Unfreeze();

        /// <summary>
        ///     Scan complete user program and update time stamps.
        ///     <param name="scanCount">Count of scans which will be executed.</param>
        /// </summary>
        /// <exception cref="PlcFaultException"></exception>
        public void Scan_RunForCount(int scanCount) => this.ScanControl!.RunFor(scanCount);

        /// <summary>
        /// Bounded scan limited by duration rather than by scan count.
        /// </summary>
        public void Scan_RunForTime(TimeSpan time) => this.ScanControl!.RunFor(time);

        /// <summary>
        ///     Sets the cycle time mode for the current connection.
        /// </summary>
        /// <param name="cycleTimeMode">Cycle time mode to set.<seealso cref="CycleTimeMode" /></param>
        /// <param name="timeout">Timeout in milliseconds. Only valid when passing <see cref="CycleTimeMode.TimeOut" />.</param>
        public void SetCycleTimeSetting(int cycleTimeMode, int timeout) =>
            this.Runtime!.SetCycleTimeSetting(cycleTimeMode, timeout);

        /// <summary>
        ///     Powers on (loads) a user program into the VPLC.
        /// </summary>
        /// <param name="family">Type of the CPU's family.</param>
        /// <param name="storageDirectory">Path to the CPU's project folder.</param>
        public void PowerOn(Family family, string storageDirectory)
        {
            // The client is told about the boot before the runtime exists. If Create or PowerOn
            // throws, PowerOnCompleted is never sent and the client stays in its booting state.
            this.Callback?.PowerOnInitiated();

            var runtime = this.RuntimeFactory.Create(family, this.Events);
            // Every later runtime call in this class goes through this wrapper.
            this.Runtime = new SimulationRuntimeSynchronizedCaller(runtime);

            this.ScanControl = new ScanControl(this.Runtime, this.OperatingMode, this.Events);
            // Subscribed before the runtime powers on, so no change raised by this ScanControl
            // during power-on is missed.
            this.ScanControl.PropertyChanged += this.OnScanControlPropertyChanged;

            this.Runtime.PowerOn(storageDirectory);

            this.Callback?.PowerOnCompleted();
        }

        /// <summary>
        ///     Does nothing, only used to keep the connection alive.
        /// </summary>
        public void KeepAlive()
        {
        }

        /// <summary>
        ///     Sets a sequence, replacing the current one.
        /// </summary>
        /// <param name="config">Sequence to set.</param>
        /// <returns></returns>
        public bool InstallSequence(SequenceConfiguration config)
        {
            // Only one sequence can be installed, and it is not replaced here. The slot is freed
            // only when the sequence reports Stopped, in OnClockStateChanged.
            if (this.CurrentSequence is not null)
            {
                return false;
            }

            // Runtime must already exist, so installing before PowerOn throws.
            this.CurrentSequence = new Sequence.Sequence(config, this.Runtime!);
            this.CurrentSequence.StateChanged += this.OnClockStateChanged;
            return true;
        }

        /// <summary>
        ///     Plays the current sequence.
        /// </summary>
        public void PlaySequence() => this.CurrentSequence?.Play();

        /// <summary>
        ///     Stops the current sequence.
        /// </summary>
        public void StopSequence() => this.CurrentSequence?.Stop();

        /// <summary>
        ///     Pauses the current sequence.
        /// </summary>
        public void PauseSequence() => this.CurrentSequence?.Pause();

        /// <summary>
        ///     Marks the current sequence as repeating.
        /// </summary>
        /// <param name="isRepeating">True, if the sequence should be repeating.</param>
        public void RepeatSequence(bool isRepeating)
        {
            if (this.CurrentSequence is not null)
            {
                this.CurrentSequence.IsRepeating = isRepeating;
            }
        }

        /// <summary>
        ///     Skips the current sequence to a specific time.
        /// </summary>
        /// <param name="newTime">Time to skip to.</param>
        public void SetSequenceTime(SequenceExecutionTime newTime) => this.CurrentSequence?.SetTime(newTime);

        /// <summary>
        ///     Adds a trigger's difficult queueing to the current sequence.
        /// </summary>
        /// <param name="isWaiting">True, if the sequence should wait for a trigger to start or resume.</param>
        public void WaitForTrigger(bool isWaiting) => this.CurrentSequence?.WaitForTrigger(isWaiting);

        /// <summary>
        ///     Returns the current sequence's time.
        /// </summary>
        public SequenceExecutionTime GetSequenceTime() =>
            this.CurrentSequence?.GetTime() ?? SequenceExecutionTime.Zero;

        /// <summary>
        ///     Returns the current sequence's state.
        /// </summary>
        public SequenceState GetSequenceState() =>
            this.CurrentSequence?.GetState() ?? Sequence.SequenceState.Stopped;

        /// <summary>
        ///     Sets an input value to the controller's image.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public int SetInput(ProcessValue value) => this.Runtime!.SetInput(value);

        /// <summary>
        /// The client receives the Stopped state before the sequence is dropped. Dropping it lets
        /// the next InstallSequence succeed.
        /// </summary>
        private void OnClockStateChanged(SequenceState s)
        {
            this.Callback?.SequenceStateChanged(s);
            if (s == Sequence.SequenceState.Stopped)
            {
                this.CurrentSequence = null;
            }
        }

        private void OnScanControlPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // nameof is evaluated at compile time, so it does not dereference ScanControl.
                // Property names not listed here are ignored.
                case nameof(this.ScanControl.CountRemaining):
                    this.Callback?.ScanCountRemainderChanged(this.ScanControl!.CountRemaining);
                    break;
                case nameof(this.ScanControl.TimeRemaining):
                    this.Callback?.ScanTimeRemainderChanged(this.ScanControl!.TimeRemaining);
                    break;
                case nameof(this.ScanControl.IsRunningBoundedScan):
                    this.Callback?.IsRunningBoundedScanChanged(this.ScanControl!.IsRunningBoundedScan);
                    break;
            }
        }

        /// <summary>
        ///     Sets a single datablock or output value to the controller's image.
        /// </summary>
        private SetValueResult SetStandardValue(ProcessValue v)
        {
            var resultCode = this.Runtime!.SetTagValue(v);

            // The sign of the result code decides the outcome: 0 is success, negative an error,
            // positive a warning. For example, -1 maps to SetTagValueError and 3 to
            // SetTagValueWarning.
            if (resultCode == 0)
            {
                return SetValueResult.Success;
            }

            return resultCode < 0 ? SetValueResult.SetTagValueError : SetValueResult.SetTagValueWarning;
        }

        /// <summary>
        ///     Sets a peripheral input value to the controller's image.
        /// </summary>
        private SetValueResult SetPeripheral(ProcessValue val)
        {
            // Throwing here aborts the whole SetValues batch, not just this value.
            if (val.Address.Area != RuntimeArea.Input)
            {
                throw new InvalidOperationException("Only input areas support peripheral writes.");
            }

            int resultCode;

            if (val.Address.IsBool)
            {
                // Only the first byte of Value is passed; an empty Value throws
                // IndexOutOfRangeException.
                resultCode = this.Runtime!.SetInputBit(val.Address, val.Value[0]);
            }
            else
            {
                resultCode = this.Runtime!.SetInput(val);
            }

            // Any non-zero code, negative or positive, maps to AddressOutOfRange.
            return resultCode == 0 ? SetValueResult.Success : SetValueResult.AddressOutOfRange;
        }

        private void OnChannelClosed(object? sender, EventArgs eventArgs) => this.PowerOffRuntime();

        /// <summary>
        ///     Ends the session of a client in this process, as a closed channel does.
        /// </summary>
        public void Close() => this.PowerOffRuntime();

        /// <summary>
        /// Callback is cleared first so events raised during shutdown are not sent to the closed
        /// channel. Retentive memory is saved before the runtime powers off, and PoweredOff is
        /// raised last, after the operating mode has been told. If PowerOn never ran, Runtime is
        /// null and this throws.
        /// </summary>
        private void PowerOffRuntime()
        {
            this.Callback = null;
            this.Runtime!.SaveRetentiveMemory();
            this.Runtime.PowerOff();
            this.OperatingMode.OnPowerOff();
            this.PoweredOff();
        }

        /// <summary>
        /// A faulted channel powers off the same way as a closed one.
        /// </summary>
        private void OnChannelFaulted(object? sender, EventArgs eventArgs) => this.PowerOffRuntime();
    }
}
