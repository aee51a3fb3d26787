/*
 * Formats an input or output tag address as area letter, width letter and byte offset, adding a
 * bit number for single-bit tags.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tags
{
    internal class TagAddressConverter
    {
        /// <summary>
        /// Widths not listed here (for example 24 bits) make the lookup below throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<int, string> WidthString = new Dictionary<int, string>
        {
            { 1, "" },
            { 8, "B" },
            { 16, "W" },
            { 32, "D" },
            { 64, "L" }
        };

        private static readonly HashSet<Area> ValidTagAreasForPeTagService = new HashSet<Area>
        {
            Area.Input,
            Area.Output
        };

        public string GetAddressStringForPeTagService(TagAddress address)
        {
            if (!ValidTagAreasForPeTagService.Contains(address.Area.Area))
                throw new InvalidOperationException(
                    "Only I and Q areas are needed by the PE tag service to display tags in the device view");
            var areaId = address.Area.GetAddressStringPrefixForPeTagService();
            var width = WidthString[(int)address.BitWidth];
            // Shifting by 3 divides by 8, turning the bit offset into a byte offset.
            var tagOffset = address.BitOffset >> 3;
            var addressStr = areaId + width + tagOffset;
            if (address.BitWidth == 1)
            {
                // Example: Input, width 1, bit offset 19 gives byte 2 and bit 3, so "I2.3";
                // Output, width 16, offset 32 gives "QW4".
                var bitOffset = address.BitOffset & 7;
                addressStr += "." + bitOffset;
            }
            return addressStr;
        }
    }
}
