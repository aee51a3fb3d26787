/*
 * Four data block section kinds, implicitly numbered 0 to 3.
 */
namespace Siemens.Welrator.PlcSim.VplcApi.Types
{
    public enum DataBlockSection
    {
        Classic,
        Retentive,
        Volatile,
        Unused
    }
}
