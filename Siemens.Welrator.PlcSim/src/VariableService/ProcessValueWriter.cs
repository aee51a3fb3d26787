/*
 * Routes a batch of value writes to one of two targets by address. Addresses that match a known
 * tag, and peripheral inputs, go to the virtual input wires, and every other address goes to the
 * process memory writer. Both sub-batches are complete before either write starts, and the wires
 * are written first.
 */
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.VariableService.Tis.Job;
using Siemens.Welrator.PlcSim.VariableService.Vplc;

namespace Siemens.Welrator.PlcSim.VariableService
{
    public class ProcessValueWriter
    {
        private readonly VirtualInputWires InputWires;
        private readonly ProcessMemoryWriter ProcessMemoryWriter;
        private readonly Tags.TagService Tags;

        public ProcessValueWriter(ProcessMemoryWriter processMemoryWriter, Tags.TagService tags, VirtualInputWires inputWires)
        {
            this.ProcessMemoryWriter = processMemoryWriter;
            this.Tags = tags;
            this.InputWires = inputWires;
        }

        public void Write(Dictionary<Address, byte[]> modifications)
        {
            var vplcMods = new Dictionary<Address, byte[]>();
            var tisMods = new Dictionary<Address, byte[]>();

            FilterModifyRequests(modifications, vplcMods, tisMods);

            // Both writers are called even when their dictionary is empty.
            InputWires.Write(vplcMods);
            ProcessMemoryWriter.Write(tisMods);
        }

        private void FilterModifyRequests(Dictionary<Address, byte[]> modifications, Dictionary<Address, byte[]> vplcMods, Dictionary<Address, byte[]> tisMods)
        {
            foreach (var keyValuePair in modifications)
            {
                Address a = keyValuePair.Key;
                // A tag match takes precedence over the peripheral-input test; the lookup passes
                // the area, data-block number, bit offset and width, with an empty string as the
                // third ControllerArea argument.
                if (this.Tags.FindTagByAddress(new ControllerArea(a.Area, a.DataBlockNumber, ""), a.BitOffset, a.BitWidth) != null)
                {
                    vplcMods[a] = keyValuePair.Value;
                }

                else if (a.Area == BL.ObjectModel.Model.Area.Input && (a.IsPeripheral))
                {
                    vplcMods[a] = keyValuePair.Value;
                }
                else
                {
                    // An address that matches no tag and isn't a peripheral input, including a
                    // non-peripheral input, goes to process memory.
                    tisMods[a] = keyValuePair.Value;
                }
            }
        }
    }
}
