using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BL.VariableService
{
    /// <summary>
    /// Extensions class for the IAddress interface
    /// </summary>
    public static class IAddressExtension
    {
        /// <summary>
        /// performs a deep copy of all the public properties of the source address into the target address
        /// </summary>
        /// <param name="target">Target IAddress instance</param>
        /// <param name="source">Source IAddress instance</param>
        public static void CopyFrom(this IAddress target, IAddress source)
        {
            target.AddressIsValid = source.AddressIsValid;
            // User input and tag keep at most their first 127 characters. A null AddressUserInput
            // or Tag on the source throws.
            target.AddressUserInput = source.AddressUserInput.Length > 127 ? source.AddressUserInput.Remove(127) : source.AddressUserInput;
            target.Area = source.Area;
            target.BitOffset = source.BitOffset;
            target.Tag = source.Tag.Length > 127 ? source.Tag.Remove(127) : source.Tag;
            target.TagIsValid = source.TagIsValid;
            target.IsPeripheral = source.IsPeripheral;
            target.DataBlockNumber = source.DataBlockNumber;
            target.DataBlockArea = source.DataBlockArea;

            // Copy IsPeripheral false if address not valid because we can not copy only valid
            // addresses typed by the user and we can't check only peripheral addresses that were typed by the user because
            // of type conversions for arrays and strings when e.g. selecting "array of byte".
            if (!source.AddressIsValid)
            {
                target.IsPeripheral = false;
            }

            target.BitWidth = source.BitWidth;
        }
    }
}
