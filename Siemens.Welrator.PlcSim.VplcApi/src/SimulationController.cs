/*
 * Drives one simulated runtime session from the client side. PowerOn either takes a service from
 * the InProcessRuntime factory, or starts a host process, waits for its named semaphore and opens
 * a duplex named-pipe channel whose callbacks land in State. Most other public methods forward to
 * the current service and do nothing, or return null or a not-connected value, when no session is
 * open. Closing the session clears the service and resets State. When the runtime asks for a
 * memory or factory reset, the controller powers off, waits for the host to exit and powers on
 * again with the saved parameters.
 */
using Siemens.Welrator.PlcSim.VplcApi.Sequence;
using Siemens.Welrator.PlcSim.VplcApi.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Welrator.PlcSim.VplcApi
{
    public class SimulationController
    {
        /// <summary>
        /// Fires at once and then every ten minutes; Ping sends KeepAlive only over an open
        /// channel.
        /// </summary>
        private readonly Timer Pinger;
        /// <summary>
        /// Set only by the host path of PowerOn; OnConnectionClosed closes it.
        /// </summary>
        private DuplexChannelFactory<ISimulationRuntimeService> ChannelFactory;
        /// <summary>
        /// Together with CycleTimeValue and Family, these are the last power-on parameters, kept so
        /// that reset reboots can power on again with the same settings.
        /// </summary>
        private CycleTimeSetting CycleTimeSetting;
        private Int32 CycleTimeValue;
        private Family Family;

        /// <summary>
        /// Host process of the current or last host session; it is set to null when the host fails
        /// to signal readiness.
        /// </summary>
        private Process RuntimeProcess;
        private String StorageDirectory;

        public SimulationController()
        {
            State = new SimulationRuntimeCallback();
            Pinger = new Timer(Ping, null, 0, (int)TimeSpan.FromMinutes(10).TotalMilliseconds);

            // The runtime reports reset requests through the callback object, and these handlers
            // carry out the power cycle.
            State.MemoryResetRebootRequested += OnMresRebootRequestedByRuntime;
            State.FactoryResetRebootRequested += OnFactoryRebootRequestedByRuntime;
        }

        /// <summary>
        /// Null outside a session; set by PowerOn and cleared by OnConnectionClosed.
        /// </summary>
        private ISimulationRuntimeService SimulationRuntimeService { get; set; }

        /// <summary>
        /// Makes the runtime's service in this process instead of starting a runtime host and joining it over a named
        /// pipe (Mono's named pipes carry no calls); while null, power-on starts the host.
        /// </summary>
        public static Func<SimulationRuntimeService> InProcessRuntime;

        [Obsolete("This property has been renamed to \"State\". Use the new name, because this one will be deleted.")]
        public SimulationRuntimeCallback RuntimeStateCallback
        {
            get { return State; }
        }

        public SimulationRuntimeCallback State { get; }

        public void Run()
        {
            SimulationRuntimeService?.RunCpu();
        }

        public void Stop()
        {
            SimulationRuntimeService?.StopCpu();
        }
        public void Mres()
        {
            SimulationRuntimeService?.MresCpu();
        }
        public bool SaveRetentiveMemory()
        {
            // Returns false both when no session is open and when the runtime reports failure.
            return SimulationRuntimeService?.SaveRetentiveMemory() ?? false;
        }

        public void SetIpAddress_DEBUG_ONLY(int portId, byte[] address, bool clearBeforeSet)
        {
        }

        /// <summary>
        /// Returns false only when the host fails to signal within 30 seconds, and true in every
        /// other case. The parameters are saved first so that reset handlers can replay them.
        /// </summary>
        public bool PowerOn(Family family, String storageDirectory, CycleTimeSetting cycleTimeSetting, Int32 cycleTimeValue)
        {
            Family = family;
            StorageDirectory = storageDirectory;
            CycleTimeSetting = cycleTimeSetting;
            CycleTimeValue = cycleTimeValue;

            if (InProcessRuntime != null)
            {
                var service = InProcessRuntime();
                // With no channel in between, callbacks go straight to State.
                service.InProcessCallback = State;
                // Its power-off is the end of the session, as the closed channel is for the host.
                service.PoweredOff += () => OnConnectionClosed(service, EventArgs.Empty);
                SimulationRuntimeService = service;
                // Registers, powers on and then sets the cycle time at once, without waiting for
                // IsPoweredOn as the host path does.
                service.RegisterCallback();
                service.PowerOn(family, storageDirectory);
                service.SetCycleTimeSetting((int)CycleTimeSetting, CycleTimeValue);
                return true;
            }
            // A fresh GUID names both the pipe address and the readiness semaphore, so concurrent
            // sessions on one machine get distinct names. The service itself sits at the prefix
            // followed by "Service".
            String runtimeName = Guid.NewGuid().ToString();
            String prefix = "net.pipe://" + Environment.MachineName + "/PLCSIM_Runtime/" + runtimeName + "/";

            // The host executable is given by file name only and receives the address prefix as
            // its only argument.
            RuntimeProcess = new Process() { EnableRaisingEvents = true, StartInfo = { FileName = "Siemens.Welrator.PlcSim.VplcHost.exe", Arguments = prefix ?? "", UseShellExecute = false } };

            // The semaphore starts at count 0 with a maximum of 1, so the wait succeeds only after
            // a release on the semaphore of this name.
            using (var signal = new Semaphore(0, 0x1, runtimeName))
            {
                RuntimeProcess.Start();
                if (!signal.WaitOne(30 * 1000))
                {
                    RuntimeProcess = null;
                    return false;
                }
            }

            // Send and receive have no limit, so long runtime calls do not time out the channel.
            var binding = new NetNamedPipeBinding()
            {
                CloseTimeout = Const.CloseTimeout,
                ReceiveTimeout = Const.ReceiveTimeout,
                SendTimeout = Const.SendTimeout,
                OpenTimeout = Const.OpenTimeout
            };

            // State is the callback instance for the duplex channel.
            ChannelFactory = new DuplexChannelFactory<ISimulationRuntimeService>(State, binding, prefix + "Service");
            SimulationRuntimeService = ChannelFactory.CreateChannel();

            var comObject = (ICommunicationObject)SimulationRuntimeService;
            // Closed ends the session through OnConnectionClosed.
            comObject.Closed += OnConnectionClosed;
            comObject.Faulted += OnConnectionFaulted;

            // Order: register the callback, power on, then set the cycle time once State reports
            // IsPoweredOn.
            SimulationRuntimeService.RegisterCallback();
            SimulationRuntimeService.PowerOn(family, storageDirectory);

            // PowerOn returns true without waiting for this continuation, which runs on a pool
            // thread.
            PowerOnComplete().ContinueWith(task =>
            {
                SimulationRuntimeService.SetCycleTimeSetting((int)CycleTimeSetting, CycleTimeValue);
            });

            return true;
        }

        /// <summary>
        /// In-process services are closed by their own Close method, while channel proxies close
        /// through ICommunicationObject.Close, whose Closed event runs OnConnectionClosed. With no
        /// session, the null cast turns this into a no-op.
        /// </summary>
        public void PowerOff()
        {
            if (SimulationRuntimeService is SimulationRuntimeService inProcess)
                inProcess.Close();
            else
                ((ICommunicationObject)SimulationRuntimeService)?.Close();
        }

        public List<SetValueResult> SetValues(ProcessValue[] values)
        {
            // Without a session, returns one ServiceNotConnected entry per input value, so three
            // values give three entries.
            return SimulationRuntimeService?.SetValues(values) ?? Enumerable.Repeat(SetValueResult.ServiceNotConnected, values.Length).ToList();
        }

        public bool InstallSequence(SequenceConfiguration config)
        {
            // Comparing with true maps the null result of a missing session to false.
            return SimulationRuntimeService?.InstallSequence(config) == true;
        }
        public void PlaySequence()
        {
            SimulationRuntimeService?.PlaySequence();
        }
        public void StopSequence()
        {
            SimulationRuntimeService?.StopSequence();
        }
        public void PauseSequence()
        {
            SimulationRuntimeService?.PauseSequence();
        }
        public byte[] ReadOutput(UInt64 byteOffset, UInt64 byteCount)
        {
            // Null when no session is open.
            return SimulationRuntimeService?.ReadOutput(byteOffset, byteCount);
        }
        public void SetCycleTimeSetting(CycleTimeSetting cycleTimeSetting, Int32 cycleTimeValue)
        {
            SimulationRuntimeService?.SetCycleTimeSetting((int)cycleTimeSetting, cycleTimeValue);
        }

        /// <summary>
        /// The field is read once into a local, so a concurrent close cannot null it between the
        /// state check and KeepAlive. Only a channel in the Opened state is pinged.
        /// </summary>
        private void Ping(Object _unused)
        {
            var service = SimulationRuntimeService;
            if ((service as ICommunicationObject)?.State == CommunicationState.Opened)
            {
                service.KeepAlive();
            }
        }

        private void OnConnectionFaulted(object sender, EventArgs e)
        {
            // Do nothing, because when the runtime does a reboot, we don't want to show an error.
        }

        /// <summary>
        /// Shared end-of-session handler for both paths; sender and args are unused. After it runs,
        /// the forwarding members act as not connected until the next PowerOn.
        /// </summary>
        private void OnConnectionClosed(object sender, EventArgs args)
        {
            ChannelFactory?.Close();
            State.ResetState();
            SimulationRuntimeService = null;
        }

        /// <summary>
        /// Runs as async void from the runtime's callback, so its exceptions reach no caller. The
        /// restoreIpAfterReboot flag decides whether the address snapshot is applied again.
        /// </summary>
        private async void OnFactoryRebootRequestedByRuntime(bool restoreIpAfterReboot)
        {
            // If runtime requests a factory reset, we clear the storage and restart it with a new instance.

            // Copy current ip addresses to apply them  after the reset
            var address = new Dictionary<int, string>(State.NetworkAddress);

            // Power off runtime
            PowerOff();

            // The storage folder is deleted only after the host has exited or been killed.
            await WaitForRuntimeProcessExitAfterResetRequest();

            // Delete the data folder
            DirectoryUtil.DirectoryTryDelete(StorageDirectory);

            // Restart runtime
            PowerOn(Family, StorageDirectory, CycleTimeSetting, CycleTimeValue);

            // Reset the IP address, if required
            if (restoreIpAfterReboot)
            {
                // Addresses are applied again only after the new runtime reports IsPoweredOn,
                // because SetIpAddress goes to the new service.
                await PowerOnComplete();
                RestorePreviousAddress(address);
            }
        }

        /// <summary>
        /// Completes on a pool thread once State.IsPoweredOn is true, with no time-out, and returns
        /// at once if it already is. The handler is subscribed inside the lock before the first
        /// check, and Monitor.Wait releases the lock while waiting. A change between the check and
        /// the wait therefore blocks the handler until the waiter sleeps, and its pulse still
        /// arrives.
        /// </summary>
        private Task PowerOnComplete()
        {
            return Task.Run(() =>
            {
                var powerState = new Object();

                lock (powerState)
                {
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (e.PropertyName != nameof(SimulationRuntimeCallback.IsPoweredOn))
                            return;

                        lock (powerState)
                        {
                            Monitor.Pulse(powerState);
                        }
                    };

                    State.PropertyChanged += handler;

                    // The loop checks again after each pulse, because any IsPoweredOn change
                    // pulses, including a change to false.
                    while (!State.IsPoweredOn)
                    {
                        Monitor.Wait(powerState);
                    }

                    State.PropertyChanged -= handler;
                }
            });
        }

        private async void OnMresRebootRequestedByRuntime()
        {
            // If runtime requests an MRES, we only have to power off and start again, the data folder doesn't need to be affected

            PowerOff();
            await WaitForRuntimeProcessExitAfterResetRequest();
            // Same order as the factory reset, but without deleting the folder or restoring
            // addresses.
            PowerOn(Family, StorageDirectory, CycleTimeSetting, CycleTimeValue);
        }

        /// <summary>
        /// Gives the host 10 s to exit after power-off and kills it after that; does nothing when
        /// RuntimeProcess is null.
        /// </summary>
        private Task WaitForRuntimeProcessExitAfterResetRequest()
        {
            return Task.Run(() =>
            {
                if (RuntimeProcess != null && !RuntimeProcess.WaitForExit(10 * 1000))
                {
                    // Could not exit the process gracefully, so kill it
                    RuntimeProcess.Kill();
                }
            });
        }

        /// <summary>
        /// Calls to this method are removed from builds that do not define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        private void SetAddress_DEBUG_ONLY(int portId, byte[] address, bool clearBeforeSet)
        {
            SimulationRuntimeService?.SetIpAddress(portId, address, clearBeforeSet);
        }

        /// <summary>
        /// Each port is set with clearBeforeSet true; a port whose stored address is null or empty
        /// gets a null octet array.
        /// </summary>
        private void RestorePreviousAddress(Dictionary<int, string> addresses)
        {
            foreach (var a in addresses)
            {
                var portId = a.Key;
                var ip = GetIpOctets(a.Value);

                SimulationRuntimeService?.SetIpAddress(portId, ip, clearBeforeSet: true);
            }
        }

        /// <summary>
        /// A dotted string with four decimal parts gives a four-byte array, one byte per part. A
        /// part that is not numeric or lies outside 0 to 255 makes Convert.ToByte throw.
        /// </summary>
        private static byte[] GetIpOctets(string address)
        {
            return string.IsNullOrEmpty(address) ? null : address.Split('.').Select(s => Convert.ToByte(s)).ToArray();
        }

        /// <summary>
        /// Unlike the other forwarders, this and FinishOmsConnection have no null check, so they
        /// need an open session and throw NullReferenceException without one.
        /// </summary>
        public void PrepareForOmsConnection()
        {
            SimulationRuntimeService.PrepareForOmsConnection();
        }

        public void FinishOmsConnection()
        {
            SimulationRuntimeService.FinishOmsConnection();
        }

        public SequenceExecutionTime GetSequenceTime()
        {
            // Zero when no session is open.
            return SimulationRuntimeService?.GetSequenceTime() ?? SequenceExecutionTime.Zero;
        }

        public void SequenceWaitForTrigger(bool isWaitingForTrigger)
        {
            SimulationRuntimeService?.WaitForTrigger(isWaitingForTrigger);
        }

        public void SequenceRepeat(bool isRepeating)
        {
            SimulationRuntimeService?.RepeatSequence(isRepeating);
        }

        public void SetSequenceTime(SequenceExecutionTime newTime)
        {
            SimulationRuntimeService?.SetSequenceTime(newTime);
        }

        public void Scan_Freeze()
        {
            SimulationRuntimeService?.Scan_Freeze();
        }

        public void Scan_Unfreeze()
        {
            SimulationRuntimeService?.Scan_Unfreeze();
        }

        /// <summary>
        /// Trigger methods return null without a session, except TriggerDiagnosticInterrupt, which
        /// returns ServiceNotConnected.
        /// </summary>
        public HardwareInterruptEvent.Result? TriggerHardwareInterrupt(ushort laddr, byte channelNumber, byte eventType)
        {
            return SimulationRuntimeService?.TriggerHardwareInterrupt(laddr, channelNumber, eventType);
        }

        public PullOrPlugModuleEvent.Result? TriggerPullOrPlugModule(ushort laddr, PullOrPlugModuleEvent.Type type)
        {
            return SimulationRuntimeService?.TriggerPullOrPlugModule(laddr, type);
        }

        public RackOrStationFailureEvent.Result? TriggerRackOrStationFailure(ushort laddr, RackOrStationFailureEvent.Type type)
        {
            return SimulationRuntimeService?.TriggerRackOrStationFailure(laddr, type);
        }

        /// <summary>
        /// Overloaded for a scan count or a time span; each goes to a differently named service
        /// call.
        /// </summary>
        public void Scan_RunFor(int scanCount)
        {
            SimulationRuntimeService?.Scan_RunForCount(scanCount);
        }

        public void Scan_RunFor(TimeSpan time)
        {
            SimulationRuntimeService?.Scan_RunForTime(time);
        }

        public DiagnosticErrorInterruptEvent.Result? TriggerDiagnosticInterrupt(ushort laddr, DiagnosticErrorInterruptEvent.ModuleState moduleState, DiagnosticErrorInterruptEvent.Channel[] channels)
        {
            return SimulationRuntimeService?.TriggerDiagnosticInterrupt(laddr, moduleState, channels) ?? DiagnosticErrorInterruptEvent.Result.ServiceNotConnected;
        }
    }
}
