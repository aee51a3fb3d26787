/*
 * CPU operating states with explicit, non-contiguous values; 2, 5 and 7 are unassigned, so casting
 * a raw int, such as the one OperatingModeChanged carries, can give an unnamed value.
 */
namespace Siemens.Welrator.PlcSim.VplcApi.Types
{
    public enum OperatingState
    {
        NotSupported = 0,
        StopFwUpdate = 1,
        StopSelfInitialization = 3,
        Stop = 4,
        Startup = 6,
        Run = 8,
        RunRedundant = 9,
        Halt = 10,
        LinkUp = 11,
        Update = 12,
        Defective = 13,
        ErrorSearch = 14,
        NoPower = 15,
        CiR = 16,
        STOPwithoutODIS = 17,
        RunODIS = 18
    }
}
