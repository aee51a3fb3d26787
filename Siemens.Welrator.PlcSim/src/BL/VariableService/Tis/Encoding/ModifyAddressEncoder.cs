/*
 * Builds the byte sequence that addresses a modify (write) request: a validity result offset, the
 * encoded data address, then the value to write behind its leading marker byte.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
    internal class ModifyAddressEncoder
    {
        private readonly DataAddressEncoder DataAddressEncoder;
        private readonly ModifyValueEncoder ModifyValueEncoder;

        internal ModifyAddressEncoder(DataAddressEncoder dataAddressEncoder, ModifyValueEncoder modifyValueEncoder)
        {
            DataAddressEncoder = dataAddressEncoder;
            ModifyValueEncoder = modifyValueEncoder;
        }

        /// <summary>
        /// The parts are concatenated lazily in this fixed order; reordering the Concat calls
        /// changes the encoded request.
        /// </summary>
        internal IEnumerable<byte> Encode(Address address, uint resultValidityOffset, byte[] value)
        {
            var offsetRelevant = EncodeValidityOffset(resultValidityOffset);
            var dataAddress = DataAddressEncoder.Encode(address);
            var modifyValue = ModifyValueEncoder.Encode(value);
            return offsetRelevant.Concat(dataAddress).Concat(modifyValue);
        }

        private IEnumerable<byte> EncodeValidityOffset(uint resultValidityOffset)
        {
            // Uses the tag 140, unlike the monitor encoder, which uses 128 and 132 for its two
            // offsets.
            return Mc7ValueEncoder.Encode(140, resultValidityOffset);
        }
    }
}
