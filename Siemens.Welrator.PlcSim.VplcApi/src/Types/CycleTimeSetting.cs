/*
 * SetCycleTimeSetting in the service contract takes its mode as an int, not as this enum.
 */
namespace Siemens.Welrator.PlcSim.VplcApi.Types
{
    public enum CycleTimeSetting
    {
        EnforceConfiguration,
        IgnoreConfiguration,
        OverrideConfiguration
    }
}
