/*
 * Builds the byte sequence that addresses a monitor (read) request: the result value offset, the
 * result validity offset, then the encoded data address.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
    internal class MonitorAddressEncoder
    {
        private readonly DataAddressEncoder DataAddressEncoder;

        internal MonitorAddressEncoder(DataAddressEncoder dataAddressEncoder)
        {
            DataAddressEncoder = dataAddressEncoder;
        }

        internal IEnumerable<byte> Encode(Address address, uint resultValueOffset, uint resultValidityOffset)
        {
            var valueRelevant = EncodeValueOffset(resultValueOffset);
            var offsetRelevant = EncodeValidityOffset(resultValidityOffset);
            var dataAddress = DataAddressEncoder.Encode(address);
            // The order is value offset, validity offset, then address; the sequences are lazy, so
            // nothing is encoded until the result is enumerated.
            return valueRelevant.Concat(offsetRelevant).Concat(dataAddress);
        }

        private IEnumerable<byte> EncodeValidityOffset(uint resultValidityOffset)
        {
            // Tag 132 marks the validity offset and tag 128 below marks the value offset, so the
            // two uint arguments must not be swapped.
            return Mc7ValueEncoder.Encode(132, resultValidityOffset);
        }

        private IEnumerable<byte> EncodeValueOffset(uint resultValueOffset)
        {
            return Mc7ValueEncoder.Encode(128, resultValueOffset);
        }
    }
}
