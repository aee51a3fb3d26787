/*
 * Byte-valued address kinds, Bit and Byte, declared as flags.
 */
using System;
namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding {
	[Flags]
	internal enum SmallAddressType: byte {
		Bit = 0x60,
		Byte = 0x80,
	}
}
