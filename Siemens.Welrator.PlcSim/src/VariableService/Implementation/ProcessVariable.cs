/*
 * Holds the latest raw bytes for one process address and passes each change to its listeners,
 * subscribing to a data source only while at least one listener is attached. SetAddress must be
 * called first; it fixes the address and seeds a zeroed value. The first handler added to Changed
 * subscribes UpdateValue either to the virtual output wires, for peripheral outputs, or to the
 * process memory reader, for every other address. Removing the last handler unsubscribes again,
 * and UpdateValue stores each monitor result before forwarding it.
 */
using System;
using System.Linq;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BL.VariableService.Vplc;
using Siemens.Welrator.PlcSim.VariableService.Tis.Job;

namespace Siemens.Welrator.PlcSim.VariableService.Implementation
{
    internal class ProcessVariable
    {
        private readonly ProcessMemoryReader ProcessMemoryReader;
        private readonly VirtualOutputWires VirtualOutputWires;
        private Address Address;
        private Action<byte[]> Changed_;
        private bool Subscribed;

        public ProcessVariable(
            ProcessMemoryReader processMemoryReader,
            VirtualOutputWires virtualOutputWires)
        {
            this.ProcessMemoryReader = processMemoryReader;
            this.VirtualOutputWires = virtualOutputWires;
        }

        public byte[] CurrentValue { get; private set; }

        public bool HasListeners => this.Changed_ != null;

        public void SetAddress(Address address)
        {
            if (this.Address != null)
                throw new InvalidOperationException("Address may only be set once.");

            this.Address = address;
            // The seed value is bitWidth / 8 zero bytes, using integer division, with a minimum of
            // one byte. For example, 16 bits give 2 bytes, and both 1 and 12 bits give 1 byte.
            this.CurrentValue = GetDefaultValue(address.BitWidth);
        }

        private static byte[] GetDefaultValue(long bitWidth) =>
            Enumerable.Repeat((byte)0x00, (int)Math.Max(1, bitWidth / 8)).ToArray();

        private void Subscribe()
        {
            this.Subscribed = true;
            // Peripheral outputs are read from the virtual output wires, and all other addresses
            // go to the process memory reader.
            if (Address.Area == Area.Output && Address.IsPeripheral)
            {
                this.VirtualOutputWires.Subscribe(this.Address, this.UpdateValue);
            }
            else
            {
            this.ProcessMemoryReader.Subscribe(this.Address, this.UpdateValue);
            }
        }

        private void UpdateValue(MonitorResult val)
        {
            this.CurrentValue = val.Value;
            this.Changed_?.Invoke(val.Value);
        }

        private void Unsubscribe()
        {
            this.Subscribed = false;
            // This uses the same test as Subscribe, so the handler is removed from the source it
            // was added to.
            if (Address.Area == Area.Output && Address.IsPeripheral)
            {
                this.VirtualOutputWires.Unsubscribe(this.Address, this.UpdateValue);
            }
            else
            {
            this.ProcessMemoryReader.Unsubscribe(this.Address, this.UpdateValue);
            }
        }

        public event Action<byte[]> Changed
        {
            add
            {
                this.Changed_ += value;
                // A new handler receives the current value at once, before any change arrives. The
                // Subscribed flag stops later handlers from subscribing UpdateValue again.
                value(this.CurrentValue);
                if (!Subscribed)
                    Subscribe();
            }
            remove
            {
                this.Changed_ -= value;
                // The source is unsubscribed only once no handler is left.
                if (this.Changed_ == null)
                    Unsubscribe();
            }
        }
    }
}
