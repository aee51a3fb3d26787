/*
 * Pairs an interface number with its address text; both are fixed at construction and read-only.
 */
using System;

namespace PlcSim.Compact.ViewModel
{
    public class NetAddressViewModel
    {
        public NetAddressViewModel(int interfaceId, string address)
        {
            InterfaceId = interfaceId;
            Address = address;
        }

        public int InterfaceId { get; }
        public String Address { get; }
    }
}
