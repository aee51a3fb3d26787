/*
 * Tests strings against regular expressions for operand addresses. IsAddress accepts the byte,
 * word and double forms and the bit form, and IsAddressAndPeripheral accepts the same forms
 * followed by ":P". Each method runs its two patterns with IgnoreCase and returns true if either
 * one matches.
 */
using System.Text.RegularExpressions;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Unity;

namespace Siemens.Welrator.PlcSim.Common
{

    [UsedImplicitly]
    public class AddressChecker
    {
        private const string AddressPattern = @"[%][I|M|Q|E|A|T|C|Z][B|D|W][0-9]{1,5}";
        private const string BitAddressPattern = @"[%][I|M|Q|E|A][0-9]{1,5}[.][0-7]";
        private const string PeripheralAddressPattern = @"[%][i|I|m|M|q|Q|e|E|a|A|t|T|c|C|z|Z][b|B|d|D|w|W][0-9]{1,5}[.][0-7][:][P]"; 
        private const string PeripheralBitAddressPattern = @"[%][i|I|m|M|q|Q|e|E|a|A][0-9]{1,5}[.][0-7][:][P]";

        public AddressChecker()
        {
            UnitySingletonExtension.RegisterSingleton(this);
        }

        public bool IsAddress(string address)
        {
            // Regex.IsMatch searches the whole input for the pattern, so "%MW12" matches
            // AddressPattern.
            bool first = Regex.IsMatch(address, AddressPattern, RegexOptions.IgnoreCase);
            // The bit form needs a bit number from 0 to 7 after the dot: "%I0.3" matches, while
            // "%I0.8" matches neither pattern.
            bool second = Regex.IsMatch(address, BitAddressPattern, RegexOptions.IgnoreCase);

            return first | second;
        }

        public bool IsAddressAndPeripheral(string address)
        {
            bool first = Regex.IsMatch(address, PeripheralAddressPattern, RegexOptions.IgnoreCase);
            bool second = Regex.IsMatch(address, PeripheralBitAddressPattern, RegexOptions.IgnoreCase);

            return first | second;
        }
    }
}
