/*
 * Resizes each value to the byte size of its address, then assembles the encoder chain and the
 * modify header that ModifyRequest uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Job;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request;

namespace Siemens.Welrator.PlcSim.VariableService.Tis.Request
{
    public class ModifyRequestFactory
    {
        internal ModifyRequest Create(Dictionary<Address, byte[]> modifyValues)
        {
            // Iterates a ToList copy because the loop writes back into the same dictionary, which
            // belongs to the caller.
            foreach (var entry in modifyValues.ToList())
            {
                var address = entry.Key;
                var values = entry.Value;
                // The size is whole bytes of the bit width, at least 1: width 16 gives 2 and width
                // 1 gives 1. Longer values keep their first bytes. Shorter ones are right-aligned
                // behind leading zeros, so the single byte 0x07 at width 16 becomes 0x00 0x07.
                var minimalSize = Math.Max(address.BitWidth / 8, 1);
                var truncated = values.Length > minimalSize ? values.Take((int)minimalSize).ToArray() : values;

                var missing = minimalSize - truncated.Length;
                var complete = new byte[minimalSize];
                truncated.CopyTo(complete, missing);
                modifyValues[address] = complete;
            }

            ModifyAddressEncoder modifyAddressEncoder = new ModifyAddressEncoder(
                new DataAddressEncoder(
                    new Mc7AddressEncoder(
                        new Mc7SmallAddressEncoder(),
                        new Mc7DataBlockAddressEncoder(),
                        new Mc7TimerCounterAddressEncoder(
                            new Mc7ImmediateEncoder()
                        )
                    )
                ),
                new ModifyValueEncoder(
                    new ImmediateLongTisEncoder()
                )
            );
            var requestHeaderEncoder = new RequestHeaderEncoder(PlusJobType.Modify);
            return new ModifyRequest(modifyAddressEncoder, requestHeaderEncoder, modifyValues);
        }
    }
}
