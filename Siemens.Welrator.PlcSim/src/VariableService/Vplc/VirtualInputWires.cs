/*
 * Writes input values directly into the virtual controller and then reports the same values as
 * modified. Each address becomes a process value address holding its byte and bit position and the
 * full name of the tag found there. The endianness of the value bytes is fixed before the write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Util;
using Siemens.Welrator.PlcSim.VariableService.Tags;
using Siemens.Welrator.PlcSim.VariableService.Implementation;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;

namespace Siemens.Welrator.PlcSim.VariableService.Vplc
{
    using VplcApi = Siemens.Welrator.PlcSim.VplcApi.Types;

    public class VirtualInputWires
    {
        private readonly ModificationEventSource ModificationEventSource;
        private readonly TagService Tags;
        private readonly PeripheralIo Vplc;
        public VirtualInputWires(ModificationEventSource modificationEventSource, TagService tags, PeripheralIo vplc)
        {
            ModificationEventSource = modificationEventSource;
            Tags = tags;
            Vplc = vplc;
        }

        VplcApi.ProcessValue ConvertToProcessValue(KeyValuePair<Address, byte[]> kvp)
        {
            var processValueAddress = Convert(kvp.Key);
            var processValue = new VplcApi.ProcessValue()
            {
                Address = processValueAddress,
                Value = kvp.Value
            };
            processValue.FixEndianness();
            return processValue;
        }

        /// <summary>
        /// An empty dictionary returns at once, with no write and no notification. When Vplc is
        /// null the write is skipped, but listeners are still notified with the unconverted values.
        /// </summary>
        public void Write(Dictionary<Address, byte[]> values)
        {
            if (values.Count == 0)
            {
                return ;
            }

            var processValues = values.Select(ConvertToProcessValue).ToArray();
            Vplc?.ImmediateWriteI(processValues);
            ModificationEventSource.Notify(values);
        }

        #region Part of removed class PeripheralWrite

        /// <summary>
        /// The bit offset splits into a byte and a bit: offset 19 gives byte 2, bit 3. Only a width
        /// of 1 is flagged as a boolean.
        /// </summary>
        private VplcApi.ProcessValueAddress Convert(Address address)
        {
            return new VplcApi.ProcessValueAddress()
            {
                Area = address.Area.AsRuntimeArea(),
                DataBlockNumber = (ulong)address.DataBlockNumber,
                DataBlockSection = address.DataBlockArea.AsSection(),
                ByteOffset = (ulong)(address.BitOffset / 8),
                IsBool = address.BitWidth == 1,
                BitNumber = (byte)(address.BitOffset % 8),
                IsPeripheral = address.IsPeripheral,
                TagNameUtf8 = System.Text.Encoding.UTF8.GetBytes(GetTagName(address))
            };
        }

        /// <summary>
        /// Looks the tag up by area, data block number, bit offset and width. If no tag matches,
        /// the name is an empty string.
        /// </summary>
        private string GetTagName(Address address)
        {
            return Tags
                .FindTagByAddress(new ControllerArea(address.Area, address.DataBlockNumber, ""), address.BitOffset, address.BitWidth)
                ?.GetFullName() ?? "";
        }

        #endregion
    }
}
