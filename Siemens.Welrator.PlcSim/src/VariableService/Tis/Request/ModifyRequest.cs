/*
 * Turns addresses and their values into one OMS value holding a modify request: a header carrying
 * the result length, followed by each address encoded with its value and result offset. GetBytes
 * computes the offsets before the addresses are encoded, because encoding reads them.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request;

namespace Siemens.Welrator.PlcSim.VariableService.Tis.Request
{
    class ModifyRequest
    {
        const uint TisResultOverheadByteCount = 16;
        readonly ModifyAddressEncoder ModifyAddressEncoder;
        readonly RequestHeaderEncoder RequestHeaderEncoder;
        readonly ValidityOffsetFactory ValidityOffsetFactory = new ValidityOffsetFactory();
        readonly Dictionary<Address, byte[]> Values;
        ResultOffsets ValidityOffsets;

        internal ModifyRequest(ModifyAddressEncoder modifyAddressEncoder, RequestHeaderEncoder requestHeaderEncoder, Dictionary<Address, byte[]> modifyValues)
        {
            ModifyAddressEncoder = modifyAddressEncoder;
            RequestHeaderEncoder = requestHeaderEncoder;
            Values = modifyValues;
        }

        public Value GetValue()
        {
            var value = new Value();
            var bytes = GetBytes().ToArray();
            var error = value.SetValue(bytes);
            if (error.Failed)
                throw new OmsException(error);
            return value;
        }

        IEnumerable<byte> GetBytes()
        {
            ValidityOffsets = ValidityOffsetFactory.Create(Values.Keys, TisResultOverheadByteCount);
            var length = ValidityOffsets.NextBlock;

            // workaround for an oms value divide by 4 problem
            var rest = length % 4;
            // Pads the length up to a multiple of 4. A length of 18 gives rest 2 and padding 2, so
            // 20. A length of 20 gives padding 4, which is not added.
            var padding = 4 - rest;
            if (padding < 4)
                length += padding;

            var header = RequestHeaderEncoder.Encode(length);
            var addresses = EncodeRequestAddresses();
            return header.Concat(addresses);
        }

        /// <summary>
        /// Reads the offsets stored by GetBytes, so it must run after them. Keys are encoded in
        /// dictionary enumeration order.
        /// </summary>
        IEnumerable<byte> EncodeRequestAddresses() =>
            Values.Keys.SelectMany(a => ModifyAddressEncoder.Encode(a, ValidityOffsets.Offsets[a], Values[a]), (a, b) => b);
    }
}
