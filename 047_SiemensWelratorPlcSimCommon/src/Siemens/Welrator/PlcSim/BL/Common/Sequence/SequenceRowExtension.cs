using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.BL.Common.Sequence
{
    public static class SequenceRowExtension
    {
        /// <summary>
        /// A row is empty while it has neither an address nor a tag entered.
        /// </summary>
        public static bool IsEmpty(this ICoreObject row)
        {
            var address = row.GetAttributes<IAddress>();
            return address == null || string.IsNullOrEmpty(address.AddressUserInput) && string.IsNullOrEmpty(address.Tag);
        }
    }
}
