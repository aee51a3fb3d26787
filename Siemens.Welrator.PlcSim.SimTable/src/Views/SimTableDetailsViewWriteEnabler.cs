/*
 * Decides whether a details-view value may be written: never for peripheral outputs, always for
 * memory, and otherwise only when memOpsAllowed is true.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.SimTable.Views
{
    public class SimTableDetailsViewWriteEnabler
    {
        public bool ShouldModificationBeEnabled(bool memOpsAllowed, Area area, bool isPeripheral)
        {
            var memoryOperationsEnabled = memOpsAllowed;
            const Area outputs = Area.Output;
            if (area == outputs && isPeripheral)
                return false;

            return area == Area.Memory || memoryOperationsEnabled;
        }
    }
}
