// Stand-in for the native vPLC runtime (a device): keeps the operating state, the process image, retentive memory, scan counting and events in memory; it runs no user program.
// Its object-model server offers the process memory to the session opened while a connection is prepared (TIS jobs), and
// the configuration of the program loaded into its storage (its I/O modules and data blocks, the file Hardware.txt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.VplcApi;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.NativeWrapper
{
    public class NativeVplc : SimulationRuntime, IProcessMemory, IControllerConfiguration
    {
        private const int AreaSize = 32768;
        private const int DefaultCycleTimeMs = 10;
        private const string RetentiveFileName = "Retentive.bin";
        private const string HardwareFileName = "Hardware.txt";

        private readonly SimulationRuntimeEvents Events;
        private readonly object Sync = new object();
        // One image per area; data blocks by number, the other areas under number 0.
        private readonly Dictionary<Tuple<RuntimeArea, ulong>, byte[]> Areas = new Dictionary<Tuple<RuntimeArea, ulong>, byte[]>();
        private readonly HashSet<ushort> PulledModules = new HashSet<ushort>();
        private readonly HashSet<ushort> FailedStations = new HashSet<ushort>();
        private readonly Dictionary<ushort, DiagnosticErrorInterruptEvent.ModuleState> Diagnoses = new Dictionary<ushort, DiagnosticErrorInterruptEvent.ModuleState>();
        private readonly AutoResetEvent ScanRequested = new AutoResetEvent(false);

        private Thread ScanThread;
        private volatile bool Powered;
        private string StoragePath;
        private int CycleTimeMs = DefaultCycleTimeMs;
        private int PendingSingleScans;
        private long scanCount;

        public NativeVplc(Family family, SimulationRuntimeEvents events)
        {
            Family = family;
            Events = events;
        }

        public Family Family { get; }
        public OperatingState Mode { get; private set; } = OperatingState.NoPower;
        public bool IsFrozen { get; private set; }
        public long ScanCount => Interlocked.Read(ref scanCount);

        public override void PowerOn(string storagePath)
        {
            StoragePath = storagePath;
            LoadRetentiveMemory();
            Powered = true;
            ScanThread = new Thread(ScanLoop) { IsBackground = true, Name = "vPLC scan" };
            ScanThread.Start();
            SetMode(OperatingState.Stop);
            UpdateDiagnosticLeds();
            // A program loaded into the storage (any file beside the retentive memory) is the CPU's configuration; the
            // configured CPU reports its interface's address, which for the simulated one is on this machine.
            if (Directory.Exists(storagePath) && Directory.EnumerateFiles(storagePath, "*", SearchOption.AllDirectories).Any(f => Path.GetFileName(f) != RetentiveFileName))
            {
                SetIpAddress(1, System.Net.IPAddress.Loopback.GetAddressBytes(), true);
                Events.ConfigurationChanged();
            }
        }

        /// <summary>
        /// The loaded program's hardware configuration (Hardware.txt in the storage): a line per I/O module, "module
        /// &lt;logical address&gt; &lt;first input byte&gt; &lt;input bytes&gt; &lt;first output byte&gt; &lt;output bytes&gt; F|- &lt;name&gt;", and
        /// per data block "db &lt;number&gt; F|-" (F: fail-safe); other lines are comments.
        /// </summary>
        private IEnumerable<string[]> Hardware(string kind)
        {
            string file = string.IsNullOrEmpty(StoragePath) ? null : Path.Combine(StoragePath, HardwareFileName);
            return file == null || !File.Exists(file) ? Enumerable.Empty<string[]>()
                : File.ReadAllLines(file).Select(line => line.Split(new[] { ' ' }, 8, StringSplitOptions.RemoveEmptyEntries)).Where(fields => fields.Length > 0 && fields[0] == kind);
        }

        public IEnumerable<(string Name, ushort Laddr, uint InputBase, ushort InputLength, uint OutputBase, ushort OutputLength, bool FailSafe)> Modules =>
            Hardware("module").Select(f => (f[7], ushort.Parse(f[1]), uint.Parse(f[2]), ushort.Parse(f[3]), uint.Parse(f[4]), ushort.Parse(f[5]), f[6] == "F"));

        public IEnumerable<(ushort Number, bool FailSafe)> DataBlocks => Hardware("db").Select(f => (ushort.Parse(f[1]), f[2] == "F"));

        public override void PowerOff()
        {
            Powered = false;
            ScanRequested.Set();
            ScanThread?.Join(TimeSpan.FromSeconds(5));
            lock (Sync)
            {
                Mode = OperatingState.NoPower;
            }
        }

        public override void RequestRunMode()
        {
            if (!Powered || Mode == OperatingState.Run) return;
            SetMode(OperatingState.Startup);
            SetMode(OperatingState.Run);
        }

        public override void RequestStopMode()
        {
            if (!Powered || Mode == OperatingState.Stop) return;
            SetMode(OperatingState.Stop);
        }

        /// <summary>
        /// Stops, clears all memory (retentive included) and asks the client to restart the runtime.
        /// </summary>
        public override void RequestMemoryReset()
        {
            SetMode(OperatingState.Stop);
            lock (Sync)
            {
                Areas.Clear();
            }
            Events.MemoryResetRequested();
        }

        public override void SetCycleTimeSetting(int cycleTimeSetting, int cycleTimeValue)
        {
            CycleTimeMs = cycleTimeSetting == (int)CycleTimeSetting.OverrideConfiguration && cycleTimeValue > 0
                ? cycleTimeValue
                : DefaultCycleTimeMs;
        }

        public override void Scan_Freeze()
        {
            lock (Sync)
            {
                IsFrozen = true;
                PendingSingleScans = 0;
            }
            Events.FreezeStateChanged(true);
        }

        public override void Scan_Unfreeze()
        {
            lock (Sync)
            {
                IsFrozen = false;
            }
            Events.FreezeStateChanged(false);
            ScanRequested.Set();
        }

        public override void Scan_RunOneCycle()
        {
            lock (Sync)
            {
                PendingSingleScans++;
            }
            ScanRequested.Set();
        }

        private void ScanLoop()
        {
            while (Powered)
            {
                bool scan;
                lock (Sync)
                {
                    scan = Mode == OperatingState.Run && (!IsFrozen || PendingSingleScans > 0);
                    if (scan && IsFrozen) PendingSingleScans--;
                }
                if (!scan)
                {
                    ScanRequested.WaitOne();
                    continue;
                }
                Interlocked.Increment(ref scanCount);
                Events.EndOfScan();
                Thread.Sleep(CycleTimeMs);
            }
        }

        private void SetMode(OperatingState mode)
        {
            lock (Sync)
            {
                Mode = mode;
            }
            Events.OperatingModeChanged((int)mode);
            var led = mode == OperatingState.Run ? LedState.PrimaryColor : mode == OperatingState.Startup ? LedState.PrimaryFlash : LedState.SecondaryColor;
            Events.LedChanged((int)LedType.RunStop, (int)led);
            ScanRequested.Set();
        }

        public override int SetInputBit(ProcessValueAddress address, byte value)
        {
            return WriteBit(RuntimeArea.Input, 0, address.ByteOffset, address.BitNumber, value != 0);
        }

        public override int SetInput(ProcessValue value)
        {
            return WriteBytes(RuntimeArea.Input, 0, value.Address.ByteOffset, ControllerOrder(value.Value));
        }

        // The API takes a value in this machine's byte order (its callers turn it so); the memory holds the controller's.
        private static byte[] ControllerOrder(byte[] value) => BitConverter.IsLittleEndian ? value.Reverse().ToArray() : value;

        /// <summary>
        /// 0 when written, -1 when the address lies outside the area.
        /// </summary>
        public override int SetTagValue(ProcessValue value)
        {
            var a = value.Address;
            ulong number = a.Area == RuntimeArea.DataBlock ? a.DataBlockNumber : 0;
            return a.IsBool
                ? WriteBit(a.Area, number, a.ByteOffset, a.BitNumber, value.Value[0] != 0)
                : WriteBytes(a.Area, number, a.ByteOffset, ControllerOrder(value.Value));
        }

        public override byte[] ReadOutput(ulong byteOffset, ulong byteCount)
        {
            return ReadBytes(RuntimeArea.Output, 0, byteOffset, byteCount);
        }

        /// <summary>
        /// The bytes from the offset on; those past the area's end read 0.
        /// </summary>
        private byte[] ReadBytes(RuntimeArea area, ulong number, ulong byteOffset, ulong byteCount)
        {
            var result = new byte[byteCount];
            lock (Sync)
            {
                var image = GetArea(area, number);
                for (ulong i = 0; i < byteCount && byteOffset + i < AreaSize; i++)
                {
                    result[i] = image[byteOffset + i];
                }
            }
            return result;
        }

        private static RuntimeArea ToRuntimeArea(ProcessArea area) => (RuntimeArea)Enum.Parse(typeof(RuntimeArea), area.ToString());

        public byte[] Read(ProcessArea area, ulong number, long bitOffset, int bitWidth)
        {
            var result = ReadBytes(ToRuntimeArea(area), number, (ulong)bitOffset / 8, (ulong)Math.Max(bitWidth / 8, 1));
            if (bitWidth == 1)
            {
                result[0] = (byte)((result[0] >> (int)(bitOffset % 8)) & 1);
            }
            return result;
        }

        public void Write(ProcessArea area, ulong number, long bitOffset, int bitWidth, byte[] value)
        {
            var runtimeArea = ToRuntimeArea(area);
            if (bitWidth == 1)
            {
                WriteBit(runtimeArea, number, (ulong)bitOffset / 8, (byte)(bitOffset % 8), value[0] != 0);
            }
            else
            {
                WriteBytes(runtimeArea, number, (ulong)bitOffset / 8, value);
            }
        }

        private int WriteBit(RuntimeArea area, ulong number, ulong byteOffset, byte bit, bool set)
        {
            if (byteOffset >= AreaSize || bit > 7) return -1;
            lock (Sync)
            {
                var image = GetArea(area, number);
                image[byteOffset] = set ? (byte)(image[byteOffset] | (1 << bit)) : (byte)(image[byteOffset] & ~(1 << bit));
            }
            return 0;
        }

        private int WriteBytes(RuntimeArea area, ulong number, ulong byteOffset, byte[] value)
        {
            if (byteOffset + (ulong)value.Length > AreaSize) return -1;
            lock (Sync)
            {
                Array.Copy(value, 0, GetArea(area, number), (long)byteOffset, value.Length);
            }
            return 0;
        }

        private byte[] GetArea(RuntimeArea area, ulong number)
        {
            var key = Tuple.Create(area, number);
            if (!Areas.TryGetValue(key, out var image))
            {
                Areas[key] = image = new byte[AreaSize];
            }
            return image;
        }

        /// <summary>
        /// Markers and data blocks are retentive: they are written to the storage folder.
        /// </summary>
        public override bool SaveRetentiveMemory()
        {
            if (string.IsNullOrEmpty(StoragePath)) return false;
            try
            {
                Directory.CreateDirectory(StoragePath);
                lock (Sync)
                {
                    using (var writer = new BinaryWriter(File.Create(Path.Combine(StoragePath, RetentiveFileName))))
                    {
                        foreach (var area in Areas.Where(a => a.Key.Item1 == RuntimeArea.Memory || a.Key.Item1 == RuntimeArea.DataBlock))
                        {
                            writer.Write((int)area.Key.Item1);
                            writer.Write(area.Key.Item2);
                            writer.Write(area.Value);
                        }
                    }
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        private void LoadRetentiveMemory()
        {
            var file = string.IsNullOrEmpty(StoragePath) ? null : Path.Combine(StoragePath, RetentiveFileName);
            if (file == null || !File.Exists(file)) return;
            lock (Sync)
            {
                using (var reader = new BinaryReader(File.OpenRead(file)))
                {
                    while (reader.BaseStream.Position < reader.BaseStream.Length)
                    {
                        var area = (RuntimeArea)reader.ReadInt32();
                        var number = reader.ReadUInt64();
                        Areas[Tuple.Create(area, number)] = reader.ReadBytes(AreaSize);
                    }
                }
            }
        }

        public override void SetIpAddress(int portId, byte[] address, bool clearBeforeSet)
        {
            Events.NetworkAddressChanged(portId + "|ip=" + (address == null ? "" : string.Join(".", address)));
        }

        // The object-model server offers this runtime's memory to the session opened in between.
        public override void PrepareForOmsConnection()
        {
            ClientSession.OfferedController = this;
        }

        public override void FinishOmsConnection()
        {
            ClientSession.OfferedController = null;
        }

        /// <summary>
        /// Hardware interrupts are processed in RUN only, and not for a pulled module or failed station.
        /// </summary>
        public override int TriggerHardwareInterrupt(ushort laddr, byte channel, byte eventType)
        {
            lock (Sync)
            {
                if (Mode != OperatingState.Run || PulledModules.Contains(laddr) || FailedStations.Contains(laddr))
                    return (int)HardwareInterruptEvent.Result.Error_General;
            }
            return (int)HardwareInterruptEvent.Result.Success;
        }

        public override int TriggerPullOrPlugModule(ushort laddr, byte eventType)
        {
            var type = (PullOrPlugModuleEvent.Type)eventType;
            if (!Enum.IsDefined(typeof(PullOrPlugModuleEvent.Type), type))
                return (int)PullOrPlugModuleEvent.Result.Error_UnsupportedEvent;
            bool changed;
            lock (Sync)
            {
                changed = type == PullOrPlugModuleEvent.Type.Pull ? PulledModules.Add(laddr) : PulledModules.Remove(laddr);
            }
            if (!changed) return (int)PullOrPlugModuleEvent.Result.Error_AlreadyInTargetState;
            UpdateDiagnosticLeds();
            return (int)PullOrPlugModuleEvent.Result.Success;
        }

        public override int TriggerRackOrStationFailure(ushort laddr, byte eventType)
        {
            var type = (RackOrStationFailureEvent.Type)eventType;
            if (!Enum.IsDefined(typeof(RackOrStationFailureEvent.Type), type))
                return (int)RackOrStationFailureEvent.Result.Error_General;
            bool changed;
            lock (Sync)
            {
                changed = type == RackOrStationFailureEvent.Type.Fail ? FailedStations.Add(laddr) : FailedStations.Remove(laddr);
            }
            if (!changed) return (int)RackOrStationFailureEvent.Result.Error_AlreadyInTargetState;
            UpdateDiagnosticLeds();
            return (int)RackOrStationFailureEvent.Result.Success;
        }

        public override int TriggerDiagnosticInterrupt(ushort laddr, DiagnosticErrorInterruptEvent.ModuleState moduleState, DiagnosticErrorInterruptEvent.Channel[] channels)
        {
            const DiagnosticErrorInterruptEvent.ModuleState all = DiagnosticErrorInterruptEvent.ModuleState.Error
                | DiagnosticErrorInterruptEvent.ModuleState.MaintenanceDemanded | DiagnosticErrorInterruptEvent.ModuleState.MaintenanceRequired;
            if ((moduleState & ~all) != 0)
                return (int)DiagnosticErrorInterruptEvent.Result.Error_InvalidModuleStatus;
            if (channels != null && channels.Any(c => !Enum.IsDefined(typeof(DiagnosticErrorInterruptEvent.Direction), c.Direction)))
                return (int)DiagnosticErrorInterruptEvent.Result.Error_General;
            lock (Sync)
            {
                if (moduleState == DiagnosticErrorInterruptEvent.ModuleState.Ok) Diagnoses.Remove(laddr);
                else Diagnoses[laddr] = moduleState;
            }
            UpdateDiagnosticLeds();
            return (int)DiagnosticErrorInterruptEvent.Result.Success;
        }

        /// <summary>
        /// ERROR flashes while a module is pulled, a station failed or a module reports an error;
        /// MAINT is lit while a module asks for maintenance.
        /// </summary>
        private void UpdateDiagnosticLeds()
        {
            bool error, maintenance;
            lock (Sync)
            {
                error = PulledModules.Count > 0 || FailedStations.Count > 0
                    || Diagnoses.Values.Any(s => (s & DiagnosticErrorInterruptEvent.ModuleState.Error) != 0);
                maintenance = Diagnoses.Values.Any(s => (s & ~DiagnosticErrorInterruptEvent.ModuleState.Error) != 0);
            }
            Events.LedChanged((int)LedType.Error, (int)(error ? LedState.PrimaryFlash : LedState.Off));
            Events.LedChanged((int)LedType.Maint, (int)(maintenance ? LedState.PrimaryColor : LedState.Off));
        }
    }
}
