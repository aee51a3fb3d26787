/*
 * Formats an IAddress as absolute address text such as %IB3 or %DB5.DBX2.1, in either the
 * international or the German mnemonic. GetString builds the text from the inside out: first the
 * offset, then the width letter in front of it, then the area letters and the optional :P suffix,
 * then the DB prefix for data-block addresses, and finally the % sign. An invalid address returns
 * the user's raw input unchanged, and a non-classic data-block address returns an empty string.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.DomainModel;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.VariableService
{
    public class AddressToStringConverter
    {
        private static readonly Dictionary<Area, string> InternationalAreaToString = new Dictionary<Area, string>
        {
            {Area.Input, "I"},
            {Area.Memory, "M"},
            {Area.Output, "Q"},
            {Area.DataBlock, "DB"},
            {Area.Timer, "T"},
            {Area.Counter, "C"}
        };

        /// <summary>
        /// The German mnemonic differs only for inputs (E), outputs (A) and counters (Z).
        /// </summary>
        private static readonly Dictionary<Area, string> GermanAreaToString = new Dictionary<Area, string>
        {
            {Area.Input, "E"},
            {Area.Memory, "M"},
            {Area.Output, "A"},
            {Area.DataBlock, "DB"},
            {Area.Timer, "T"},
            {Area.Counter, "Z"}
        };

        /// <summary>
        /// Widths 1 and 64 add no letter because their offsets print as byte.bit instead; a width
        /// missing from this table makes AddWidthString throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<long, string> WidthToString = new Dictionary<long, string>
        {
            {0, ""},
            {1, ""},
            {8, "B"},
            {16, "W"},
            {32, "D"},
            {64, ""}
        };

        public AddressToStringConverter()
        {
            this.RegisterSingleton();
        }

        public string GetString(object value, Mnemonic currentMnemonic)
        {
            // The cast throws InvalidCastException for any object that isn't an IAddress; null
            // passes the cast and yields null.
            IAddress address = (IAddress) value;

            if (address == null)
            {
                return null;
            }

            if (!address.AddressIsValid)
            {
                return address.AddressUserInput;
            }

            bool isDataBlockArea = address.Area == Area.DataBlock;
            if (isDataBlockArea && address.DataBlockArea != DataBlockArea.Classic)
            {
                return "";
            }

            // Example: Input, width 8, bit offset 24 gives 3, then B3, then IB3, and finally %IB3.
            string addressString = GetOffsetString(address);
            addressString = AddWidthString(address.BitWidth, addressString, address.Area);
            addressString = this.AddArea(address.Area, address.IsPeripheral, addressString, currentMnemonic);
            if (isDataBlockArea)
            {
                // Example: data-block number 5, width 1, bit offset 17 gives 2.1, X2.1, DBX2.1,
                // DB5.DBX2.1 and then %DB5.DBX2.1.
                addressString = AddDbNumber(address.DataBlockNumber, addressString);
            }

            return "%" + addressString;
        }

        private static string AddDbNumber(long dbNumber, string addressString)
        {
            return "DB" + Convert.ToString(dbNumber) + "." + addressString;
        }

        private string AddArea(Area area, bool isPeripheral, string addressString, Mnemonic currentMnemonic)
        {
            // Any mnemonic other than International selects the German table; an area missing from
            // the chosen table throws KeyNotFoundException.
            addressString = (currentMnemonic == Mnemonic.International? InternationalAreaToString : GermanAreaToString)[area] + addressString;

            if (isPeripheral)
            {
                addressString += ":P";
            }

            return addressString;
        }

        private static string AddWidthString(long bitWidth, string addressString, Area area)
        {
            string widthString = WidthToString[bitWidth];

            if (area == Area.DataBlock && bitWidth == 1)
            {
                widthString = "X";
            }

            // Timers and counters drop the width letter, so a 16-bit timer at bit offset 48 prints
            // as %T6 rather than %TW6.
            if (area == Area.Counter || area == Area.Timer)
            {
                widthString = "";
            }

            return widthString + addressString;
        }

        private static string GetOffsetString(IAddress address)
        {
            // Example: width 1 with bit offset 17 gives 2.1, while width 16 with bit offset 17
            // gives 2, because the bit remainder is dropped.
            if (address.BitWidth == 1 || address.BitWidth == 64)
            {
                return GetBitOffsetString(address.BitOffset);
            }

            return Convert.ToString(address.BitOffset / 8);
        }

        private static string GetBitOffsetString(long bitOffset)
        {
            return Convert.ToString(bitOffset / 8) + "." + Convert.ToString(bitOffset % 8);
        }
    }
}
