/*
 * Converts raw bytes to formatted text by bit width, converts values back for an address, and maps
 * Address to IAddress.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;

namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;

public interface IValueConverter
{
	string ConvertTo(byte[] value, long bitWidth, Format format);

	object ConvertFrom(object value, IAddress address, Format format);

	IAddress ToIAddress(Address address);
}
