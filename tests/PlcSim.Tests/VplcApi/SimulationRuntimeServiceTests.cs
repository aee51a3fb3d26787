/*
 * Calls the host's SimulationRuntimeService in process and watches the runtime it creates. The
 * test class is its own ISimulationRuntimeFactory: PowerOn calls Create, which hooks recorders to
 * the runtime's events and keeps the NativeVplc for direct checks. The tests then drive the CPU,
 * write and read process values, play sequences, freeze scans and raise events through the
 * service, and check the recorded modes, freeze states and counters. xUnit builds a new instance
 * per test, so the recordings start empty. Dispose powers the runtime off and deletes its storage
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Siemens.Welrator.PlcSim.NativeWrapper;
using Siemens.Welrator.PlcSim.VplcApi;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;
using Siemens.Welrator.PlcSim.VplcApi.Types;
using Xunit;

namespace PlcSim.Tests.VplcApi
{
    /// <summary>
    /// The host's service over the vPLC stand-in, called in process: the named-pipe transport
    /// does not run under Mono, so its callback stays unset and the runtime's events are watched
    /// where the service forwards them.
    /// </summary>
    public sealed class SimulationRuntimeServiceTests : ISimulationRuntimeFactory, IDisposable
    {
        private readonly SimulationRuntimeService Service;
        /// <summary>
        /// A unique folder per test instance, passed to PowerOn as the runtime's storage path.
        /// </summary>
        private readonly string Storage = Path.Combine(Path.GetTempPath(), "vplc-" + Guid.NewGuid());
        /// <summary>
        /// Filled from the runtime's event callbacks, hence the locks around adding and reading.
        /// </summary>
        private readonly List<OperatingState> Modes = new List<OperatingState>();
        private readonly List<bool> FreezeStates = new List<bool>();
        /// <summary>
        /// Counted with Interlocked because end-of-scan events arrive while the test thread reads
        /// the count.
        /// </summary>
        private int EndOfScans;
        private int MemoryResets;
        /// <summary>
        /// Stays null when a test never powers on, which is why Dispose uses ?. here.
        /// </summary>
        private NativeVplc Runtime;

        public SimulationRuntimeServiceTests()
        {
            Service = new SimulationRuntimeService(this);
        }

        SimulationRuntime ISimulationRuntimeFactory.Create(Family family, SimulationRuntimeEvents events)
        {
            // The handlers are attached before the runtime is created, so the first transition to
            // Stop at power-on is recorded too.
            events.OperatingModeChanged += m => { lock (Modes) Modes.Add((OperatingState)m); };
            events.FreezeStateChanged += f => { lock (FreezeStates) FreezeStates.Add(f); };
            events.EndOfScan += () => Interlocked.Increment(ref EndOfScans);
            events.MemoryResetRequested += () => MemoryResets++;
            // Cast to NativeVplc so the tests can read Mode and call PowerOff directly.
            return Runtime = (NativeVplc)new NativeVplcFactory().Create(family, events);
        }

        public void Dispose()
        {
            Runtime?.PowerOff();
            if (Directory.Exists(Storage)) Directory.Delete(Storage, true);
        }

        private OperatingState LastMode
        {
            // Last throws on an empty list, so reading this before any mode change fails the test.
            get { lock (Modes) return Modes.Last(); }
        }

        private static bool WaitFor(Func<bool> condition, int ms = 5000)
        {
            // Returns false when the condition is still not met after the timeout, which defaults
            // to 5 s.
            return SpinWait.SpinUntil(condition, ms);
        }

        /// <summary>
        /// Passing a bit makes this a bool write of that bit. For example, bit 1 with value {1} at
        /// byte 3 sets bit 1 of byte 3.
        /// </summary>
        private static ProcessValue Value(RuntimeArea area, ulong offset, byte[] value, bool peripheral = false, byte? bit = null)
        {
            return new ProcessValue
            {
                Address = new ProcessValueAddress { Area = area, ByteOffset = offset, IsPeripheral = peripheral, IsBool = bit.HasValue, BitNumber = bit ?? 0 },
                Value = value
            };
        }

        [Fact]
        public void PowerOnStopsTheCpuAndClosingTheChannelPowersOff()
        {
            bool poweredOff = false;
            Service.PoweredOff += () => poweredOff = true;

            Service.PowerOn(Family.S71500, Storage);
            Assert.Equal(OperatingState.Stop, LastMode);

            // What the pipe channel's Closed event calls when the client powers off.
            typeof(SimulationRuntimeService).GetMethod("OnChannelClosed", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Service, new object[] { null, EventArgs.Empty });

            // Closing the channel both raises PoweredOff and takes the runtime to NoPower.
            Assert.True(poweredOff);
            Assert.Equal(OperatingState.NoPower, Runtime.Mode);
        }

        [Fact]
        public void RunStopAndMemoryReset()
        {
            Service.PowerOn(Family.S71200, Storage);

            Service.RunCpu();
            // Going from Stop to Run passes through Startup.
            Assert.Equal(new[] { OperatingState.Stop, OperatingState.Startup, OperatingState.Run }, Modes.ToArray());
            Service.StopCpu();
            Assert.Equal(OperatingState.Stop, LastMode);

            Service.RunCpu();
            Service.MresCpu();
            Assert.Equal(OperatingState.Stop, LastMode);
            // A memory reset from Run ends in Stop and raises MemoryResetRequested exactly once.
            Assert.Equal(1, MemoryResets);
        }

        [Fact]
        public void AClientRegisteringTwiceHearsEachEventOnce()
        {
            var client = new SimulationRuntimeCallback();
            int resets = 0;
            client.MemoryResetRebootRequested += () => resets++;
            Service.InProcessCallback = client;
            // The same client registers twice; the count below shows it is notified only once.
            Service.RegisterCallback();
            Service.RegisterCallback();
            Service.PowerOn(Family.S71200, Storage);

            Service.MresCpu();

            Assert.Equal(1, resets);
        }

        [Fact]
        public void SetValuesThenReadOutput()
        {
            Service.PowerOn(Family.S71500, Storage);

            var results = Service.SetValues(new[]
            {
                Value(RuntimeArea.Output, 2, new byte[] { 0x5A }),
                Value(RuntimeArea.Output, 3, new byte[] { 1 }, bit: 1),
                Value(RuntimeArea.Input, 0, new byte[] { 1, 2 }, peripheral: true)
            });

            Assert.Equal(new[] { SetValueResult.Success, SetValueResult.Success, SetValueResult.Success }, results.ToArray());
            // Byte 2 holds 0x5A, and byte 3 holds only bit 1, that is 0x02. The peripheral input
            // write does not show up in the outputs.
            Assert.Equal(new byte[] { 0x5A, 0x02 }, Service.ReadOutput(2, 2));
        }

        [Fact]
        public void SetValuesReportsAddressErrorsByKindOfWrite()
        {
            Service.PowerOn(Family.S71500, Storage);

            var results = Service.SetValues(new[]
            {
                Value(RuntimeArea.Memory, ulong.MaxValue / 2, new byte[] { 1 }),
                Value(RuntimeArea.Input, ulong.MaxValue / 2, new byte[] { 1 }, peripheral: true)
            });

            // The same out-of-range offset gives a different result for a memory write than for a
            // peripheral input write.
            Assert.Equal(new[] { SetValueResult.SetTagValueError, SetValueResult.AddressOutOfRange }, results.ToArray());
            // A peripheral output write is not reported as a result; the whole call throws
            // instead.
            Assert.Throws<InvalidOperationException>(() => Service.SetValues(new[] { Value(RuntimeArea.Output, 0, new byte[] { 1 }, peripheral: true) }));
        }

        [Fact]
        public void SequenceInstallPlayPauseStop()
        {
            Service.PowerOn(Family.S71500, Storage);
            // The sequence lasts 30 s and has one entry at time zero, which sets output byte 0 to
            // 7.
            var config = new SequenceConfiguration(TimeSpan.FromSeconds(30), new[]
            {
                new SequenceEntry(TimeSpan.Zero, SequenceEntry.Kind.SetValue, Value(RuntimeArea.Output, 0, new byte[] { 7 }))
            });

            Assert.True(Service.InstallSequence(config));
            // While a sequence is installed, a second install is refused.
            Assert.False(Service.InstallSequence(config));

            Service.PlaySequence();
            Assert.True(WaitFor(() => Service.ReadOutput(0, 1)[0] == 7));
            Assert.Equal(SequenceState.Running, Service.GetSequenceState());

            Service.PauseSequence();
            Assert.True(WaitFor(() => Service.GetSequenceState() == SequenceState.Paused));

            Service.StopSequence();
            Assert.True(WaitFor(() => Service.GetSequenceState() == SequenceState.Stopped));
            // A stopped sequence gives up its slot.
            Assert.True(WaitFor(() => Service.InstallSequence(config)));
            // Stops the reinstalled sequence so that nothing keeps running into Dispose.
            Service.StopSequence();
        }

        [Fact]
        public void ScanFreezeRunForCountAndTimeThenUnfreeze()
        {
            Service.PowerOn(Family.S71500, Storage);
            Service.RunCpu();

            Service.Scan_Freeze();
            Assert.Equal(new[] { true }, FreezeStates.ToArray());
            // The pause lets a scan already under way finish before the baseline count is taken.
            Thread.Sleep(100);
            int before = EndOfScans;

            Service.Scan_RunForCount(3);
            Assert.True(WaitFor(() => EndOfScans == before + 3));
            Thread.Sleep(300);
            // Another 300 ms without a scan shows the run stopped after exactly three scans.
            Assert.Equal(before + 3, EndOfScans);

            before = EndOfScans;
            Service.Scan_RunForTime(TimeSpan.FromMilliseconds(200));
            Assert.True(WaitFor(() => EndOfScans > before));
            Thread.Sleep(1000);
            int afterTime = EndOfScans;
            Thread.Sleep(300);
            // Scans have stopped after the 200 ms run; the count taken 1 s later does not grow.
            Assert.Equal(afterTime, EndOfScans);

            Service.Scan_Unfreeze();
            Assert.False(FreezeStates.Last());
            // After the unfreeze, more than five further scans confirm free running.
            Assert.True(WaitFor(() => EndOfScans > afterTime + 5));
        }

        [Fact]
        public void EventTriggersReachTheRuntime()
        {
            Service.PowerOn(Family.S71500, Storage);
            Service.RunCpu();

            Assert.Equal(HardwareInterruptEvent.Result.Success, Service.TriggerHardwareInterrupt(256, 0, 1));
            Assert.Equal(PullOrPlugModuleEvent.Result.Success, Service.TriggerPullOrPlugModule(256, PullOrPlugModuleEvent.Type.Pull));
            // Pulling a module that is already pulled reports that it is already in the target
            // state.
            Assert.Equal(PullOrPlugModuleEvent.Result.Error_AlreadyInTargetState, Service.TriggerPullOrPlugModule(256, PullOrPlugModuleEvent.Type.Pull));
            Assert.Equal(RackOrStationFailureEvent.Result.Success, Service.TriggerRackOrStationFailure(300, RackOrStationFailureEvent.Type.Fail));
            Assert.Equal(DiagnosticErrorInterruptEvent.Result.Success, Service.TriggerDiagnosticInterrupt(256, DiagnosticErrorInterruptEvent.ModuleState.Error,
                new[] { new DiagnosticErrorInterruptEvent.Channel { Direction = DiagnosticErrorInterruptEvent.Direction.Incoming, Number = 1 } }));
        }
    }
}
