/*
 * Result codes of TriggerHardwareInterrupt; 0 is success and any other value an error.
 */
namespace Siemens.Welrator.PlcSim.VplcApi.Types
{
    public static class HardwareInterruptEvent
    {
        public enum Result
        {
            Success = 0,
            Error_General = 1,
            Error_UnknownLaddr = 2,
            Error_UnsupportedEvent = 3,
        }
    }
}
