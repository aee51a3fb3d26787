/*
 * Abstract contract for one simulated runtime, covering power, operating-mode requests, process
 * input and output, IP settings, scan control and interrupt triggering.
 * SimulationRuntimeSynchronizedCaller implements it by forwarding every member to another instance
 * under a lock, so any implementation can be wrapped without being changed. The Int32 results of
 * the setters and triggers come from the implementation; this contract does not interpret them.
 */
using Siemens.Welrator.PlcSim.VplcApi.Types;
using System;

namespace Siemens.Welrator.PlcSim.VplcApi
{
    public abstract class SimulationRuntime
    {
        protected SimulationRuntime()
        {
        }

        public abstract Boolean SaveRetentiveMemory();

        public abstract Int32 SetInputBit(ProcessValueAddress address, Byte value);

        public abstract Int32 SetInput(ProcessValue value);

        public abstract Int32 SetTagValue(ProcessValue value);

        /// <summary>
        /// Offset and count are unsigned 64-bit values, so a negative range cannot be passed.
        /// </summary>
        public abstract Byte[] ReadOutput(UInt64 byteOffset, UInt64 byteCount);
        public abstract void SetIpAddress(Int32 portId, Byte[] address, Boolean clearBeforeSet);
        public abstract void RequestRunMode();
        public abstract void RequestStopMode();
        public abstract void RequestMemoryReset();
        public abstract void SetCycleTimeSetting(Int32 cycleTimeSetting, Int32 cycleTimeValue);
        /// <summary>
        /// Takes only a storage path, unlike the controller's service call, which also takes a
        /// family.
        /// </summary>
        public abstract void PowerOn(String storagePath);
        public abstract void PowerOff();
        public abstract void PrepareForOmsConnection();
        public abstract void FinishOmsConnection();
        public abstract void Scan_Freeze();
        public abstract void Scan_RunOneCycle();
        public abstract void Scan_Unfreeze();

        /// <summary>
        /// Trigger arguments arrive as raw bytes and a logical address; their meaning is left to
        /// the implementation.
        /// </summary>
        public abstract int TriggerHardwareInterrupt(UInt16 laddr, byte channel, byte eventType);
        public abstract int TriggerPullOrPlugModule(UInt16 laddr, byte eventType);
        public abstract int TriggerRackOrStationFailure(UInt16 laddr, byte eventType);
        public abstract int TriggerDiagnosticInterrupt(ushort laddr, DiagnosticErrorInterruptEvent.ModuleState moduleState, DiagnosticErrorInterruptEvent.Channel[] channels);
    }
}
