using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;

namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
	public class AddressCalculator
	{
		private readonly IPropertyAdapter PropertyAdapter;

		public AddressCalculator(IPropertyAdapter addressAdapter)
		{
			PropertyAdapter = addressAdapter;
		}

		/// <summary>
		/// An invalid base gives null.
		/// </summary>
		public IAddress NextAddress(IAddress baseAddress)
		{
			if (baseAddress.AddressIsValid == false)
			{
				return null;
			}

			// as the type converter parses the input string with most detail and precision, a string is passed to create a new address
			Address newAdr = new Address(baseAddress.Area,
				baseAddress.BitOffset,
				baseAddress.BitWidth, baseAddress.IsPeripheral, baseAddress.DataBlockNumber, baseAddress.DataBlockArea);
			var tempAddress = new ConcreteAddress(newAdr, "", true, "", true);
			// Steps one element past the base. For example, a 16-bit value at bit offset 32 gives
			// bit offset 48.
			newAdr.BitOffset = newAdr.BitOffset + baseAddress.BitWidth;
			// The address is rendered through the adapter's converter and stored as its user input
			// text.
			var addressString = PropertyAdapter.TypeConverter.ConvertToString(tempAddress);
			tempAddress.AddressUserInput = addressString;
			return tempAddress;
		}
	}
}
