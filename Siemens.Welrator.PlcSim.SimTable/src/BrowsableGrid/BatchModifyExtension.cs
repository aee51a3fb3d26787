/*
 * Adds an extension that treats a modify entry as valid when it has no invalid input text.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.BrowsableGrid
{
    public static class BatchModifyExtension
    {
        public static bool IsValid(this IModify modify)
        {
            return modify.InvalidInput.Length == 0;
        }
    }
}
