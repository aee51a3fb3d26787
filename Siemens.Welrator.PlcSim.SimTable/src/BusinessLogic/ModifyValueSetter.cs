/*
 * Writes a raw byte value to a process address on a thread-pool thread. For a non-peripheral input
 * address, the request also carries the matching peripheral address.
 */
using System.Collections.Generic;
using System.Threading;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VariableService;

namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    public class ModifyValueSetter
    {
        private readonly ProcessValueWriter Writer;

        public ModifyValueSetter(ProcessValueWriter writer)
        {
            UnitySingletonExtension.RegisterSingleton(this);
            Writer = writer;
        }

        public void SetValue(Address address, byte[] value)
        {
            var writeRequest = new Dictionary<Address, byte[]> { { address, value } };

            // The peripheral address uses the same area, bit offset and width, so both views of
            // the input get the same bytes.
            if (address.Area == Area.Input && !address.IsPeripheral)
            {
                var peripheralAddress = new Address(address.Area, address.BitOffset, address.BitWidth, true, 0, default(DataBlockArea));
                writeRequest.Add(peripheralAddress, value);
            }

            // SetValue returns before the write is done.
            ThreadPool.QueueUserWorkItem(_ => { Writer.Write(writeRequest); });
        }
    }
}
