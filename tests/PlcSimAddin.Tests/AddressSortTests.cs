/*
 * Checks AddressComparer's ordering of address strings: opposite results for two non-addresses,
 * and bit order inside one data block byte.
 */
using System;
using Siemens.Welrator.PlcSim.BusinessLogic.Sorters;
using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>The order a table's rows take when sorted by address.</summary>
    public class AddressSortTests
    {
        [Fact]
        public void TwoInvalidAddressesCompareTheSameBothWays()
        {
            var comparer = new AddressComparer();

            // Swapping two non-address strings must flip the sign, so sorting a column of such
            // names stays consistent.
            Assert.Equal(-Math.Sign(comparer.Compare("Motor", "Valve")), Math.Sign(comparer.Compare("Valve", "Motor")));
        }

        [Fact]
        public void BitsOfADataBlockByteSortByTheirBitIndex()
        {
            Assert.True(new AddressComparer().Compare("%DB5.DBX4.1", "%DB5.DBX4.3") < 0);
        }
    }
}
