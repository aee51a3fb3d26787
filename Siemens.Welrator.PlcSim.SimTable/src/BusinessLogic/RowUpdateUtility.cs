/*
 * Refreshes a row's address after tags may have changed. The row's tag is looked up again. If that
 * gives a valid address and tag, or the row is in an optimized data block, the lookup result is
 * used. Otherwise the old address is turned into text and parsed again, so the row keeps its
 * location.
 */
using System.ComponentModel;
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VariableService;

namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    public class RowUpdateUtility
    {
        private readonly AddressAndTagParser AddressAndTagParser;
        private readonly AddressTypeConverter AddressConverter;

        public RowUpdateUtility(AddressAndTagParser addressAndTagParser, AddressTypeConverter addressConverter)
        {
            UnitySingletonExtension.RegisterSingleton(this);

            AddressAndTagParser = addressAndTagParser;
            AddressConverter = addressConverter;
        }

        public IAddress GetNewAddressWithValidation(IAddress oldAddress)
        {
            var newAddress = AddressAndTagParser.GetAddressByTagName(oldAddress.Tag);
            var newAddressAndTagAreValid = newAddress.AddressIsValid && newAddress.TagIsValid;

            // The peripheral flag carries over only into input or output areas; in any other area
            // it is cleared.
            newAddress.IsPeripheral = oldAddress.IsPeripheral && (newAddress.Area == Area.Input || newAddress.Area == Area.Output);

            // Rows in optimized data blocks take the lookup result even when it is invalid,
            // without the fallback below.
            if (newAddressAndTagAreValid || oldAddress.IsOptimizedDb())
            {
                return newAddress;
            }

            return GetTagAtAddress(oldAddress);
        }

        private IAddress GetTagAtAddress(IAddress oldAddress)
        {
            var addressStr = AddressConverter.ConvertToString(oldAddress);
            // If the old address has no text form, it is returned unchanged.
            if (!addressStr.Exists())
            {
                return oldAddress;
            }

            return AddressAndTagParser.GetAddress(addressStr, AddressAndTagParser.ExpectedInputType.Address);
        }
    }
}
