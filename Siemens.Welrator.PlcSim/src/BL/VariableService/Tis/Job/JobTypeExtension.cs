/*
 * Converts a job type to the byte written into trigger requests.
 */
namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Job
{
    internal static class JobTypeExtension
    {
        internal static byte AsByte(this PlusJobType j)
        {
            return (byte)j;
        }
    }
}
