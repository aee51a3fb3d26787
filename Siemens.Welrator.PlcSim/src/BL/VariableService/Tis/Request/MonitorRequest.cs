/*
 * Builds a monitor request for all listened addresses and routes the returned result buffer back
 * to the listeners. Building the request lays out the result buffer: values start after 16
 * overhead bytes, one validity byte per address follows the values, and the total size goes into
 * the header. GetBytes stores these offsets in fields that HandleResult reuses. So GetValue must
 * run before results are handled, and the address set should stay the same in between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.BL.VariableService.Oms;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request
{
    internal class MonitorRequest
    {
        /// <summary>
        /// Bytes at the start of the result buffer that come before the first value slot.
        /// </summary>
        private const uint TisResultOverheadByteCount = 16;

        private readonly Listeners Listeners;

        private readonly MonitorAddressEncoder MonitorAddressEncoder;

        private readonly RequestHeaderEncoder RequestHeaderEncoder;

        private readonly ValidityOffsetFactory ValidityOffsetFactory = new ValidityOffsetFactory();

        private readonly ValueOffsetFactory ValueOffsetFactory = new ValueOffsetFactory();

        /// <summary>
        /// Both offset tables are set only by GetBytes and are read when results arrive.
        /// </summary>
        private ResultOffsets ValidityOffsets;

        private ResultOffsets ValueOffsets;

        internal MonitorRequest(MonitorAddressEncoder monitorAddressEncoder, RequestHeaderEncoder requestHeaderEncoder, Listeners listeners)
        {
            MonitorAddressEncoder = monitorAddressEncoder;
            RequestHeaderEncoder = requestHeaderEncoder;
            Listeners = listeners;
        }

        public Value GetValue()
        {
            Value value = new Value();
            byte[] requestBuffer = GetBytes().ToArray();
            if (value.SetValue(requestBuffer).Failed)
            {
                throw new Exception();
            }
            return value;
        }

        public void HandleResult(ServiceCBData data, Siemens.Automation.OMSPlus.Managed.Object subscriptionObject, Action finishedHandlingResult)
        {
            // A failed callback returns without calling finishedHandlingResult.
            if(data.Result.Failed)
                return;

            byte[] resultBytes = ReadResult(subscriptionObject);
            if (resultBytes != null && resultBytes.Length > 0)
            {
                foreach (Address item in Listeners.GetAddresses())
                {
                    // Addresses added after the request was built have no offset and are skipped.
                    if (ValueOffsets.Offsets.ContainsKey(item))
                    {
                        int valueOffset = (int)ValueOffsets.Offsets[item];
                        // A 1-bit value still occupies one byte; example: width 16 reads two bytes
                        // at its value offset.
                        int byteCount = (int)item.BitWidth >> 3;
                        if (byteCount == 0)
                        {
                            byteCount = 1;
                        }
                        byte[] value = resultBytes.Skip(valueOffset).Take(byteCount).ToArray();
                        int validityOffset = (int)ValidityOffsets.Offsets[item];
                        // The validity byte is passed to the listener unchanged, together with the
                        // value.
                        byte validity = resultBytes[validityOffset];
                        Listeners.SendResult(item, new MonitorResult(value, validity));
                    }
                }
            }
            finishedHandlingResult();
        }

        private IEnumerable<byte> GetBytes()
        {
            Address[] array = Listeners.GetAddresses().ToArray();
            // Example: widths 32, 8 and 1 get value offsets 16, 20 and 21, then validity offsets
            // 22, 23 and 24, so the result buffer size is 25.
            ValueOffsets = ValueOffsetFactory.Create(array, TisResultOverheadByteCount);
            ValidityOffsets = ValidityOffsetFactory.Create(array, ValueOffsets.NextBlock);
            uint resultBufferSize = ValidityOffsets.NextBlock;
            IEnumerable<byte> headerBytes = RequestHeaderEncoder.Encode(resultBufferSize);
            // The address encoding is lazy, but it reads the offset fields only after they have
            // been set above.
            IEnumerable<byte> addressBytes = EncodeRequestAddresses().SelectMany((IEnumerable<byte> b) => b);
            return headerBytes.Concat(addressBytes);
        }

        private IEnumerable<IEnumerable<byte>> EncodeRequestAddresses()
        {
            List<Address> addresses = Listeners.GetAddresses().ToList();

            // Offsets[a] throws if an address was not present when the offsets were built.
            Func<Address, IEnumerable<byte>> encodeAddress = (Address a) => MonitorAddressEncoder.Encode(a, ValueOffsets.Offsets[a], ValidityOffsets.Offsets[a]);
            // Addresses with a nonzero area value are written first. Those with area value 0
            // follow, preceded by the two-byte marker 50, 1 when there are any.
            List<Address> pea = addresses.Where((Address a) => a.Area != 0).ToList();
            yield return pea.SelectMany(encodeAddress);

            List<Address> inputs = addresses.Where((Address a) => a.Area == 0).ToList();
            if (inputs.Count > 0)
            {
                yield return new byte[2]
                {
                    50,
                    1
                };
            }
            yield return inputs.SelectMany(encodeAddress);
        }

        private byte[] ReadResult(Siemens.Automation.OMSPlus.Managed.Object subscriptionObject)
        {
            using (Siemens.Automation.OMSPlus.Managed.Subscription subscription = new Siemens.Automation.OMSPlus.Managed.Subscription())
            {
                subscription.SetObject(subscriptionObject);
                // The subscription wrapper is disposed after the bytes are read.
                return subscription.GetResultBytes();
            }
        }
    }
}
