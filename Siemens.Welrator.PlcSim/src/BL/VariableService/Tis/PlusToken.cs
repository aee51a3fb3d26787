/*
 * Byte tokens for job buffers. Several share a value, such as ModifyValue and
 * ImmediateLongValueForTis at 0x06.
 */
namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis {
	internal enum PlusToken: byte {
		SingleShot = 0x01,
		TriggerBuffer = 0x10,
		TriggerEvent = 0x31,
		DataAddressToken = 0x04,
		OperandToken = 0x05,
		JobType = 0x32,
		JobType15 = 0x36,

		TisRequest = 0x40,
		MonitorResultValidity = 0x84,

		ModifyValue = 0x06,
		ModifyValueSize = 32,
		ImmediateLongValueForTis = 0x06,

		Monitor = 0x80,
		ModifyResultValidity = 0x8C
	}
}
