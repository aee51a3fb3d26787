using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.Common.Helpers;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.BL.Common.Sequence
{
    public static class SequenceRowExtension
    {
        /// <summary>
        /// A step row (set to value / frequency) is empty while it has neither an address nor a tag entered; start and
        /// end rows never are.
        /// </summary>
        public static bool IsEmpty(this ICoreObject row)
        {
            var address = row.GetAttributes<IAddress>();
            return row.GetAttributes<ISequenceRow>().Action.IsJobRow()
                && (address == null || string.IsNullOrEmpty(address.AddressUserInput) && string.IsNullOrEmpty(address.Tag));
        }
    }
}
