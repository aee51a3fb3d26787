/*
 * Holds the runtime's notifications as public delegate fields rather than events. Each starts as
 * an empty lambda, so invoking one never meets null even with no subscriber; += adds handlers, but
 * a plain assignment from any code replaces all of them.
 */
using System;

namespace Siemens.Welrator.PlcSim.VplcApi
{
    public class SimulationRuntimeEvents
    {
        public Action ConfigurationChanged = () => { };
        public Action EndOfScan = () => { };
        public Action<Boolean> FactoryResetRequested = (retainIp) => { };
        public Action HardwareChanging = () => { };
        public Action<Int32, Int32> LedChanged = (led, state) => { };
        public Action MemoryResetRequested = () => { };
        public Action<String> NameChanged = (s) => { };
        public Action<String> NetworkAddressChanged = (s) => { };
        /// <summary>
        /// Reports a raw integer that CurrentOperatingMode casts to OperatingState.
        /// </summary>
        public Action<Int32> OperatingModeChanged = (mode) => { };
        public Action<String, Boolean> ProductChanged = (product, isFailsafe) => { };
        public Action SoftwareChanging = () => { };
        public Action<Boolean> FreezeStateChanged = (isFrozen) => { };
        public Action FailedToReadPlcMasterSecret = () => { };
    }
}
