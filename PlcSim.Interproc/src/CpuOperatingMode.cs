using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace PlcSim.Interproc
{
    /// <summary>
    /// The runtime's operating state as the views show it; the compact view casts the runtime's
    /// int to this type, so the values are those of OperatingState.
    /// </summary>
    public enum CpuOperatingMode
    {
        CPU_OPERATING_MODE_NOT_SUPPORTED = (int)OperatingState.NotSupported,
        CPU_OPERATING_MODE_STOP = (int)OperatingState.Stop,
        CPU_OPERATING_MODE_STARTUP = (int)OperatingState.Startup,
        CPU_OPERATING_MODE_RUN = (int)OperatingState.Run,
        CPU_OPERATING_MODE_HALT = (int)OperatingState.Halt,
        CPU_OPERATING_MODE_ERROR = (int)OperatingState.Defective
    }

    public static class CpuOperatingModeExtensions
    {
        /// <summary>
        /// Halt (held at a breakpoint) counts as running: the CPU has not been stopped.
        /// </summary>
        public static bool IsRunning(this CpuOperatingMode mode)
        {
            return mode == CpuOperatingMode.CPU_OPERATING_MODE_RUN || mode == CpuOperatingMode.CPU_OPERATING_MODE_HALT;
        }
    }
}
