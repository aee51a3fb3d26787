/*
 * Turns an address into its MC7 byte encoding by handing it to one of three area-specific encoders
 * and returning their byte sequence unchanged. Inputs, outputs and markers go to the small
 * encoder, data blocks go to the data block encoder, and timers and counters go to the
 * timer/counter encoder. All three encoders come in through the constructor and are held
 * read-only.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Encoding
{
    internal class Mc7AddressEncoder
    {
        private readonly Mc7DataBlockAddressEncoder DbAddressEncoder;

        private readonly Mc7SmallAddressEncoder SmallAddressEncoder;

        private readonly Mc7TimerCounterAddressEncoder TimerCounterAddressEncoder;

        /// <summary>
        /// No argument is checked for null, so a null encoder fails only when Encode routes an
        /// address to it.
        /// </summary>
        public Mc7AddressEncoder(Mc7SmallAddressEncoder smallAddressEncoder, Mc7DataBlockAddressEncoder dbAddressEncoder, Mc7TimerCounterAddressEncoder timerCounterAddressEncoder)
        {
            SmallAddressEncoder = smallAddressEncoder;
            DbAddressEncoder = dbAddressEncoder;
            TimerCounterAddressEncoder = timerCounterAddressEncoder;
        }

        /// <summary>
        /// Data block and timer/counter encoders are iterators, so their errors surface on
        /// enumeration. An unlisted area throws at once.
        /// </summary>
        public IEnumerable<byte> Encode(Address address)
        {
            switch (address.Area)
            {
                case Area.Input:
                case Area.Output:
                case Area.Memory:
                    return SmallAddressEncoder.Encode(address);
                case Area.DataBlock:
                    return DbAddressEncoder.Encode(address);
                case Area.Timer:
                case Area.Counter:
                    return TimerCounterAddressEncoder.Encode(address);
                default:
                    throw new ArgumentOutOfRangeException("address", "Bad Area specified.");
            }
        }
    }
}
