using System.Linq;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Model = Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.VariableService.Failsafe
{
    /// <summary>
    /// Failsafe address lookup.
    /// </summary>
    [UsedImplicitly]
    public class FailsafeAddressCheck
    {
        private readonly HardwareObjects HwInfo;
        private readonly RuntimeFailsafeDataBlocks DBs;

        /// <summary>
        /// Initializes a new instance of the <see cref="FailsafeAddressCheck"/> class.
        /// </summary>
        /// <param name="hwInfo">Hardware object instance.</param>
        /// <param name="dBs">Runtime failsafe datablock instance.</param>
        public FailsafeAddressCheck(HardwareObjects hwInfo, RuntimeFailsafeDataBlocks dBs)
        {
            HwInfo = hwInfo;
            DBs = dBs;
            this.RegisterSingleton();
        }

        /// <summary>
        /// Tells if the address is failsafe.
        /// </summary>
        /// <param name="address">Address to check.</param>
        /// <returns>True if the address is failsafe, otherwise false.</returns>
        public bool IsFailsafe(BL.VariableService.Address address)
        {
            // Null and invalid addresses are never failsafe.
            if (address == null)
            {
                return false;
            }

            if (!address.AddressIsValid)
            {
                return false;
            }

            // Data block addresses are decided by block number alone; offset and width play no
            // part.
            if (address.Area == Model.Area.DataBlock)
            {
                return DBs.IsFailsafeDataBlock(address.DataBlockNumber);
            }

            // BitOffset counts bits while module ranges are in bytes. Example: bit offset 83 is
            // byte 10.
            var byteOffset = address.BitOffset / 8;

            switch (address.Area)
            {
                case Model.Area.Input:
                    return IsFailsafe(byteOffset, module => module.IBase, module => module.IMax);

                case Model.Area.Output:
                    return IsFailsafe(byteOffset, module => module.QBase, module => module.QMax);

                // Markers, timers, counters and any other area are never failsafe.
                default:
                    return false;
            }
        }

        private bool IsFailsafe(long byteOffset, System.Func<IoModule, uint> getBase, System.Func<IoModule, uint> getMax)
        {
            // Base is inclusive and max exclusive: a module with base 10 and max 14 covers bytes
            // 10 to 13. Only the start byte is tested, not the width.
            return HwInfo.FModules.Any(module => byteOffset >= getBase(module) && byteOffset < getMax(module));
        }
    }
}
