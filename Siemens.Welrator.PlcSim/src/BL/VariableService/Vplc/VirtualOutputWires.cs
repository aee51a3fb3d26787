using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.Common;
using System;
using System.Threading;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Vplc
{
    /// <summary>
    /// Monitoring peripheral outputs differs from 'normal' monitoring:
    /// We can not add objects for peripheral access into the monitoring container.
    /// Thus they are polled separately via the regular IO services.
    /// </summary>
    public class VirtualOutputWires
    {
        private readonly Listeners Listeners = new Listeners();
        private readonly PeripheralIo Io;
        private readonly object Sync = new object();
        private const int PollingInterval = 100;
        private bool Active;

        private Timer MonitorPollTimer;

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualOutputWires"/> class.
        /// </summary>
        /// <param name="io">The peripheral io accessor</param>
        public VirtualOutputWires(PeripheralIo io)
        {
            this.RegisterSingleton();
            Io = io;
            // The timer is created stopped and starts only when the first listener subscribes. Its
            // callback runs on a thread pool thread.
            MonitorPollTimer = new Timer(state => ReadWires());
        }

        /// <summary>
        /// Subscribe to monitoring a peripheral output
        /// </summary>
        /// <param name="address">The address to watch</param>
        /// <param name="handler">Handler to notify</param>
        public void Subscribe(Address address, Action<MonitorResult> handler)
        {
            // Only peripheral outputs are accepted; any other address throws.
            if (address.Area != ObjectModel.Model.Area.Output || !address.IsPeripheral)
            {
                throw new InvalidOperationException("Unable to monitor any area except peripheral output");
            }

            lock (Sync)
            {
                Listeners.Add(address, handler);

                if (!Active)
                {
                    Active = true;
                    // Polling starts at once and repeats every 100 ms. Later subscriptions reuse
                    // the running timer.
                    MonitorPollTimer.Change(0, PollingInterval);
                }
            }
        }

        /// <summary>
        /// Unsubscribe from monitoring a peripheral output
        /// </summary>
        /// <param name="address">The address to watch</param>
        /// <param name="handler">Handler to notify</param>
        public void Unsubscribe(Address address, Action<MonitorResult> handler)
        {
            lock (Sync)
            {
                Listeners.Remove(address, handler);

                // Polling stops when the last listener leaves. A tick already running still takes
                // the lock and finds no listeners.
                if (Active && !Listeners.HasAnyListeners())
                {
                    Active = false;
                    MonitorPollTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
            }
        }

        private void ReadWires()
        {
            // Reads and handler calls run under the same lock as Subscribe and Unsubscribe.
            // Overlapping ticks run one after another, and a slow handler delays both subscription
            // calls and the next poll.
            lock (Sync)
            {
                if (!Listeners.HasAnyListeners())
                {
                    return;
                }

                foreach (Address address in Listeners.GetAddresses())
                {
                    // Bit location becomes a byte location, and a width under 8 bits still reads
                    // one byte. Example: bit offset 83 with width 1 reads byte 10.
                    ulong byteoffset = (ulong)(address.BitOffset / 8);
                    ulong bytewidth = (ulong)(address.BitWidth / 8);
                    if (bytewidth == 0)
                    {
                        bytewidth = 1;
                    }

                    // If the read throws, this zero-filled buffer is what gets reported.
                    byte[] value = new byte[bytewidth];
                    try
                    {
                        value = Io.ImmediateReadQ(byteoffset, bytewidth);
                        if (value == null)
                        {
                            // A null read skips this address for this tick without notifying.
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                        // Several exceptions are possible here in particular in regions where there are no modules
                        // e.g. an array [0..20] of plcint whith an 8 Byte wide card; they are ignored
                    }

                    // Shift the addressed bit down to bit 0, and for single bits clear the rest.
                    // Example: offset 83 is bit 3 of byte 10, so that byte is shifted right by 3
                    // and masked to 0 or 1.
                    FixUnalignedAccess(address, value);

                    if (address.BitWidth == 1)
                    {
                        MaskHighBits(value);
                    }

                    // Validity is always reported as 0.
                    Listeners.SendResult(address, new MonitorResult(value, 0));
                }
            }
        }

        private static void MaskHighBits(byte[] value)
        {
            value[0] &= 1;
        }

        private static void FixUnalignedAccess(Address a, byte[] value)
        {
            long bit = a.BitOffset & 7;
            value[0] >>= (byte)bit;
        }
    }
}
