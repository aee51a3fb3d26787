/*
 * Selects which of the three LEDs an LedChanged notification refers to.
 */
namespace Siemens.Welrator.PlcSim.VplcApi.Types
{
    public enum LedType
    {
        RunStop,
        Maint,
        Error
    }
}
