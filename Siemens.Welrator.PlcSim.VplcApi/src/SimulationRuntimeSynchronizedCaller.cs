/*
 * Wraps one SimulationRuntime so that access is serialized: each override takes the same
 * per-instance lock, forwards the call with its arguments unchanged and returns the wrapped
 * result. Calls from different threads therefore run one at a time, and a long call such as
 * PowerOn blocks every other call on this wrapper until it returns. The lock belongs to the
 * wrapper, so code that reaches the wrapped runtime directly or through a second wrapper is not
 * excluded.
 */
using Siemens.Welrator.PlcSim.VplcApi.Types;
using System;

namespace Siemens.Welrator.PlcSim.VplcApi
{
    // The application will start one runtime per power-on operation. Those runtimes do not share any
    // state with each other, but the object instances are held in one place for the process 'lifetime'.
    // This 'Class' adds synchronization to one runtime instance.
    internal class SimulationRuntimeSynchronizedCaller : SimulationRuntime
    {
        /// <summary>
        /// Wrapped instance, not checked for null, so a null runtime fails at the first forwarded
        /// call.
        /// </summary>
        private readonly SimulationRuntime Runtime;
        /// <summary>
        /// A private lock object, so outside code cannot take the same lock. Monitor locks are
        /// reentrant, so a nested call made on the same thread while holding it does not block.
        /// </summary>
        private readonly object CallSynchronizer = new object();

        public SimulationRuntimeSynchronizedCaller(SimulationRuntime runtime)
        {
            Runtime = runtime;
        }

        public override bool SaveRetentiveMemory()
        {
            lock (CallSynchronizer)
            {
                // The result is read while the lock is held, and the lock is released on return or
                // on an exception.
                return Runtime.SaveRetentiveMemory();
            }
        }

        public override Int32 SetInputBit(ProcessValueAddress address, Byte value)
        {
            lock (CallSynchronizer)
            {
                return Runtime.SetInputBit(address, value);
            }
        }
        public override Int32 SetInput(ProcessValue value)
        {
            lock (CallSynchronizer)
            {
                return Runtime.SetInput(value);
            }
        }

        public override Int32 SetTagValue(ProcessValue value)
        {
            lock (CallSynchronizer)
            {
                return Runtime.SetTagValue(value);
            }
        }

        public override byte[] ReadOutput(UInt64 byteOffset, UInt64 byteCount)
        {
            lock (CallSynchronizer)
            {
                return Runtime.ReadOutput(byteOffset, byteCount);
            }
        }

        public override void SetIpAddress(int portId, byte[] address, bool clearBeforeSet)
        {
            lock (CallSynchronizer)
            {
                Runtime.SetIpAddress(portId, address, clearBeforeSet);
            }
        }
        public override void RequestRunMode()
        {
            lock (CallSynchronizer)
            {
                Runtime.RequestRunMode();
            }
        }
        public override void RequestStopMode()
        {
            lock (CallSynchronizer)
            {
                Runtime.RequestStopMode();
            }
        }
        public override void RequestMemoryReset()
        {
            lock (CallSynchronizer)
            {
                Runtime.RequestMemoryReset();
            }
        }
        public override void SetCycleTimeSetting(int cycleTimeSetting, int cycleTimeValue)
        {
            lock (CallSynchronizer)
            {
                Runtime.SetCycleTimeSetting(cycleTimeSetting, cycleTimeValue);
            }
        }
        public override void PowerOn(string storagePath)
        {
            lock (CallSynchronizer)
            {
                // No other call through this wrapper runs while the power-on is in progress.
                Runtime.PowerOn(storagePath);
            }
        }
        public override void PowerOff()
        {
            lock (CallSynchronizer)
            {
                Runtime.PowerOff();
            }
        }

        public override void PrepareForOmsConnection()
        {
            // These lock statements without braces behave the same as the braced ones above.
            lock (CallSynchronizer)
                Runtime.PrepareForOmsConnection();
        }
        public override void FinishOmsConnection()
        {
            lock (CallSynchronizer)
                Runtime.FinishOmsConnection();
        }

        public override void Scan_Freeze()
        {
            lock (CallSynchronizer)
                Runtime.Scan_Freeze();
        }

        public override void Scan_RunOneCycle()
        {
            lock (CallSynchronizer)
                Runtime.Scan_RunOneCycle();
        }

        public override void Scan_Unfreeze()
        {
            lock (CallSynchronizer)
                Runtime.Scan_Unfreeze();
        }

        public override int TriggerHardwareInterrupt(ushort laddr, byte channel, byte eventType)
        {
            lock (CallSynchronizer)
                return Runtime.TriggerHardwareInterrupt(laddr, channel, eventType);
        }

        public override int TriggerPullOrPlugModule(ushort laddr, byte eventType)
        {
            lock (CallSynchronizer)
                return Runtime.TriggerPullOrPlugModule(laddr, eventType);
        }

        public override int TriggerRackOrStationFailure(ushort laddr, byte eventType)
        {
            lock (CallSynchronizer)
                return Runtime.TriggerRackOrStationFailure(laddr, eventType);
        }
        /// <summary>
        /// The lock covers only the call; this wrapper passes the channels array on without copying
        /// it.
        /// </summary>
        public override int TriggerDiagnosticInterrupt(ushort laddr, DiagnosticErrorInterruptEvent.ModuleState moduleState, DiagnosticErrorInterruptEvent.Channel[] channels)
        {
            lock (CallSynchronizer)
                return Runtime.TriggerDiagnosticInterrupt(laddr, moduleState, channels);
        }
    }
}
